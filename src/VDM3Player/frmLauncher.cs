/*
 * Main window. Its Load handler reads the settings, creates one graph window and two video
 * windows, restores saved window positions and shows everything. Each video window is tagged with
 * its index, and its DispEvent is routed to one handler that puts the reported time text into that
 * camera's label. The buttons show and raise a window again, which matters because the graph hides
 * rather than closes when the user closes it. On closing, positions are stored, each video window
 * saves its state and is closed, and only then are settings written to XML, so the file holds what
 * those steps stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VDM3Player
{
    /// <summary>
    /// Main window: starts the graph and the two video windows, shows each camera's time and
    /// brings a window back to the front.
    /// </summary>
    public class frmLauncher : Form
    {
        /////////////////////////////////////////////////////////////////////////
        // メンバー(フィールド変数)宣言
        //

        #region "メンバー(フィールド変数)宣言"

        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnVideo1;
        private System.Windows.Forms.Button btnVideo2;
        private System.Windows.Forms.Button btnGraph;
        private System.Windows.Forms.Label lblTime1;
        private System.Windows.Forms.Label lblTime2;

        /// <summary>
        /// 1 のとき、ビデオウィンドウのタイトルに座標サイズ情報を表示
        /// </summary>
        private int mDbgDev;

        /// <summary>
        /// グラフウィンドウ
        /// </summary>
        private frmGraph FrmGraph;

        /// <summary>
        /// ビデオウィンドウ(カメラ1, カメラ2)
        /// </summary>
        private frmVideo[] FrmVideo = new frmVideo[2];

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // コンストラクタの実装
        //

        #region "コンストラクタの実装"

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="DbgDev"> 1:Debug </param>
        public frmLauncher(int DbgDev)
        {
            InitializeComponent();
            // mDbgDev is only read in frmLauncher_Load, which runs at first show, after this
            // constructor has set it.
            mDbgDev = DbgDev;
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
        /// Form が最初に表示される直前に発生するイベントです。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        ///
        /// <returns>なし</returns>
        ///
        private void frmLauncher_Load(object sender, EventArgs e)
        {
            // 設定の読込(ファイルがなければ初期値)
            Settings.LoadFromXmlFile();
            // This runs before anything reads the settings entry at SevaIndex, including
            // LoadFormSetting below and the graph's painting.
            Settings.NewMemberObjectNullCheck(Settings.Instance.SevaIndex);

            // The graph is created before the video windows because each frmVideo receives it in
            // its constructor.
            FrmGraph = new frmGraph();

            // Window位置サイズの復帰
            if (Settings.Instance.IsLoad)
            {
                // Only the main and graph windows are restored here. Without a loaded settings
                // file both keep their designer positions and sizes.
                LoadFormSetting(this, VDM3PM.FRM_MAIN);
                LoadFormSetting(FrmGraph, VDM3PM.FRM_GRAPH);
            }

            for (int i = 0; i < FrmVideo.Length; i++)
            {
                // Tag is set to a boxed int because frmVideo_DispEvent casts it back to int to
                // choose the label.
                FrmVideo[i] = new frmVideo(FrmGraph);
                FrmVideo[i].Tag = i;
                // Only the value 1 turns debug display on; any other value turns it off.
                FrmVideo[i].fgDebug = (mDbgDev == 1);
                // Subscribing before the windows are shown below means the handler is already
                // attached when they first appear.
                FrmVideo[i].DispEvent += new ObjectPramEventHandler(this.frmVideo_DispEvent);
            }

            FrmGraph.Show();
            FrmVideo[0].Show();
            FrmVideo[1].Show();
        }

        /// <summary>
        /// Window位置サイズの復帰
        /// </summary>
        /// <param name="Frm">フォーム</param>
        /// <param name="FrmType">VDM3PM.FRM_*</param>
        private void LoadFormSetting(Form Frm, int FrmType)
        {
            int Index = Settings.Instance.SevaIndex;
            // Manual start position is needed, or Windows would ignore the assigned Location on
            // first show.
            Frm.StartPosition = FormStartPosition.Manual;
            Frm.Location = Settings.Instance.GetFrmPos(Index, FrmType);
            Size fs = Settings.Instance.GetFrmSize(Index, FrmType);
            // Only a stored size of exactly 0×0 is skipped and leaves the designer size. A size
            // such as 300×0 is still applied.
            if ((fs.Height != 0) || (fs.Width != 0)) Frm.Size = fs;
        }

        /// <summary>
        /// ビデオウィンドウから通知された時刻を表示
        /// </summary>
        /// <param name="sender">frmVideo</param>
        /// <param name="e">Value2: 時刻文字列</param>
        private void frmVideo_DispEvent(object sender, ObjectPramEventArgs e)
        {
            // Tag 0 selects lblTime1 and any other value selects lblTime2. A sender that is not a
            // frmVideo with an int Tag makes the cast throw.
            Label lbl = ((int)((frmVideo)sender).Tag == 0) ? lblTime1 : lblTime2;
            lbl.Text = e.Value2;
        }

        /// <summary>
        /// ウィンドウを再表示して前面に出す
        /// </summary>
        /// <param name="Frm">フォーム</param>
        private void ShowToFront(Form Frm)
        {
            // Show makes a hidden window visible again, and BringToFront then raises it above the
            // other windows.
            Frm.Show();
            Frm.BringToFront();
        }

        private void btnVideo1_Click(object sender, EventArgs e)
        {
            ShowToFront(FrmVideo[0]);
        }

        private void btnVideo2_Click(object sender, EventArgs e)
        {
            ShowToFront(FrmVideo[1]);
        }

        private void btnGraph_Click(object sender, EventArgs e)
        {
            ShowToFront(FrmGraph);
        }

        /// <summary>
        /// Form が閉じられる前に発生します。ウィンドウ位置を保存し、ビデオを閉じます。
        /// </summary>
        /// 
        /// <param name="sender"> イベント発行者 </param>
        /// <param name="e"> イベントデータ </param>
        /// 
        /// <returns>なし</returns>
        /// 
        private void frmLauncher_FormClosing(object sender, FormClosingEventArgs e)
        {
            int Index = Settings.Instance.SevaIndex;
            if (Settings.Instance.AutoSavePos)
            {
                // Main and graph window positions are stored only when AutoSavePos is set. The
                // loop below runs for both video windows whatever that setting is.
                Settings.Instance.SetFrmPos(Index, VDM3PM.FRM_MAIN, this.Location);
                Settings.Instance.SetFrmSize(Index, VDM3PM.FRM_MAIN, this.Size);
                Settings.Instance.SetFrmPos(Index, VDM3PM.FRM_GRAPH, FrmGraph.Location);
                Settings.Instance.SetFrmSize(Index, VDM3PM.FRM_GRAPH, FrmGraph.Size);
            }

            // ビデオは SaveWindowSetting(0) の後でなければ閉じない(FormClosed で位置を保存)
            foreach (frmVideo video in FrmVideo)
            {
                video.SaveWindowSetting(0, false);
                video.Close();
            }

            // The file is written last so that it includes the positions stored above and whatever
            // the video windows stored while closing.
            Settings.SaveToXmlFile();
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
            this.btnVideo1 = new System.Windows.Forms.Button();
            this.btnVideo2 = new System.Windows.Forms.Button();
            this.btnGraph = new System.Windows.Forms.Button();
            this.lblTime1 = new System.Windows.Forms.Label();
            this.lblTime2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // btnVideo1
            //
            this.btnVideo1.Location = new System.Drawing.Point(8, 8);
            this.btnVideo1.Name = "btnVideo1";
            this.btnVideo1.Size = new System.Drawing.Size(84, 26);
            this.btnVideo1.Text = "Video 1";
            this.btnVideo1.UseVisualStyleBackColor = true;
            this.btnVideo1.Click += new System.EventHandler(this.btnVideo1_Click);
            //
            // btnVideo2
            //
            this.btnVideo2.Location = new System.Drawing.Point(100, 8);
            this.btnVideo2.Name = "btnVideo2";
            this.btnVideo2.Size = new System.Drawing.Size(84, 26);
            this.btnVideo2.Text = "Video 2";
            this.btnVideo2.UseVisualStyleBackColor = true;
            this.btnVideo2.Click += new System.EventHandler(this.btnVideo2_Click);
            //
            // btnGraph
            //
            this.btnGraph.Location = new System.Drawing.Point(192, 8);
            this.btnGraph.Name = "btnGraph";
            this.btnGraph.Size = new System.Drawing.Size(84, 26);
            this.btnGraph.Text = "Graph";
            this.btnGraph.UseVisualStyleBackColor = true;
            this.btnGraph.Click += new System.EventHandler(this.btnGraph_Click);
            //
            // lblTime1
            //
            this.lblTime1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTime1.Location = new System.Drawing.Point(8, 40);
            this.lblTime1.Name = "lblTime1";
            this.lblTime1.Size = new System.Drawing.Size(84, 20);
            this.lblTime1.Text = "0:00.000";
            //
            // lblTime2
            //
            this.lblTime2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTime2.Location = new System.Drawing.Point(100, 40);
            this.lblTime2.Name = "lblTime2";
            this.lblTime2.Size = new System.Drawing.Size(84, 20);
            this.lblTime2.Text = "0:00.000";
            //
            // frmLauncher
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 68);
            this.Controls.Add(this.btnVideo1);
            this.Controls.Add(this.btnVideo2);
            this.Controls.Add(this.btnGraph);
            this.Controls.Add(this.lblTime1);
            this.Controls.Add(this.lblTime2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmLauncher";
            this.Text = "VDM3 Player";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLauncher_FormClosing);
            this.Load += new System.EventHandler(this.frmLauncher_Load);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
