/*
 * Plays one video file in a window through a DShow_Wrapper player, with transport buttons, a speed
 * list, a seek bar and an overlay form kept over the client area. On load the player is set up
 * with a custom window message, which WndProc routes back to the player; the overlay is then
 * created and the saved position is restored. The playback position flows from the player through
 * SetNowVideoTime into the time label, the seek bar and DispEvent. For the window whose Tag is 0,
 * it also goes to the graph window's position line. Closing only hides the window until
 * SaveWindowSetting has been called with index 0.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace VDM3Player
{
    public class frmVideo : Form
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
        /// Command panel; while it is visible its height is subtracted from the client height to
        /// get the video area, and it is added back when the window is sized to a video.
        /// </summary>
        private System.Windows.Forms.Panel pnlCmdBase;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnFrmAdv;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnFrmRet;
        /// <summary>
        /// Seek bar units are hundredths of a second (value = seconds × 100); its Maximum is set
        /// from the video duration when a file opens.
        /// </summary>
        private System.Windows.Forms.TrackBar tbrSeekBar;
        private System.Windows.Forms.ToolTip ttpMenu;
        /// <summary>
        /// Enabled only while playback runs; each tick refreshes the shown position.
        /// </summary>
        private System.Windows.Forms.Timer tmrTimer;
        private System.Windows.Forms.Label lblCurrentTime;
        /// <summary>
        /// The selected text is parsed as a double and used as the playback rate.
        /// </summary>
        private System.Windows.Forms.ComboBox cbxPlaySpeed;
        private System.Windows.Forms.Label lblPlaySpeed;
        /// <summary>
        /// Shown only while LoadVideoFile is opening a file.
        /// </summary>
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.Button btnResetSize;
        #endregion
        
        /////////////////////////////////////////////////////////////////////////
        // コンストラクタの実装
        //

        #region "コンストラクタの実装"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // デリゲートの実装
        //

        #region "デリゲートの定義"

        #endregion


        /////////////////////////////////////////////////////////////////////////
        // イベント定義
        //

        #region "イベント定義"

        /// <summary>
        /// Initialize/Update情報通知イベント
        /// </summary>
        public event ObjectPramEventHandler DispEvent;

        // for DShow
        private DShow_Wrapper leftPlayer = new DShow_Wrapper();


        #endregion

        /////////////////////////////////////////////////////////////////////////
        // プロパティの実装
        //

        #region "プロパティの実装"

        #endregion

        /////////////////////////////////////////////////////////////////////////
        // Import
        //

        #region "Import"

        #endregion

        /////////////////////////////////////////////////////////////////////////
        // メンバー(フィールド変数)宣言
        //
        #region "メンバー(フィールド変数)宣言"

        #endregion

        /////////////////////////////////////////////////////////////////////////
        // 公開メソッド
        //
        #region "公開メソッド"

        /// <summary>
        /// 動画の再生時間を取得
        /// </summary>
        ///
        /// <returns>再生時間</returns>
        ///
        public double GetDurationTime()
        {
            return leftPlayer.GetDurationTime();
        }

        /// <summary>
        /// ビデオ画面を元の動画サイズに倍率を掛けたサイズにリサイズ
        /// </summary>
        /// 
        /// <param name="Mag"> Magnification </param>
        ///
        /// <returns>なし</returns>
        ///
        public void ResetWindowSize(double Mag = 1.0 )
        {
            // The window is resized only when GetOriginalVideoSize returns 0; otherwise the size
            // stays unchanged.
            int h = 0;
            int w = 0;

            if (leftPlayer.GetOriginalVideoSize(out w, out h) == 0)
            {
                // Sizes are truncated to int; for example 640×480 at Mag 1.5 gives 960×720, plus
                // the panel height if the panel is visible.
                w = (int)(w * Mag);
                h = (int)(h * Mag);
                this.ClientSize = new Size(w, (pnlCmdBase.Visible) ? h + pnlCmdBase.Height : h);
            }
        }

        /// <summary>
        /// シークバー位置の移動
        /// </summary>
        /// 
        /// <param name="Value"> 移動量 </param>
        ///
        /// <returns>なし</returns>
        ///
        public void MoveSeekbarPos(int Value)
        {
            // Value is in hundredths of a second and the result is clamped to the seek bar range;
            // for example 120 + (-50) = 70, while 30 + (-50) is clamped to 0.
            int aValue = tbrSeekBar.Value + Value;
            if (aValue < tbrSeekBar.Minimum) aValue = tbrSeekBar.Minimum;
            if (tbrSeekBar.Maximum < aValue) aValue = tbrSeekBar.Maximum;
            tbrSeekBar.Value = aValue;
            // Dividing by 100 converts seek bar units back to seconds, so 70 seeks to 0.70 s.
            this.SeekPosition((double)aValue / 100);
        }

        #endregion

        /////////////////////////////////////////////////////////////////////////
        // 公開静的なメソッド
        //
        #region "公開静的メソッド"

        #endregion

        // for Debug
        public double mViewMag = 1.0;

        /// <summary>
        /// Obj must be a frmGraph or null, because the cast throws for any other type; a null graph
        /// is allowed since every use checks for it.
        /// </summary>
        public frmVideo( object Obj )
        {
            InitializeComponent();
            FrmGraph = (frmGraph)Obj;
        }

        /// <summary>
        ///  ウィンドウ メッセージを処理します。
        /// </summary>
        /// <param name="msg"></param>
        protected override void WndProc(ref Message msg)
        {
            // メッセージレシーバー・ウィンドウ処理
            if( msg.Msg == WMLeftPlayerNotify )
            {
                // DirectShow Player
                leftPlayer.OnEvent();
                return;
            }
            // Returning without calling the base handler discards these system commands when they
            // reach this window, so their default handling does not run.
            if (msg.Msg == WM_SYSCOMMAND)
            {
                // Screen Save Send
                if (msg.WParam.ToInt32() == SC_SCREENSAVE)
                { 
                    return; 
                }
            }
            if (msg.Msg == WM_SYSCOMMAND)
            {
                if (msg.WParam.ToInt32() == SC_MONITORPOWER)
                {
                    return; 
                }
            }
            // Every other message gets default form processing.
            base.WndProc(ref msg);
        }

        /// <summary>
        /// 表示情報を親ウィンドウへリレーする
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDispEvnt(ObjectPramEventArgs e)
        {
            // The event is raised only when at least one handler is attached.
            if (DispEvent != null)
            {
                DispEvent(this, e);
            }
        }

        /// <summary>
        /// 動画ファイルと同名のテキストファイルから FPS を取得
        /// </summary>
        /// <param name="strSrc">動画ファイルのパス</param>
        /// <param name="iDefFps">FPS 情報がない場合の戻り値</param>
        private int GetFpsFromTxt(string strSrc, int iDefFps)
        {
            // Builds the companion text path by replacing the extension, so "clip.avi" becomes
            // "clip.txt".
            string strInfo;
            string strTxtPath = strSrc;
            string str_ext = System.IO.Path.GetExtension(strTxtPath);
            strTxtPath = strTxtPath.Substring(0, strTxtPath.Length - str_ext.Length) + ".txt";
            try
            {
                // A missing text file means no FPS information, and the caller's default is
                // returned.
                if (!(System.IO.File.Exists(strTxtPath))) return iDefFps;

                // The text file is read as Shift_JIS.
                using (var sr = new System.IO.StreamReader(strTxtPath, Encoding.GetEncoding("Shift_JIS")))
                {
                    strInfo = sr.ReadToEnd();
                }
                // The FPS value is taken from between the first "FrameRate -> " and the last "
                // FPS"; for example "FrameRate -> 300 FPS" yields "300".
                int intStart = strInfo.IndexOf("FrameRate -> ") + "FrameRate -> ".Length;
                int intEnd = strInfo.LastIndexOf(" FPS");
                string strToInt = strInfo.Substring(intStart, intEnd - intStart);
                
                try
                {
                    // Returns the parsed value; text between the markers that is not an integer
                    // returns -1.
                    return int.Parse(strToInt);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            catch (Exception)
            {
            }
            // Any read or Substring exception, for example when the markers do not form a valid
            // range, falls through to the default.
            return iDefFps;
        }

        /// <summary>
        /// CameraID 0 is titled "Video 1" and any other value "Video 2"; ResizeProc later replaces
        /// this title with a "CAMERA CH-" title.
        /// </summary>
        private void SetVideoNumber(int CameraID)
        {
            // ビデオ表示系
            if (CameraID == 0) this.Text = "Video 1";
            else this.Text = "Video 2";
            // mDevNo selects which settings slot and overlay channel this window uses.
            mDevNo = CameraID;
        }

        /// <summary>
        /// 現在の再生位置を表示に反映し、親ウィンドウへ通知
        /// </summary>
        /// <returns>シークバー位置</returns>
        /// 
        private double SetNowVideoTime()
        {
            // While the player is still in the Init state nothing is updated and 0.0 is returned.
            double dblPoint = 0.0;
            if (leftPlayer.GetStatus() != VDM3Player.PlayState.Init)
            {
                string str_now_time = leftPlayer.GetCurrentTimeStringMsec();
                lblCurrentTime.Text = str_now_time;
                // Converts seconds to seek bar units; for example 12.345 s becomes 1234.5.
                dblPoint = leftPlayer.GetCurrentTime() * 100.0;

                // Clamped so the seek bar assignment cannot go outside its range, for example past
                // the end of the video.
                if (dblPoint > tbrSeekBar.Maximum) dblPoint = tbrSeekBar.Maximum;
                if (dblPoint < tbrSeekBar.Minimum) dblPoint = tbrSeekBar.Minimum;
                // The cast truncates (1234.5 becomes 1234), while the unrounded value is still
                // sent in the event and returned.
                tbrSeekBar.Value = (int)dblPoint;

                ObjectPramEventArgs eParam = new ObjectPramEventArgs();
                eParam.EventIndex = 0;
                eParam.Value1 = dblPoint;
                eParam.Value2 = str_now_time;
                OnDispEvnt(eParam);
            }
            return dblPoint;
        }

        /// <summary>
        /// Registered as the player's callback in frmVideo_Load; whenever the player calls it,
        /// playback stops and rewinds.
        /// </summary>
        private void leftCallBack()
        {
            StopVideo();
        }

        /// <summary>
        /// Returns 1.0 when the original video size cannot be read.
        /// </summary>
        private double GetVideoMag(int Width, int Height)
        {
            int orgH = 0;
            int orgW = 0;
            if (leftPlayer.GetOriginalVideoSize(out orgW, out orgH) != 0) return 1.0;

            // The smaller of the two ratios keeps the whole frame inside the area; for example a
            // 960×600 area over a 640×480 video gives 1.5 and 1.25, so 1.25 is used.
            double bV = (double)Width / (double)orgW;
            double bH = (double)Height / (double)orgH;
            return (bV < bH) ? bV : bH;
        }

        /// <summary>
        /// Window位置サイズの保存
        /// </summary>
        /// <param name="Index">Clip index</param>
        /// <param name="Refresh">true:Refresh</param>
        /// <returns>なし</returns>
        ///
        public void SaveWindowSetting(int Index, bool Refresh)
        {
            // Index 0 also allows the next FormClosing to really close the window instead of
            // hiding it.
            if (Index == 0) mClose = true;

            // Clip Index
            if (Refresh)
            {
                // Device 0 stores under the camera-1 kind and any other device under camera-2;
                // position and size are written only when Refresh is true.
                int kind = (mDevNo == 0) ? VDM3PM.FRM_CAMERA1 : VDM3PM.FRM_CAMERA2;
                Settings.Instance.SetFrmPos(Index, kind, this.Location);
                // The overlay pixel scale below is saved whether or not Refresh is set, keyed by
                // index and device number, but only once the overlay exists.
                Settings.Instance.SetFrmSize(Index, kind, this.Size);
            }

            // Pixel Scale
            if(FrmOverlay != null)
            Settings.Instance.SetPixelScale(Index, mDevNo, FrmOverlay.GetPixelScale());
        }

        /// <summary>
        /// Window位置サイズの復帰
        /// </summary>
        /// <param name="Index">Clip index</param>
        /// <returns>なし</returns>
        ///
        public void LoadWindowSetting(int Index)
        {
            // Does nothing until the settings have been loaded.
            if (!(Settings.Instance.IsLoad)) return; // SettingsよりLoadされてなかったらNOP
            int kind = (mDevNo == 0) ? VDM3PM.FRM_CAMERA1 : VDM3PM.FRM_CAMERA2;
            this.Location = Settings.Instance.GetFrmPos(Index, kind);
            System.Drawing.Size fs = Settings.Instance.GetFrmSize(Index, kind);
            // A stored 0×0 size counts as unset and leaves the current size; the location is
            // always applied.
            if ((fs.Height != 0) || (fs.Width != 0)) this.Size = fs;

            // Pixel Scale
            if (FrmOverlay != null)
            {
                // frmVideo_Load calls this method before it creates the overlay, so in that call
                // the pixel scale is not restored.
                FrmOverlay.SetPixelScale(Settings.Instance.GetPixelScale(Index, mDevNo));
            }
        }

        /// <summary>
        /// Load Video File
        /// </summary>
        /// <param name="PathName"></param>
        public int LoadVideoFile(string PathName)
        {
            // Refresh forces a repaint so the loading label is visible before the blocking open.
            lblLoading.Show();
            this.Refresh();

            int ret = 0;
            // -2 is used as the "no text file" default, so only plain video files reach the open
            // path; a text file whose value parses to -1 or -2 is handled by those cases.
            int FPS = GetFpsFromTxt(PathName, -2);
            switch (FPS)
            {
                case -1 :
                       // FPS 情報が不正
                    MessageBox.Show(this, Properties.Resources.TX_ERR_INVALID_FILE, Properties.Resources.TX_C_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Return codes: 0 opened, -1 unreadable FPS text, -2 open failed, -3 file has
                    // FPS information.
                    ret = -1;
                    break;
                case -2 :
                    // FPS 情報なし
                    int result = this.leftPlayer.OpenMedia(this.Handle, PathName);
                    if (result == 0)
                    {
                        // Set on each successful open.
                        leftPlayer.SetStepFrames(2);
                        // Duration in seconds becomes the seek bar maximum in hundredths; for
                        // example 65.4 s gives 6540.
                        tbrSeekBar.Maximum = (int)(leftPlayer.GetDurationTime() * 100);
                        // Lines drawn for a previous video are cleared only when the new file
                        // opens successfully.
                        if (FrmOverlay != null)
                            FrmOverlay.ClearUserLine();
                    }
                    else
                    {
                        MessageBox.Show(
                            this,
                            Properties.Resources.TX_ERR_VIDEO_DT_NOT_FOUND,
                            Properties.Resources.TX_C_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        ret = -2;
                    }
                    break;
                default:
                    // FPS 情報付きファイルは読み込まない
                    MessageBox.Show(this, Properties.Resources.TX_ERR_HISPEED_VD_FILE, Properties.Resources.TX_C_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Any parsed FPS value other than -1 or -2 rejects the file.
                    ret = -3;
                    break;

            }

            // The following steps run after every case, including failures.
            lblLoading.Hide();
            int W = 0;
            int H = 0;
            leftPlayer.GetOriginalVideoSize(out W, out H);
            // FrmOverlay is used without a null check, so this method must only run after
            // frmVideo_Load has created the overlay.
            FrmOverlay.SetOrgimgSize(new Size(W, H));
            // Recomputes the video rectangle and overlay magnification for the new size.
            ResizeProc();

            return ret;
        }

        /// <summary>
        /// 指定位置へのシーク
        /// ビデオの表示位置と，表示中の ScanCode の同期を取る重要な処理
        /// </summary>
        /// <param name="Position">シーク位置（秒）</param>
        public bool SeekPosition(double Position)
        {
            // Position is in seconds.
            leftPlayer.SetPosition(Position);

            // Re-reads the position from the player, so the label, seek bar and event show where
            // the player actually is.
            double Point = SetNowVideoTime();
            // Tag must hold a boxed int, because a null Tag throws here; only the window tagged 0
            // moves the graph's position line.
            if (this.Tag.Equals(0) && (FrmGraph != null))
                FrmGraph.SetPositionLine(Point);

            // Always returns true.
            return true;
        }

        /// <summary>
        /// ビデオスタート
        /// </summary>
        /// <param name="PlaySpeed">再生倍率</param>
        public bool StartVideo(double PlaySpeed)
        {
            // The rate is set before playback is requested; the timer starts, and true is
            // returned, only when PlayVideo returns 0.
            bool bretv = false;
            // 再生倍率セット
            leftPlayer.SetPlayRate(PlaySpeed);
            // 再生要求
            if (leftPlayer.PlayVideo() == 0)
            {
                // 次回タイマーイベントからタイマーチェックを開始
                tmrTimer.Enabled = bretv = true;
            }

            return bretv;
        }

        /// <summary>
        /// ビデオストップ＆先頭に戻る
        /// </summary>
        public void StopVideo()
        {
            // ビデオを停止する
            if (leftPlayer.StopClip() == 0)
            {
                // ビデオが正常に停止したら 動画時間をクリアする
                // タイマーOFF
                tmrTimer.Enabled = false;
                // シークバー位置を先頭に戻す
                tbrSeekBar.Value = 0;
                // 動画時間の表示を先頭に戻す
                lblCurrentTime.Text = leftPlayer.GetCurrentTimeStringMsec();
                // ScanCode の表示と 動画位置を同期させるための処理（により、先頭の Sccan Code へと戻る。）
                SetNowVideoTime();

                // Graphウィンドウにタイミングを送る
                if (this.Tag.Equals(0) && (FrmGraph != null))
                    FrmGraph.SetPositionLine(0.0);
            }
        }

        /// <summary>
        /// ビデオポーズ
        /// </summary>
        public void PauseVideo()
        {
            // ビデオを一時停止する
            if (leftPlayer.PauseClip() == 0)
            {
                // タイマー停止
                tmrTimer.Enabled = false;
            }

            // ScanCode の表示と 動画位置を同期させるための処理
            // （により、一時停止した位置の Sccan Code に Focus が行く。）
            SetNowVideoTime();
        }

        /// <summary>
        /// ビデオを閉じる
        /// </summary>
        public void CloseVideo()
        {
            // Only the player clip is closed; the timer, seek bar and labels are not touched.
            leftPlayer.CloseClip();
        }

        /// <summary>
        /// ビデオリサイズ処理
        /// </summary>
        public void ResizeProc()
        {
            // ビデオ表示系
            this.Text = "CAMERA CH-" + (mDevNo + 1).ToString();
            // The video area excludes the visible command panel; for example a 640×530 client with
            // a 50-pixel panel gives a 640×480 video rectangle.
            int cmdH = ( pnlCmdBase.Visible) ? this.ClientSize.Height - pnlCmdBase.Height : this.ClientSize.Height;
            Rectangle rc = new Rectangle(0, 0, this.ClientSize.Width, cmdH);
            // The player's video window is fitted to that rectangle first.
            leftPlayer.InitVideoWindow(rc);

            // The magnification is then recomputed so the overlay draws user lines at the same
            // scale as the video.
            mViewMag = GetVideoMag(ClientSize.Width, cmdH);

            // オーバーレイの描画
            if (FrmOverlay != null)
            {
                FrmOverlay.SetViewMag(mViewMag);
                FrmOverlay.DrawUserLines();
            }

            // The debug flag appends the client size, original size and magnification to the
            // title.
            if (fgDebug)
            {
                int W = 0;
                int H = 0;
                leftPlayer.GetOriginalVideoSize(out W, out H);
                this.Text = this.Text + " X:" + this.ClientSize.Width.ToString() + "(" + W.ToString() +") Y:" + cmdH.ToString() + "(" + H.ToString() + ") Mag=" + mViewMag.ToString("0.000");
            }
        }

        /// <summary>
        /// フォーム Load 時のイベント 情報定義
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmVideo_Load(object sender, EventArgs e)
        {
            // ウィンドウサイズ調整
            int cmdH = (pnlCmdBase.Visible) ? 480 + pnlCmdBase.Height:480;
            // Starts with a 640×480 video area, plus the panel height when the panel is visible.
            this.ClientSize = new Size(640, cmdH);

            // ビデオ表示系
            Rectangle rc = new Rectangle(0, 0, 640, 480);
            // The player gets the same 640×480 rectangle and the custom message number that
            // WndProc forwards to leftPlayer.OnEvent.
            leftPlayer.Init(rc, WMLeftPlayerNotify);
            // The callback stops and rewinds playback when the player calls it.
            leftPlayer.SetCallBack(leftCallBack);
            // デバイス番号から左右設定
            SetVideoNumber((int)this.Tag);

            // Play速度の初期値
            cbxPlaySpeed.SelectedIndex = 2;


            // Window位置サイズの復帰
            this.LoadWindowSetting(Settings.Instance.SevaIndex);

            // オーバーレイウィンドウの作成
            FrmOverlay = new frmOverlay(this, mDevNo);

            // オーナー
            FrmOverlay.Owner = this;

            // Overlay を前面に出す（非アクティブ）
            FrmOverlay.Visible = true;

            // オーバーレイウィンドウをビデオウィンドウに重ねる
            Point pt = this.PointToScreen(this.ClientRectangle.Location);
            // The overlay is aligned to the client area's screen position and size; it is created
            // after LoadWindowSetting, so it starts at this size.
            FrmOverlay.Top = pt.Y;
            FrmOverlay.Left = pt.X;
            FrmOverlay.Height = this.ClientRectangle.Size.Height;
            FrmOverlay.Width = this.ClientRectangle.Size.Width;
        }

        ///////////////////////////////////////////////////////////
        // Control 処理
        ///////////////////////////////////////////////////////////

        /// <summary>
        /// タイマー処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmrTimer_Tick(object sender, EventArgs e)
        {
            // Each tick moves the label, seek bar, event and (through SeekPosition callers) graph
            // to the current position.
            SetNowVideoTime();
        }

        /// <summary>
        /// ビデオファイルの選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The result of LoadVideoFile is not used here; failures are already reported by its
            // message boxes.
            OpenFileDialog ofd = new OpenFileDialog();

            // ファイルダイアログの設定
            ofd.InitialDirectory = Settings.Instance.DataFilePath;
            ofd.Filter = Properties.Resources.TX_AP_MASK_SEL_VIDEO_DATA;
            ofd.FilterIndex = 1;
            ofd.Title = Properties.Resources.TX_AP_SEL_VIDEO_DATA;
            ofd.RestoreDirectory = true;

            // ダイアログを表示して、戻り値が OK なら
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // ビデオファイルを開く
                LoadVideoFile(ofd.FileName );
            }
            // The dialog is disposed whether or not a file was chosen.
            ofd.Dispose();
        }

        /// <summary>
        /// ビデオストップボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Stops, rewinds and resynchronizes the display.
            StopVideo();
        }

        /// <summary>
        /// ビデオスタートボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPlay_Click(object sender, EventArgs e)
        {
            // ビデオを再生する
            StartVideo(double.Parse(cbxPlaySpeed.Text));
        }

        /// <summary>
        /// ビデオポーズボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPause_Click(object sender, EventArgs e)
        {
            // Pauses and shows the position where playback stopped.
            PauseVideo();
        }

        /// <summary>
        /// １コマ戻しボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmRet_Click(object sender, EventArgs e)
        {
            // Steps back 50 seek bar units, that is 0.5 s, regardless of the video's frame rate.
            MoveSeekbarPos(-50);
        }

        /// <summary>
        /// １コマ進めボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFrmAdv_Click(object sender, EventArgs e)
        {
            // Steps forward 0.5 s, clamped at the end of the video.
            MoveSeekbarPos(50);
        }

        /// <summary>
        /// ウインドウサイズ変更時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmVideo_SizeChanged(object sender, EventArgs e)
        {
              // Runs on every size change, including the ones made by ResetWindowSize and
              // frmVideo_Load.
              ResizeProc();
        }
        
        /// <summary>
        /// フォーム Close 時のイベント 画面収納処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmVideo_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes the overlay, then saves with index 0, which writes position and size only
            // when AutoSavePos is on.
            FrmOverlay.Close();
            SaveWindowSetting(0, Settings.Instance.AutoSavePos);            
        }

        /// <summary>
        /// ビデオ画面を元の動画サイズにリサイズ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResetSize_Click(object sender, EventArgs e)
        {
            // Magnification 1.0 restores the video's native pixel size.
            ResetWindowSize(1.0);
        }

        /// <summary>
        /// シークバーのスライド時のイベント処理
        /// ビデオの表示位置と，表示中の ScanCode の同期を取る重要な処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbrSeekBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Seeks only on mouse release, so dragging does not seek continuously; Value / 100
            // converts units to seconds.
            double Position = ((TrackBar)sender).Value / 100.0;
            SeekPosition(Position);
        }

        private void frmVideo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Until mClose is set, a close request is cancelled and the window is only hidden,
            // which also hides the overlay through VisibleChanged.
            if(!(mClose))
            {
                e.Cancel = true;
                this.Hide();
            }
                
        }

        private void frmVideo_Move(object sender, EventArgs e)
        {
            // The player's video window is given the full client rectangle each time the form
            // moves.
            Rectangle rc = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
            leftPlayer.InitVideoWindow(rc);

            // The IsDisposed check covers moves after the overlay has been closed in FormClosed.
            if (FrmOverlay != null && !FrmOverlay.IsDisposed)
            {
                // オーバーレイウィンドウをビデオウィンドウに重ねる
                Point pt = this.PointToScreen(this.ClientRectangle.Location);
                // Keeps the overlay's top-left corner on the client area's screen origin.
                FrmOverlay.Top = pt.Y;
                FrmOverlay.Left = pt.X;
            }

        }

        private void frmVideo_Resize(object sender, EventArgs e)
        {
            // Only the overlay size follows here; its position is handled by the Move handler.
            if (FrmOverlay != null && !FrmOverlay.IsDisposed)
            {
                // オーバーレイウィンドウのサイズをビデオウィンドウに重ねる
                FrmOverlay.Height = this.ClientRectangle.Size.Height;
                FrmOverlay.Width = this.ClientRectangle.Size.Width;
            }
        }

        private void frmVideo_VisibleChanged(object sender, EventArgs e)
        {
            if (FrmOverlay != null && !FrmOverlay.IsDisposed)
            {
                // The overlay's visibility mirrors this window's, so hiding the video window also
                // hides the overlay.
                FrmOverlay.Visible = this.Visible;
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
            // Disposes the timer and tooltip that InitializeComponent placed in the components
            // container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVideo));
            this.pnlCmdBase = new System.Windows.Forms.Panel();
            this.btnResetSize = new System.Windows.Forms.Button();
            this.lblPlaySpeed = new System.Windows.Forms.Label();
            this.cbxPlaySpeed = new System.Windows.Forms.ComboBox();
            this.lblCurrentTime = new System.Windows.Forms.Label();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnFrmAdv = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnFrmRet = new System.Windows.Forms.Button();
            this.tbrSeekBar = new System.Windows.Forms.TrackBar();
            this.ttpMenu = new System.Windows.Forms.ToolTip(this.components);
            this.lblLoading = new System.Windows.Forms.Label();
            this.tmrTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlCmdBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbrSeekBar)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlCmdBase
            // 
            this.pnlCmdBase.Controls.Add(this.btnResetSize);
            this.pnlCmdBase.Controls.Add(this.lblPlaySpeed);
            this.pnlCmdBase.Controls.Add(this.cbxPlaySpeed);
            this.pnlCmdBase.Controls.Add(this.lblCurrentTime);
            this.pnlCmdBase.Controls.Add(this.btnOpen);
            this.pnlCmdBase.Controls.Add(this.btnFrmAdv);
            this.pnlCmdBase.Controls.Add(this.btnStop);
            this.pnlCmdBase.Controls.Add(this.btnPause);
            this.pnlCmdBase.Controls.Add(this.btnPlay);
            this.pnlCmdBase.Controls.Add(this.btnFrmRet);
            this.pnlCmdBase.Controls.Add(this.tbrSeekBar);
            resources.ApplyResources(this.pnlCmdBase, "pnlCmdBase");
            this.pnlCmdBase.Name = "pnlCmdBase";
            // 
            // btnResetSize
            // 
            resources.ApplyResources(this.btnResetSize, "btnResetSize");
            this.btnResetSize.Name = "btnResetSize";
            this.btnResetSize.UseVisualStyleBackColor = true;
            this.btnResetSize.Click += new System.EventHandler(this.btnResetSize_Click);
            // 
            // lblPlaySpeed
            // 
            resources.ApplyResources(this.lblPlaySpeed, "lblPlaySpeed");
            this.lblPlaySpeed.Name = "lblPlaySpeed";
            // 
            // cbxPlaySpeed
            // 
            this.cbxPlaySpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPlaySpeed.FormattingEnabled = true;
            this.cbxPlaySpeed.Items.AddRange(new object[] {
            resources.GetString("cbxPlaySpeed.Items"),
            resources.GetString("cbxPlaySpeed.Items1"),
            resources.GetString("cbxPlaySpeed.Items2"),
            resources.GetString("cbxPlaySpeed.Items3"),
            resources.GetString("cbxPlaySpeed.Items4"),
            resources.GetString("cbxPlaySpeed.Items5"),
            resources.GetString("cbxPlaySpeed.Items6")});
            resources.ApplyResources(this.cbxPlaySpeed, "cbxPlaySpeed");
            this.cbxPlaySpeed.Name = "cbxPlaySpeed";
            // 
            // lblCurrentTime
            // 
            resources.ApplyResources(this.lblCurrentTime, "lblCurrentTime");
            this.lblCurrentTime.BackColor = System.Drawing.Color.Transparent;
            this.lblCurrentTime.Name = "lblCurrentTime";
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnFrmAdv
            // 
            resources.ApplyResources(this.btnFrmAdv, "btnFrmAdv");
            this.btnFrmAdv.Name = "btnFrmAdv";
            this.btnFrmAdv.UseVisualStyleBackColor = true;
            this.btnFrmAdv.Click += new System.EventHandler(this.btnFrmAdv_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnPause
            // 
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.UseVisualStyleBackColor = true;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnFrmRet
            // 
            resources.ApplyResources(this.btnFrmRet, "btnFrmRet");
            this.btnFrmRet.Name = "btnFrmRet";
            this.btnFrmRet.UseVisualStyleBackColor = true;
            this.btnFrmRet.Click += new System.EventHandler(this.btnFrmRet_Click);
            // 
            // tbrSeekBar
            // 
            resources.ApplyResources(this.tbrSeekBar, "tbrSeekBar");
            this.tbrSeekBar.BackColor = System.Drawing.SystemColors.Control;
            this.tbrSeekBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.tbrSeekBar.Maximum = 100;
            this.tbrSeekBar.Name = "tbrSeekBar";
            this.tbrSeekBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbrSeekBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbrSeekBar_MouseUp);
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.BackColor = System.Drawing.Color.Aqua;
            this.lblLoading.Name = "lblLoading";
            // 
            // tmrTimer
            // 
            this.tmrTimer.Tick += new System.EventHandler(this.tmrTimer_Tick);
            // 
            // frmVideo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.pnlCmdBase);
            this.MinimizeBox = false;
            this.Name = "frmVideo";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmVideo_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmVideo_FormClosed);
            this.Load += new System.EventHandler(this.frmVideo_Load);
            this.SizeChanged += new System.EventHandler(this.frmVideo_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.frmVideo_VisibleChanged);
            this.Move += new System.EventHandler(this.frmVideo_Move);
            this.Resize += new System.EventHandler(this.frmVideo_Resize);
            this.pnlCmdBase.ResumeLayout(false);
            this.pnlCmdBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbrSeekBar)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// WM_USER (1024) plus 13; the player posts this message, and WndProc hands it to
        /// leftPlayer.OnEvent.
        /// </summary>
        private const int WMLeftPlayerNotify = 1024 + 13;     // User defined

        /// <summary>
        /// Win32 system-command message; its WParam holds the SC_ command number.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        /// <summary>
        /// SC_SCREENSAVE and SC_MONITORPOWER are the system commands WndProc discards.
        /// </summary>
        const int SC_SCREENSAVE = 0xF140;                   // windows SS 防止用
        const int SC_MONITORPOWER = 0xF170;                 // windows SS 防止用 
        [System.Runtime.InteropServices.DllImport("winmm.dll",
            CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int mciSendString
          (string s1,                                       //[in] command string
           System.Text.StringBuilder s2,                    //[out] retuned buffer
           int i1,                                          //[in] returned buffer size
           int i2);                                         //[in] handle to callback

        /// <summary>
        /// May be null; only the window whose Tag is 0 updates its position line.
        /// </summary>
        private frmGraph FrmGraph;
        /// <summary>
        /// Set from Tag by SetVideoNumber; it picks the settings kind, the pixel-scale slot, the
        /// overlay channel and the title number.
        /// </summary>
        private int mDevNo;
        /// <summary>
        /// False until SaveWindowSetting is called with index 0; while false, closing only hides
        /// the window.
        /// </summary>
        private bool mClose;
        /// <summary>
        /// Debug support
        /// フラグがTrueであれば、タイトルに座標サイズ情報を埋め込む
        /// </summary>
        public bool fgDebug;

        /// <summary>
        /// オーバーレイウィンドウ
        /// </summary>
        private frmOverlay FrmOverlay;

    }
}
