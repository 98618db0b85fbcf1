/*
 * Exercises frmVideo around its left player. Loading a clip sizes the seek bar, and play, pause
 * and stop move the position. Stepping moves by seek-bar ticks clamped to the clip, and a window
 * reset fits the client area to the clip plus the command bar. Each test opens its own window
 * through TestSupport and closes it at the end. Settings are reset in the constructor, which xUnit
 * runs for every test because it builds a new class instance each time.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace VDM3Player.Tests
{
    public class FrmVideoTests
    {
        public FrmVideoTests()
        {
            TestSupport.ResetSettings();
        }

        static double Now(frmVideo video)
        {
            // Position in seconds of the player held in the frmVideo field named leftPlayer.
            return TestSupport.Get<DShow_Wrapper>(video, "leftPlayer").GetCurrentTime();
        }

        [Fact]
        public void LoadVideoFileSetsSeekBarToDuration()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            Assert.Equal(0, video.LoadVideoFile(TestSupport.WriteAvi("load.avi", 320, 240, 40000, 250)));
            // A 10 s clip gives a maximum of 1000, so one tick is 0.01 s. The step test relies on
            // the same ratio: 50 ticks is 0.5 s.
            Assert.Equal(1000, TestSupport.Get<TrackBar>(video, "tbrSeekBar").Maximum);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void LoadVideoFileRefusesClipWithFrameRateFileAndFailsOnBadOne()
        {
            string fast = TestSupport.WriteAvi("fast.avi", 320, 240, 40000, 250);
            // A .txt file with the clip's base name that gives a frame rate makes the load stop
            // with -3 and one message box. Frame-rate text that is not a number gives -1 with one
            // box.
            File.WriteAllText(Path.ChangeExtension(fast, ".txt"), "Camera\r\nFrameRate -> 500 FPS\r\n");
            string bad = TestSupport.WriteAvi("bad.avi", 320, 240, 40000, 250);
            File.WriteAllText(Path.ChangeExtension(bad, ".txt"), "FrameRate -> fast FPS");
            frmVideo video = TestSupport.ShowVideo(0);
            int ret = 0;

            Assert.Equal(1, TestSupport.ClosingMessageBoxes(() => ret = video.LoadVideoFile(fast)));
            Assert.Equal(-3, ret);
            Assert.Equal(1, TestSupport.ClosingMessageBoxes(() => ret = video.LoadVideoFile(bad)));
            Assert.Equal(-1, ret);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void PlayRunsAtTheSpeedAndPauseAndStopHoldIt()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            video.LoadVideoFile(TestSupport.WriteAvi("speed.avi", 320, 240, 40000, 250));
            Assert.True(video.StartVideo(4.0));
            System.Threading.Thread.Sleep(300);
            video.PauseVideo();
            // At least 0.3 s ran at four times the speed.
            double paused = Now(video);
            // 0.3 s times 4 is 1.2 s, and the bound of 1.19 leaves room for rounding in the
            // position.
            Assert.True(paused >= 1.19, "position " + paused);
            System.Threading.Thread.Sleep(100);
            // While paused, the position must not move over another 100 ms.
            Assert.Equal(paused, Now(video), 6);

            video.StopVideo();
            Assert.Equal(0.0, Now(video), 6);
            Assert.Equal(0, TestSupport.Get<TrackBar>(video, "tbrSeekBar").Value);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void ClipThatReachesItsEndGoesBackToTheStart()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            // By the same product rule, this clip lasts 0.2 s. Play therefore ends well within the
            // 5000 ms that PumpUntil waits while pumping messages.
            video.LoadVideoFile(TestSupport.WriteAvi("short.avi", 320, 240, 20000, 10));
            Assert.True(video.StartVideo(1.0));
            DShow_Wrapper player = TestSupport.Get<DShow_Wrapper>(video, "leftPlayer");

            Assert.True(TestSupport.PumpUntil(() => player.GetStatus() == PlayState.Stopped, 5000));
            Assert.Equal(0.0, player.GetCurrentTime(), 6);
            // Once the end is reached, the form's timer tmrTimer must be off.
            Assert.False(TestSupport.Get<Timer>(video, "tmrTimer").Enabled);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void StepMovesHalfASecondWithinTheClip()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            video.LoadVideoFile(TestSupport.WriteAvi("step.avi", 320, 240, 40000, 50));
            video.MoveSeekbarPos(50);
            video.MoveSeekbarPos(50);
            Assert.Equal(1.0, Now(video), 6);
            // Steps clamp at both ends: -500 ticks from 1.0 s stops at 0, and 5000 ticks stops at
            // the 2 s end.
            video.MoveSeekbarPos(-500);
            Assert.Equal(0.0, Now(video), 6);
            video.MoveSeekbarPos(5000);
            Assert.Equal(2.0, Now(video), 6);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void ResetSizeFitsTheImageAreaAboveTheCommandBarToTheClip()
        {
            frmVideo video = TestSupport.ShowVideo(1);
            video.LoadVideoFile(TestSupport.WriteAvi("reset.avi", 352, 288, 40000, 50));
            video.ResetWindowSize(1.0);
            Panel bar = TestSupport.Get<Panel>(video, "pnlCmdBase");
            // At magnification 1, the client area is the clip's 352x288 plus the height of the
            // command bar below it.
            Assert.Equal(new Size(352, 288 + bar.Height), video.ClientSize);
            Assert.Equal(1.0, video.mViewMag, 6);
            TestSupport.CloseVideo(video);
        }
    }
}
