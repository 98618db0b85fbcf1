/*
 * Draws a time axis with a red vertical marker for the current play time. SetPositionLine only
 * stores the time and invalidates the window; the actual drawing happens in frmGraph_Paint. On
 * every repaint, frmGraph_Paint reads the axis range and tick interval from the settings entry at
 * Settings.Instance.SevaIndex. When the user closes the window it is only hidden, so the same
 * instance can be shown again later.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VDM3Player
{
    /// <summary>
    /// Graph window: a time axis with a vertical line at the first camera's play position.
    /// </summary>
    public class frmGraph : Form
    {
        /////////////////////////////////////////////////////////////////////////
        // メンバー(フィールド変数)宣言
        //

        #region "メンバー(フィールド変数)宣言"

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 位置ラインの時刻(秒)
        /// </summary>
        private double mLinePos;

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // コンストラクタの実装
        //

        #region "コンストラクタの実装"

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public frmGraph()
        {
            InitializeComponent();
        }

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // デリゲートの定義
        //

        #region "デリゲートの定義"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // イベント定義
        //

        #region "イベント定義"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開プロパティの実装
        //

        #region "公開プロパティの実装"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開メソッドの実装
        //

        #region "公開メソッドの実装"

        /// <summary>
        /// 位置ラインの移動
        /// </summary>
        /// 
        /// <param name="Point"> シークバーの値(秒×100) </param>
        ///
        /// <returns>なし</returns>
        ///
        public void SetPositionLine(double Point)
        {
            // The seek-bar value is hundredths of a second, so 1250 becomes 12.5. This stores the
            // time in seconds, the unit that frmGraph_Paint compares with AxisXMin and AxisXMax.
            mLinePos = Point / 100.0;
            this.Invalidate();
        }

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // 公開静的なメソッドの実装
        //

        #region "公開静的なメソッドの実装"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // プライベート関数
        //

        #region "プライベート関数"

        /// <summary>
        /// 時間軸と位置ラインを描画します。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        ///
        /// <returns>なし</returns>
        ///
        private void frmGraph_Paint(object sender, PaintEventArgs e)
        {
            // Settings are read on every paint, so a changed axis range appears at the next
            // repaint. SevaIndex must be a valid index into Pm.
            VDM3PM pm = Settings.Instance.Pm[Settings.Instance.SevaIndex];
            Graphics g = e.Graphics;
            // The margins are 40 px left, 20 top, 20 right and 50 below, leaving room for tick
            // labels and the title. With the default 600×240 client area the plot is 540×170 at
            // (40,20).
            Rectangle rc = new Rectangle(40, 20, this.ClientSize.Width - 60, this.ClientSize.Height - 70);
            double span = pm.AxisXMax - pm.AxisXMin;
            // A window too small for the plot, or an axis with max not above min, would divide by
            // zero or draw an empty rectangle. In that case nothing is drawn, not even the
            // position line.
            if ((rc.Width <= 0) || (rc.Height <= 0) || (span <= 0)) return;

            // 時間軸
            g.DrawRectangle(Pens.Gray, rc);
            // The AxisXInt > 0 test stops an endless loop when the interval is zero or negative.
            // Ticks run from min up to and including max: min 0, max 10 and interval 2.5 give
            // ticks at 0, 2.5, 5, 7.5 and 10.
            for (int i = 0; (pm.AxisXInt > 0) && (i * pm.AxisXInt <= span); i++)
            {
                double t = pm.AxisXMin + i * pm.AxisXInt;
                // Linear time-to-pixel map, truncated to int. With a width of 540 and a span of
                // 10, t = 5 gives x = 40 + 270 = 310.
                int x = rc.Left + (int)(rc.Width * (t - pm.AxisXMin) / span);
                g.DrawLine(Pens.Black, x, rc.Bottom, x, rc.Bottom + 5);
                // The format gives up to two decimals and drops trailing zeros: 2.5 shows as "2.5"
                // and 5 shows as "5".
                string label = t.ToString("0.##");
                SizeF ls = g.MeasureString(label, this.Font);
                g.DrawString(label, this.Font, Brushes.Black, x - ls.Width / 2, rc.Bottom + 7);
            }
            string title = Properties.Resources.TX_C_TIME_SEC;
            SizeF ts = g.MeasureString(title, this.Font);
            // The axis title is centred under the plot, 27 px below it, so it sits beneath the
            // tick labels drawn at +7.
            g.DrawString(title, this.Font, Brushes.Black, rc.Left + (rc.Width - ts.Width) / 2, rc.Bottom + 27);

            // 位置ライン
            if ((mLinePos >= pm.AxisXMin) && (mLinePos <= pm.AxisXMax))
            {
                // This uses the same mapping as the ticks. The marker is drawn only while the time
                // lies within the axis range, so an out-of-range time shows no line rather than
                // one outside the plot.
                int x = rc.Left + (int)(rc.Width * (mLinePos - pm.AxisXMin) / span);
                // This pen is made on each paint and disposed by using, unlike the shared stock
                // Pens, which must not be disposed.
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    g.DrawLine(pen, x, rc.Top, x, rc.Bottom);
                }
            }
        }

        /// <summary>
        /// Form が閉じられる前に発生します。ユーザーが閉じた場合は非表示にします。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        /// 
        /// <returns>なし</returns>
        /// 
        private void frmGraph_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled and turned into Hide. Other reasons, such as
            // application exit or Windows shutdown, close the form normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        ///
        /// <param name="disposing"> マネージリソースが破棄される場合 true、破棄されない場合は false です。</param>
        /// 
        /// <returns>なし</returns>
        ///
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Form Design関数
        /// </summary>
        /// 
        /// <returns>なし</returns>
        ///
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // frmGraph
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 240);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.Name = "frmGraph";
            this.ResizeRedraw = true;
            this.ShowInTaskbar = false;
            this.Text = "Graph";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGraph_FormClosing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmGraph_Paint);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
