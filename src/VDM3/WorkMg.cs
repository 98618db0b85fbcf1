/*
 * Keeps one shared record of a recording session and its chart setup, and saves or loads it as a
 * binary file. A static constructor creates the shared instance through the lazy Instance property
 * and then sets its chart axis ranges, series on/off flags and series colours. Start marks the
 * session online, stores the start time, machine type, channel count and a timestamped folder
 * name, and packs the file version into one number. SaveToBinaryFile writes the shared instance
 * into that folder under Settings.DataFilePath, and LoadFromBinaryFile replaces the shared
 * instance with one read back from a file.
 */
using System;
using System.IO;   
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace VDM3
{
    [Serializable]
    class WorkMg
    {
        [NonSerialized]
        private static WorkMg _instance;
        /// <summary>
        /// Lazily creates the shared instance on first read; the setter lets LoadFromBinaryFile
        /// swap in a deserialized object.
        /// </summary>
        [XmlIgnore]
        public static WorkMg Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WorkMg();
                }

                return _instance;
            }
            set { _instance = value; }
        }

        public int RecChNum = 2;
        public int MachineType;
        public int iValue0;
        public int iValue1;
        public int iValue2;
        public int iValue3;
        public string StartTime;
        public string RecDir;
        public long Ver;
        public long STime;
        public long STime1;
        public long STime2;

        public bool OnLine;

        public bool[] DataEnabled = new bool[VDM3Player.VDM3PM.MAX_CHART_DATA];
        public string[] DataColor = new string[VDM3Player.VDM3PM.MAX_CHART_DATA];

        /// <summary>
        /// A binary stream saved without this field still deserializes, and the field is left at 0.
        /// </summary>
        [OptionalField]
        public double AxisXMax;
        public double AxisXMin;
        public double AxisXInt;
        public double AxisYMax;
        public double AxisYMin;
        public double AxisYInt;
        public double AxisY2Max;
        public double AxisY2Min;
        public double AxisY2Int;

        static WorkMg()
        {
            // Reading Instance here builds the shared object before its defaults are set.
            Instance.OnLine = false;
            InitChartParams();
        }

        private static void InitChartParams()
        {
            Instance.AxisXMax       = 100;
            Instance.AxisXMin       = 0;
            Instance.AxisXInt       = 50;
            Instance.AxisYMax       = 300;
            Instance.AxisYMin       = 0;
            Instance.AxisYInt       = 50;
            Instance.AxisY2Max      = 30;
            Instance.AxisY2Min      = -30;
            Instance.AxisY2Int      = 10;
            // These ten-element arrays replace the ones made by the field initializers.
            Instance.DataEnabled    = new bool[] {true, true, true, true, true, true, true, true, true, true};
            Instance.DataColor      = new string[] {"Black","Red","Blue","Green","Gold","Turquoise","Magenta","Olive","Orange","Purple"};
        }

        /// <summary>
        /// Writes each value both to this object and to the shared Instance, so the two agree even
        /// when Start is called on some other WorkMg.
        /// </summary>
        public void Start(int McType, int ChNum, string RecName="")
        {
            DateTime Now = System.DateTime.Now;

            Instance.OnLine = OnLine = true;
            Instance.StartTime = StartTime = Now.ToString();
            Instance.MachineType = MachineType = McType;
            Instance.RecChNum = RecChNum = ChNum;
            // ToBinary keeps the DateTime kind, so DateTime.FromBinary can rebuild the exact start
            // time.
            Instance.STime = Now.ToBinary();

            // The folder name is the start time as yyyyMMdd-HHmmss, with "RecName-" put in front
            // when a name is given.
            RecDir = Now.ToString("yyyyMMdd-HHmmss");
            if(!string.IsNullOrEmpty(RecName))
            {
                RecDir = RecName + "-" + RecDir;
            }
            Instance.RecDir = RecDir;

            FileVersionInfo ver = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            Instance.Ver = Ver = ver.FileMajorPart * 1000000 + ver.FileMinorPart * 10000 + ver.FileBuildPart * 100 + ver.FilePrivatePart;
        }
        public void Stop()
        {
            // Clears RecDir, so a save made after Stop lands directly in DataFilePath.
            Instance.OnLine = OnLine = false;
            Instance.StartTime = StartTime = "";
            Instance.RecDir = RecDir = "";
        }

        public static string GetStartTime()
        {
            return Instance.StartTime;
        }

        public static Boolean SaveToBinaryFile(string FileName)
        {
            bool ret = true;

            try
            {
                // Missing folders are created before the file is opened; FileMode.Create
                // overwrites a file that already exists.
                string FolderName = VDM3Player.Settings.Instance.DataFilePath + @"\" + Instance.RecDir;
                if(!Directory.Exists(FolderName))
                {
                    Directory.CreateDirectory(FolderName);
                }
                string FilePathName = FolderName + @"\" + FileName;

                using (FileStream fs = new FileStream(FilePathName, FileMode.Create, FileAccess.Write))
                {
                    BinaryFormatter f = new BinaryFormatter();
                    // Serializes the whole shared instance, chart settings included.
                    f.Serialize(fs, Instance);
                }
            }
            catch (Exception ex)
            {
                // On any failure the user sees a message box and the method returns false.
                ret = false;
                MessageBox.Show(ex.Message.ToString(), "Setting file save failed.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return ret;
        }

        public static Boolean LoadFromBinaryFile(string PathName)
        {
            bool ret = true;

            try
            {
                using (FileStream fs = new FileStream(PathName, FileMode.Open, FileAccess.Read))
                {
                    BinaryFormatter f = new BinaryFormatter();
                    f.Binder = new IgnoreVersionBinder();
                    // Instance is only replaced once Deserialize succeeds, so a failed load keeps
                    // the current data.
                    Instance = (WorkMg)f.Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "Setting file loading failure.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ret = false;
            }

            return ret;
        }
    }
}
