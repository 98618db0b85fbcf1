/*
 * Wraps a DirectShow filter graph that plays one movie file inside a caller-supplied window,
 * tracking its own PlayState alongside the graph. Init stores the target rectangle and notify
 * message id, and OpenMedia then builds the graph, casts it to the control, seeking, window and
 * audio interfaces, cues the first frame and marks the clip Stopped. The transport, seek, step,
 * rate and volume methods act on those cached interfaces and mostly return -1 or do nothing while
 * the state is Init. Graph events come back as the notify message, and OnEvent drains them.
 * CloseClip and CloseInterfaces tear everything down before the next open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace VDM3Player
{
    /// <summary>
    /// DirectShow ラッピングクラス
    /// </summary>
    class DShow_Wrapper
    {
        private const int VolumeFull = 0;
        /// <summary>
        /// IBasicAudio volume runs from -10000 (silence) to 0 (full), so CtrlVolume maps its input
        /// onto this range starting from VolumeSilence.
        /// </summary>
        private const int VolumeSilence = -10000;
        public  OpenFileDialog openFileDialog = new OpenFileDialog();
        /// <summary>
        /// Return codes of this class: S_OK for success and S_NG for a failure it detects itself;
        /// other methods return raw HRESULTs or -1.
        /// </summary>
        private const int S_OK = 0;
        private const int S_NG = 1;
        private IGraphBuilder graphBuilder;
        private IMediaControl mediaControl;
        private IMediaEventEx mediaEventEx;
        private IVideoWindow videoWindow;
        private IBasicAudio basicAudio;
        private IBasicVideo basicVideo;
        private IMediaSeeking mediaSeeking;
        private IMediaPosition mediaPosition;
        private IVideoFrameStep frameStep;
        /// <summary>
        /// Passed to SetTimeFormat in OpenMedia, so every position read or written through
        /// mediaSeeking, StartPosition and the step offsets are in this format, while mediaPosition
        /// works in seconds.
        /// </summary>
        private System.Guid TIME_FORMAT_FRAME = new System.Guid("7b785570-8c82-11cf-bc0c-00aa00ac74f6");
        /// <summary>
        /// Rewind target used by StopClip and by the clip-complete handler in OnEvent;
        /// SetStartPosition moves it and ClearStartPosition puts it back to 0.
        /// </summary>
        private DsLong StartPosition = new DsLong(0);
        /// <summary>
        /// Divisor applied only to the displayed time strings; it is separate from the graph rate
        /// set by SetPlayRate.
        /// </summary>
        private double playTimeRate = 1.0;
        /// <summary>
        /// Number of seeking units moved by each StepOneFrame or StepBackOneFrame call, set through
        /// SetStepFrames.
        /// </summary>
        private int stepFrameCnt = 1;
        /// <summary>
        /// Holds the last volume read from or written to the graph; CtrlVolume overwrites it before
        /// computing the new value.
        /// </summary>
        private int currentVolume = -5000;
        /// <summary>
        /// Init means no graph is open; most public methods test for it before touching the
        /// interfaces, which are null in that state.
        /// </summary>
        private PlayState currentState = PlayState.Init;
        private Rectangle screenRect;
        /// <summary>
        /// Window message id the graph posts to the owner window when events are queued; set in
        /// Init and handed to SetNotifyWindow in OpenMedia.
        /// </summary>
        private int WMGraphNotify;
        private String openFileName = "";
        private CallBack callBack;

        /// <summary>
        /// Must run before OpenMedia, since OpenMedia uses the stored rectangle for the video
        /// window and the stored message id for event notification.
        /// </summary>
        public void Init(Rectangle rect, int graphnotify)
        {
            this.screenRect = rect;
            this.WMGraphNotify = graphnotify;
            this.openFileDialog.Filter = "Movie Files|*.mpg;*.avi;*.mp4;*.wmv;*.flv;*.divx;";
            this.openFileDialog.FileName = "Movie File";
        }

        /// <summary>
        /// ムービーを読み込みます
        /// </summary>
        public int OpenMedia(IntPtr handle, String filename)
        {
            // An empty filename opens the file dialog; if the user cancels, -1 is returned and the
            // open clip stays as it was, since CloseClip runs only after a name is known.
            int hr = 0;
            if (filename == string.Empty)
            {
                filename = this.GetClipFileName();
            }

            if (filename == string.Empty)
            {
                // No File to open
                return( -1 );
            }
            // Any clip already open is stopped and released first, so only one graph exists at a
            // time.
            this.CloseClip();

            // Open the specified movie
            try
            {
                this.graphBuilder = (IGraphBuilder) new FilterGraph();
                // RenderFile builds the whole decoding and rendering chain for the file; a failure
                // throws here and leaves through the catch below.
                hr = this.graphBuilder.RenderFile(filename, null);
                DsError.ThrowExceptionForHR(hr);

                this.mediaControl = (IMediaControl)this.graphBuilder;
                this.mediaEventEx = (IMediaEventEx)this.graphBuilder;
                this.mediaSeeking = (IMediaSeeking)this.graphBuilder;
                this.mediaPosition = (IMediaPosition)this.graphBuilder;
                // The "as" casts give null when an interface is missing. videoWindow is still used
                // without a null check in the lines below.
                this.videoWindow = this.graphBuilder as IVideoWindow;
                this.basicVideo = this.graphBuilder as IBasicVideo;
                this.basicAudio = this.graphBuilder as IBasicAudio;

                // From here on the graph posts WMGraphNotify to this window whenever events are
                // queued, which is what leads the owner to call OnEvent.
                hr = this.mediaEventEx.SetNotifyWindow(handle, this.WMGraphNotify, IntPtr.Zero);
                DsError.ThrowExceptionForHR(hr);

                // The video renderer window becomes a child of the given handle with child and
                // clip styles, so it draws inside that control and not as a separate top-level
                // window.
                hr = this.videoWindow.put_Owner(handle);
                DsError.ThrowExceptionForHR(hr);

                hr = this.videoWindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren | WindowStyle.ClipSiblings);
                DsError.ThrowExceptionForHR(hr);

                hr = this.InitVideoWindow();
                DsError.ThrowExceptionForHR(hr);

                this.GetFrameStepInterface();
                // The time format must be set before any position work, because StopClip, the step
                // methods and StartPosition all rely on it.
                this.mediaSeeking.SetTimeFormat(this.TIME_FORMAT_FRAME);
                // Pausing cues the graph so the first frame is shown, yet the state is recorded as
                // Stopped; PlayVideo then runs from this cued position.
                this.mediaControl.Pause();

            }
            catch
            {
                // On failure the state stays Init and the partly built graph is released. hr holds
                // the last HRESULT returned, which may be 0 if a cast threw.
                this.CloseInterfaces();
                return (hr);

            }
            // Reached only when every step above succeeded; on success hr is the non-negative
            // result of InitVideoWindow.
            this.currentState = PlayState.Stopped;

            // 初期の音量を設定
            this.CtrlVolume(50);
            // Only the name without the directory is kept for GetFileName.
            this.openFileName = System.IO.Path.GetFileName(filename);
            return( hr );
        }

        /// <summary>
        /// クリップを閉じます
        /// </summary>
        public void CloseClip()
        {
            // 初期状態じゃなかったら停止してインターフェイスを解放
            if (this.currentState != PlayState.Init)
            {
                // Stop is issued before the interfaces are dropped so the graph is no longer
                // streaming when it is released.
                if (this.mediaControl != null)
                {
                    this.mediaControl.Stop();
                }
                this.currentState = PlayState.Init;
                // State goes back to Init before the interfaces are cleared, so methods that check
                // the state stop using them.
                this.CloseInterfaces();
            }
        }

        /// <summary>
        /// DirectShow関連のインターフェイスを解放
        /// </summary>
        private void CloseInterfaces()
        {
            int hr = 0;

            try
            {
                // The lock serialises teardown against other code locking on this instance.
                lock (this)
                {
                    // Relinquish ownership (IMPORTANT!) after hiding video window
                    if (this.videoWindow != null)
                    {
                        // The video window is hidden and detached from its owner before release,
                        // so the owner window is not left holding a child window of a released
                        // graph.
                        hr = this.videoWindow.put_Visible(OABool.False);
                        DsError.ThrowExceptionForHR(hr);

                        hr = this.videoWindow.put_Owner(IntPtr.Zero);
                        DsError.ThrowExceptionForHR(hr);
                    }

                    // Disable event callbacks
                    if (this.mediaEventEx != null)
                    {
                        // Passing a zero window stops the graph posting notify messages to a
                        // window that may outlive the graph.
                        hr = this.mediaEventEx.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero);
                        DsError.ThrowExceptionForHR(hr);
                    }

                    // Release and zero DirectShow interfaces
                    if (this.mediaEventEx != null)
                        this.mediaEventEx = null;
                    if (this.mediaSeeking != null)
                        this.mediaSeeking = null;
                    if (this.mediaPosition != null)
                        this.mediaPosition = null;
                    if (this.mediaControl != null)
                        this.mediaControl = null;
                    if (this.basicAudio != null)
                        this.basicAudio = null;
                    if (this.basicVideo != null)
                        this.basicVideo = null;
                    if (this.videoWindow != null)
                        this.videoWindow = null;
                    if (this.frameStep != null)
                        this.frameStep = null;

                    if (this.graphBuilder != null)
                    {
                        // Only the graph builder is released. Every other field is a cast of the
                        // same COM object, so clearing them is enough and releasing them again
                        // would over-release it. A graph that is not a COM object is only cleared.
                        if (Marshal.IsComObject(this.graphBuilder))
                            Marshal.ReleaseComObject(this.graphBuilder);
                        this.graphBuilder = null;
                    }
                    // Forces a collection after the COM reference is dropped, so finalisable
                    // wrappers for the graph are reclaimed at once.
                    GC.Collect();
                }
            }
            catch (Exception ee)
            {
                // Any failure during teardown is reported in a message box and not rethrown, so
                // CloseClip and OpenMedia carry on.
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// ウィンドウ初期化
        /// </summary>
        /// <returns>処理結果</returns>
        private int InitVideoWindow()
        {
            // Audio-only files have no IBasicVideo, so there is nothing to position and S_OK is
            // returned.
            if (this.basicVideo == null)
            {
                return (S_OK);
            }

            // Pending window messages are processed first so the owner window is up to date before
            // the video window is placed.
            Application.DoEvents();

            // Places the video window inside its owner at screenRect, in the owner's client
            // coordinates.
            int hr = this.videoWindow.SetWindowPosition(
                this.screenRect.Left,
                this.screenRect.Top,
                this.screenRect.Width,
                this.screenRect.Height);

            return (hr);
        }

        /// <summary>
        /// ウィンドウ初期化
        /// </summary>
        /// <param name="rect">描画領域</param>
        /// <returns>処理結果</returns>
        public int InitVideoWindow(Rectangle rect)
        {
            // The new rectangle is stored, so later calls to the private overload and
            // GetScreenRect use it.
            this.screenRect = rect;
            return this.InitVideoWindow();
        }

        /// <summary>
        /// ウィンドウのサイズをムービサイズにフィットさせます。
        /// </summary>
        /// <returns></returns>
        public int ResetVideoWindow()
        {
            // Without IBasicVideo there is no native size to fit, so S_OK is returned unchanged.
            if (this.basicVideo == null)
            {
                return (S_OK);
            }

            int Height = 0;
            int Width = 0;
            // Reads the native frame size of the video, for example 640 x 480, which then becomes
            // the window rectangle (0, 0, 640, 480).
            int hr = this.basicVideo.GetVideoSize(out Width, out Height);

            // This one HRESULT is turned into S_NG; any other result goes on to resize with the
            // values just read.
            if (hr == unchecked((int)0x80040215))
            {
                return S_NG;
            }
            // Also replaces screenRect, so GetScreenRect afterwards reports the native size.
            return this.InitVideoWindow(new Rectangle(0, 0, Width, Height));
        }

        /// <summary>
        /// ムービサイズを取得します
        /// </summary>
        /// <param name="Width">ムービの幅</param>
        /// <param name="Height">ムービの高さ</param>
        /// <returns>処理結果</returns>
        public int GetOriginalVideoSize(out int Width, out int Height)
        {
            int hr = 0;
            // Gives the native frame size, unlike GetVideoSize which gives the current window
            // size; with no IBasicVideo it reports 0 x 0 and S_NG.
            if( this.basicVideo != null )
            {
                // The HRESULT of GetVideoSize is not kept, so this branch returns 0.
                this.basicVideo.GetVideoSize(out Width, out Height);
            }
            else
            {
                Width = 0;
                Height = 0;
                hr = S_NG;
            }
            return( hr );
        }
        /// <summary>
        /// ムービサイズを取得します
        /// </summary>
        /// <param name="Width">ムービの幅</param>
        /// <param name="Height">ムービの高さ</param>
        /// <returns>処理結果</returns>
        public int GetVideoSize(out int Width, out int Height)
        {
            int hr = 0;
            // The presence of IBasicVideo decides the branch, but the size comes from the video
            // window, so it reflects the last InitVideoWindow or ResetVideoWindow.
            if (this.basicVideo != null)
            {
                this.videoWindow.get_Width(out Width);
                this.videoWindow.get_Height(out Height);
            }
            else
            {
                Width = 0;
                Height = 0;
                hr = S_NG;
            }
            return (hr);
        }

        /// <summary>
        /// Stores the frame-step interface only when CanStep(0, null) returns S_OK; otherwise
        /// frameStep becomes null, which turns StepOneFrame into a no-op.
        /// </summary>
        private bool GetFrameStepInterface()
        {
            int hr = 0;
            IVideoFrameStep frameStepTest = null;

            // Get the frame step interface, if supported
            frameStepTest = (IVideoFrameStep) this.graphBuilder;

            // Check if this decoder can step
            hr = frameStepTest.CanStep(0, null);
            if (hr == S_OK)
            {
                this.frameStep = frameStepTest;
                return (true);
            }
            else
            {
                this.frameStep = null;
                return (false);
            }
        }

        /// <summary>
        /// ムービを再生します
        /// </summary>
        /// <returns>処理結果</returns>
        public int PlayVideo()
        {
            // Running is accepted only from Stopped or Paused; calling it again while running or
            // with no clip open returns -1.
            if ((this.currentState == PlayState.Running) || (this.currentState == PlayState.Init))
            {
                return -1;
            }

            // A failing Run throws before the state changes, so currentState stays as it was.
            int hr = this.mediaControl.Run();
            DsError.ThrowExceptionForHR(hr);

            this.currentState = PlayState.Running;
            return 0;
        }
        /// <summary>
        /// 開くムービを選択します。
        /// </summary>
        /// <returns></returns>
        private String GetClipFileName()
        {
            // Returns the chosen path on OK and an empty string on any other result, which
            // OpenMedia treats as no file.
            if (this.openFileDialog.ShowDialog() == DialogResult.OK )
            {
                return (this.openFileDialog.FileName);
            }
            return (String.Empty);
        }

        /// <summary>
        /// ムービを一時停止します。
        /// </summary>
        /// <returns></returns>
        public int PauseClip()
        {
            // Only a Running clip is paused; from Stopped or Paused this returns -1 and leaves the
            // state as it is.
            if (this.mediaControl == null)
            {
                return (-1);
            }
            if ((this.currentState == PlayState.Running) &&
                (this.mediaControl.Pause() >= 0))
            {
                this.currentState = PlayState.Paused;
                return (0);
            }
            return( -1 );
        }

        /// <summary>
        /// ムービを停止します。
        /// </summary>
        /// <returns></returns>
        public int StopClip()
        {
            long p1, p2;

            // Returns -1 when no graph is open; in Init state both interfaces are null.
            if ((this.mediaControl == null) || (this.mediaSeeking == null))
            {
                return (-1);
            }

            // Stop and reset postion to beginning
            this.mediaSeeking.GetPositions(out p1, out p2);

            // From Running or Paused the graph is stopped, rewound to StartPosition and paused
            // again to cue that frame, while the state is recorded as Stopped.
            if (((this.currentState == PlayState.Paused) ||
                (this.currentState == PlayState.Running)) )
            {
                this.mediaControl.Stop();
                this.currentState = PlayState.Stopped;
                this.mediaSeeking.SetPositions(this.StartPosition, AMSeekingSeekingFlags.AbsolutePositioning,
                    null, AMSeekingSeekingFlags.NoPositioning);
                this.mediaControl.Pause();
            }
            else if (this.currentState == PlayState.Stopped)
            {
                this.mediaSeeking.SetPositions(this.StartPosition, AMSeekingSeekingFlags.AbsolutePositioning,
                    null, AMSeekingSeekingFlags.NoPositioning);
                this.mediaControl.Pause();
            }
            this.mediaSeeking.GetPositions(out p1, out p2);
            return (0);
        }

        /// <summary>
        /// 再生状態を返します
        /// </summary>
        /// <returns>再生状態</returns>
        public PlayState GetStatus()
        {
            return (this.currentState);
        }

        /// <summary>
        /// ボリュームを調整します
        /// </summary>
        /// <param name="vol"></param>
        public void CtrlVolume(int vol)
        {
            // No graph in Init state, so the call is ignored.
            if (this.currentState == PlayState.Init)
            {
                return;
            }


            int hr = 0;
            if ((this.graphBuilder == null) || (this.basicAudio == null))
            {
                return;
            }

            // The current volume is read first, and any failure result ends the call without
            // changing the volume.
            hr = this.basicAudio.get_Volume(out this.currentVolume);

            if (hr == -1)
            {
                return;
            }
            else
            {
                if (hr < 0)
                {
                    return;
                }
                // Inputs 0 to 5 take large steps from silence: 0 gives -10000, 3 gives -5200 and 5
                // gives -2000.
                if( vol <= 5 )
                {
                    vol = VolumeSilence + (vol * 1600);
                }
                else
                {
                    // Above 5 the steps are 21 units: 6 gives -1979, 50 gives -1055 and 100 gives
                    // -5, just under full volume.
                    vol = VolumeSilence + 8000 + ((vol - 5) * 21);
                }
                this.currentVolume = vol;
                hr = this.basicAudio.put_Volume(this.currentVolume);
                // A failing put_Volume throws to the caller after currentVolume already holds the
                // new value.
                DsError.ThrowExceptionForHR(hr);
                return;
            }
        }

        /// <summary>
        /// 1フレーム進める
        /// </summary>
        /// <returns></returns>
        public int StepOneFrame()
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }
            int hr = 0;

            // Stepping forward needs both the frame-step interface found at open time and absolute
            // seeking support; if either is missing nothing moves.
            if (this.frameStep != null)
            {
                // Check if this decoder can seek
                AMSeekingSeekingCapabilities caps;
                hr = this.mediaSeeking.GetCapabilities(out caps);
                if ((caps & AMSeekingSeekingCapabilities.CanSeekAbsolute) != 0)
                {
                    // If the clip is not paused, then pause it now
                    if (this.currentState != PlayState.Paused)
                    {
                        // PauseClip pauses only a Running clip; from Stopped the graph is already
                        // paused by OpenMedia or StopClip, so the seek still shows a still frame.
                        this.PauseClip();
                    }
                    long lPos, lStop;
                    this.mediaSeeking.GetPositions(out lPos, out lStop);

                    // The position moves by stepFrameCnt frames and the stop position is kept. The
                    // start is not clamped to the clip length.
                    this.mediaSeeking.SetPositions(
                        new DsLong(lPos + this.stepFrameCnt),
                        AMSeekingSeekingFlags.AbsolutePositioning,
                        new DsLong(lStop),
                        AMSeekingSeekingFlags.Segment);
                }
            }
            // The result is that of GetCapabilities, not of the seek.
            return hr;
        }

        /// <summary>
        /// １フレーム戻るを行います。
        /// </summary>
        /// <returns></returns>
        public int StepBackOneFrame()
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }

            int hr = 0;
            // Unlike StepOneFrame this does not require frameStep or check seeking capabilities;
            // with stepFrameCnt 1 a position of 100 becomes 99.
            if (this.mediaSeeking != null)
            {
                // If the clip is not paused, then pause it now
                if (this.currentState != PlayState.Paused)
                {
                    this.PauseClip();
                }
                long lPos, lStop;
                this.mediaSeeking.GetPositions(out lPos, out lStop);

                this.mediaSeeking.SetPositions(
                    new DsLong(lPos - this.stepFrameCnt),
                    AMSeekingSeekingFlags.AbsolutePositioning,
                    new DsLong(lStop),
                    AMSeekingSeekingFlags.Segment);
            }
            // Always 0 once a clip is open; the result of the seek is not returned.
            return hr;
        }

        /// <summary>
        /// 現在時刻の文字列を取得する
        /// </summary>
        /// <returns></returns>
        public string GetCurrentTimeString()
        {
            if (this.currentState == PlayState.Init)
            {
                // Fixed text shown while no clip is open.
                return ("00:00:00");
            }

            // The position is divided by playTimeRate before it is cast to whole seconds, as in
            // GetCurrentTimeStringMsec.
            int iTime = (int)(this.GetCurrentTime() / this.playTimeRate);

            // Splits whole seconds into h:mm:ss, for example 3725 seconds gives "1:02:05"; hours
            // are not zero-padded.
            int hour = iTime / 3600;
            int minute = (iTime % 3600) / 60;
            int second = (iTime % 3600 % 60);
            return (String.Format("{0}:{1:D2}:{2:D2}", hour, minute, second));
        }
        /// <summary>
        /// 現在時刻の文字列を取得する(ミリ秒)
        /// </summary>
        /// <returns></returns>
        public string GetCurrentTimeStringMsec()
        {
            if (this.currentState == PlayState.Init)
            {
                return ("00:00.000");
            }
            double currentTime;
            // IMediaPosition reports seconds as a double, so fractions are available here.
            this.mediaPosition.get_CurrentPosition(out currentTime);

            int iTime = (int)(currentTime / this.playTimeRate);

            // Minutes are not wrapped into hours, so times past an hour show more than 59 minutes.
            int minute = iTime / 60;
            int second = (iTime % 60);
            // The fraction of the scaled time gives milliseconds: 75.25 seconds at rate 1 gives
            // "1:15.250".
            int msec = (int)(((currentTime / this.playTimeRate) % 1) * 1000);
            return (String.Format("{0}:{1:D2}.{2:D3}", minute, second, msec));
        }

        /// <summary>
        /// 現在時刻を取得する
        /// </summary>
        /// <returns>現在時刻</returns>
        public double GetCurrentTime()
        {
            double currentTime;
            // Returns seconds from IMediaPosition, not the units set on mediaSeeking.
            this.mediaPosition.get_CurrentPosition(out currentTime);
            return (currentTime);
        }

        /// <summary>
        /// トータル時刻を取得する
        /// </summary>
        /// <returns>トータル時刻</returns>
        public double GetDurationTime()
        {
            double duration;
            // Duration in seconds, the same scale as GetCurrentTime and SetPosition.
            this.mediaPosition.get_Duration(out duration);
            return (duration);
        }

        /// <summary>
        /// 時刻を設定する
        /// </summary>
        /// <param name="pos">設定時刻</param>
        public void SetPosition(double pos)
        {
            if (this.currentState != PlayState.Init)
            {
                // The position is in seconds and ignored while no clip is open.
                this.mediaPosition.put_CurrentPosition(pos);
            }
        }

        /// <summary>
        /// 再生速度を設定
        /// </summary>
        /// <param name="rate">再生速度</param>
        /// <returns>処理結果</returns>
        public int SetPlayRate(double rate)
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }

            int hr = 0;
            if (this.mediaPosition != null)
            {
                // Changes the graph's playback rate; the returned value is the HRESULT of
                // put_Rate.
                hr = this.mediaPosition.put_Rate(rate);
                double ra;
                this.mediaPosition.get_Rate(out ra);
            }
            return (hr);
        }

        /// <summary>
        /// 再生速度をクリアする
        /// </summary>
        /// <returns></returns>
        public int ClearPlayRate()
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }

            int hr = 0;
            if (this.mediaPosition != null)
            {
                // Resets only the graph rate; playTimeRate for the time strings is left as it is.
                hr = this.mediaPosition.put_Rate(1.0);
            }
            return (hr);
        }

        /// <summary>
        /// 現在位置をスタート位置に設定する
        /// </summary>
        /// <returns></returns>
        public int SetStartPosition()
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }

            int hr = 0;
            if (this.mediaSeeking != null)
            {
                long Pstop, Pcurrent;
                // The current position, in the units set on mediaSeeking, becomes the point that
                // StopClip and clip completion rewind to.
                hr = this.mediaSeeking.GetPositions(out Pcurrent, out Pstop);
                this.StartPosition = Pcurrent;
            }
            return (hr);
        }

        /// <summary>
        /// スタート位置をクリアする
        /// </summary>
        /// <returns></returns>
        public int ClearStartPosition()
        {
            if (this.currentState == PlayState.Init)
            {
                return (-1);
            }

            int hr = 0;
            if (this.mediaPosition != null)
            {
                // Rewinds then go back to the very start of the clip.
                this.StartPosition = 0;
            }
            return (hr);
        }

        /// <summary>
        /// 再生速度を設定する
        /// </summary>
        /// <param name="rate">再生速度</param>
        public void SetPlaytimeRate(double rate)
        {
            // Only the time strings divide by this value; a rate of 0 is not guarded against.
            this.playTimeRate = rate;
        }

        /// <summary>
        /// コールバックを設定する
        /// </summary>
        /// <param name="dele">コールバック関数</param>
        public void SetCallBack(CallBack dele)
        {
            // Called after the clip reaches its end and has been rewound, from OnEvent.
            this.callBack = dele;
        }

        /// <summary>
        /// ビデオステップフレームを設定する
        /// </summary>
        /// <param name="iCnt"></param>
        public void SetStepFrames(int iCnt)
        {
            // Used as the position offset by both step methods.
            this.stepFrameCnt = iCnt;
        }

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <returns></returns>
        public String GetFileName()
        {
            // Empty until a file opens successfully.
            return (this.openFileName);
        }

        /// <summary>
        /// 画面サイズ情報を取得する
        /// </summary>
        /// <returns></returns>
        public Rectangle GetScreenRect()
        {
            // Last rectangle applied to the video window, including the native size set by
            // ResetVideoWindow.
            return (this.screenRect);
        }

        /// <summary>
        /// イベント処理を行います。
        /// </summary>
        public void OnEvent()
        {
            if (this.graphBuilder is IMediaEventEx)
            {
                EventCode ev;
                IntPtr param1, param2;
                // A timeout of 0 makes GetEvent return at once when the queue is empty, so this
                // loop drains every queued event and then returns.
                while (((IMediaEventEx)this.graphBuilder).GetEvent(out ev, out param1, out param2, 0) == 0)
                {
                    int hr;
                    switch (ev)
                    {
                        case EventCode.Complete:
                            // At the end of the clip the graph is rewound to StartPosition.
                            hr = this.mediaSeeking.SetPositions(this.StartPosition, AMSeekingSeekingFlags.AbsolutePositioning,
                                null, AMSeekingSeekingFlags.NoPositioning);

                            if (hr < 0)
                            {
                                // If the rewind fails, the clip is stopped and run again instead.
                                hr = this.mediaControl.Stop();
                                hr = this.mediaControl.Run();
                            }
                            else
                            {
                                // On a successful rewind StopClip stops the graph and cues the
                                // StartPosition frame, then the owner is told through the
                                // callback.
                                this.StopClip();
                                if (this.callBack != null)
                                {
                                    this.callBack();
                                }
                            }
                            break;
                        case EventCode.VideoSizeChanged:
                            break;
                        default:
                            break;
                    }
                    // Free memory associated with callback, since we're not using it
                    ((IMediaEventEx)this.graphBuilder).FreeEventParams(ev, param1, param2);
                }
            }
        }
        /// <summary>
        /// Parameterless delegate type for the end-of-clip notification set by SetCallBack.
        /// </summary>
        public delegate void CallBack();
    }
}
