/*
 * Holds the player's settings (chart series and axis ranges, camera scales, form positions and
 * sizes, user-drawn lines) and a generic deep-copy helper. The class can be written by
 * BinaryFormatter and by XmlSerializer. For XML, line colors travel through ULineColorArgb instead
 * of ULineColor. DeepCopy serializes any serializable object into memory and reads it back as a
 * new object graph.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace VDM3Player
{
    [Serializable]
    /// <summary>
    // ビデオデータマネジャーで使われる定数、クラス、構造体を記述 1.0.0.0
    /// </summary>
    public class VDM3PM
    {
        public double Version = 1.0;

        public const int MAX_CHART_DATA = 10;
        // フォームの数
        public const int FRM_MAX_NUM = 10;
        /// <summary>
        /// Slot indices into FrmPos and FrmSize, which each have FRM_MAX_NUM entries.
        /// </summary>
        public const int FRM_MAIN = 0;
        public const int FRM_DINFO = 1;
        public const int FRM_GRAPH = 3;
        public const int FRM_CAMERA1 = 4;
        public const int FRM_CAMERA2 = 5;
        public const int FRM_CONSOLE = 6;

        // ユーザー　line
        public const int MAX_USER_LINE = 10;

        //グラフの表示設定パラメータ
        public bool[] DataEnabled = new bool[MAX_CHART_DATA] { true, true, true, true, true, true, true, true, true, true };
        /// <summary>
        /// One color name per chart series, paired by index with DataEnabled.
        /// </summary>
        public string[] DataColor = new string[MAX_CHART_DATA] { "Black", "Red", "Blue", "Green", "Gold", "Turquoise", "Magenta", "Olive", "Orange", "Purple" };
        public double AxisXMax = 100;
        public double AxisXMin;
        public double AxisXInt = 50;
        public double AxisYMax;
        public double AxisYMin;
        public double AxisYInt;

        public double AxisY2Max;
        public double AxisY2Min;
        public double AxisY2Int;

        // ビデオのスケール
        public double[] CameraMag = new double[2] { 1, 1 };
        //画素数と計測距離の比率
        public double[] PixelScale = new double[2] { 1, 1 };

        public Point[] FrmPos = new Point[FRM_MAX_NUM];
        public Size[] FrmSize = new Size[FRM_MAX_NUM];

        // ユーザー　line
        public int UserLineCount;
        /// <summary>
        /// UserLineS[i] and UserLineE[i] are the two end points of user line i.
        /// </summary>
        public Point[] UserLineS = new Point[MAX_USER_LINE];
        public Point[] UserLineE = new Point[MAX_USER_LINE];
        [XmlIgnore]
        public Color[] ULineColor = new Color[MAX_USER_LINE] { Color.Red, Color.Red, Color.Red, Color.Red, Color.Red, Color.Red, Color.Red, Color.Red, Color.Red, Color.Red };
        /// <summary>
        /// ULineColor as ARGB values for the XML settings file, which cannot hold a Color.
        /// </summary>
        public int[] ULineColorArgb
        {
            // Null passes through in both directions. Color.Red becomes -65536 (0xFFFF0000), and
            // Color.FromArgb turns that back into an equivalent color.
            get { return (ULineColor == null) ? null : Array.ConvertAll(ULineColor, c => c.ToArgb()); }
            set { ULineColor = (value == null) ? null : Array.ConvertAll(value, Color.FromArgb); }
        }

        public bool Save;
        
        // ディープコピー用(シリアライズ)
        public static T DeepCopy<T>(T target)
        {
            T result;
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream mem = new MemoryStream();

            try
            {
                b.Serialize(mem, target);
                // Rewinds to the start of what Serialize wrote, because Deserialize would
                // otherwise begin reading at the end of the stream.
                mem.Position = 0;
                result = (T)b.Deserialize(mem);
            }
            finally
            {
                // The stream is closed even when serialization throws, and the exception still
                // reaches the caller.
                mem.Close();
            }

            return result;
        }

    }
}
