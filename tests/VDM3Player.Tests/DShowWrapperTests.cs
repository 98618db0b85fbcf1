/*
 * Drives the DirectShow wrapper directly, without the video form. Each test builds a player, opens
 * a generated AVI against the handle of a plain owner Form, and checks return codes, play state,
 * duration, position strings and frame size. In the code here, 0 means a step was done, and -1
 * means a step made no sense in the current state. A failed open returns a negative value and is
 * expected to leave the player in Init with no graph kept.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace VDM3Player.Tests
{
    public class DShowWrapperTests
    {
        /// <summary>
        /// Every test starts from a new player that Init has given a 640x480 area. OpenMedia has to
        /// come before any play call, because PlayVideo on an unopened player returns -1.
        /// </summary>
        static DShow_Wrapper NewPlayer()
        {
            var player = new DShow_Wrapper();
            player.Init(new Rectangle(0, 0, 640, 480), 1024 + 13);
            return player;
        }

        [Fact]
        public void OpenGivesDurationAndSizeAlsoForASecondClip()
        {
            string first = TestSupport.WriteAvi("first.avi", 320, 240, 40000, 250);
            string second = TestSupport.WriteAvi("second.avi", 160, 120, 20000, 100);
            using (var owner = new Form())
            {
                DShow_Wrapper player = NewPlayer();
                Assert.Equal(0, player.OpenMedia(owner.Handle, first));
                // The durations expected here and below, 10 s and 2 s, equal the product of
                // WriteAvi's last two arguments divided by one million.
                Assert.Equal(10.0, player.GetDurationTime(), 6);
                Assert.Equal(PlayState.Stopped, player.GetStatus());

                // Reopening on the same player must not raise a message box. Duration and size
                // must then come from the new clip, not the first.
                int closed = TestSupport.ClosingMessageBoxes(() => player.OpenMedia(owner.Handle, second));
                Assert.Equal(0, closed);
                Assert.Equal(2.0, player.GetDurationTime(), 6);
                int w, h;
                Assert.Equal(0, player.GetOriginalVideoSize(out w, out h));
                Assert.Equal(new Size(160, 120), new Size(w, h));
            }
        }

        [Fact]
        public void PlayPauseAndStopMoveBetweenStatesAndStopReturnsToStart()
        {
            string clip = TestSupport.WriteAvi("states.avi", 320, 240, 40000, 250);
            using (var owner = new Form())
            {
                DShow_Wrapper player = NewPlayer();
                Assert.Equal(-1, player.PlayVideo());
                player.OpenMedia(owner.Handle, clip);

                Assert.Equal(0, player.PlayVideo());
                Assert.Equal(PlayState.Running, player.GetStatus());
                Assert.Equal(-1, player.PlayVideo());
                Assert.Equal(0, player.PauseClip());
                Assert.Equal(PlayState.Paused, player.GetStatus());
                Assert.Equal(-1, player.PauseClip());

                player.SetPosition(3.0);
                Assert.Equal(3.0, player.GetCurrentTime(), 6);
                Assert.Equal("0:03.000", player.GetCurrentTimeStringMsec());
                player.SetPlaytimeRate(0.5);
                // The plain time string follows the rate: 3 s at rate 0.5 reads as 0:00:06.
                Assert.Equal("0:00:06", player.GetCurrentTimeString());
                Assert.Equal(0, player.StopClip());
                Assert.Equal(PlayState.Stopped, player.GetStatus());
                Assert.Equal(0.0, player.GetCurrentTime(), 6);
            }
        }

        [Fact]
        public void MissingFileAndFileThatIsNotAviFail()
        {
            System.IO.Directory.CreateDirectory(TestSupport.Root);
            string text = System.IO.Path.Combine(TestSupport.Root, "not-avi.avi");
            System.IO.File.WriteAllText(text, "RIFF but not a movie");
            using (var owner = new Form())
            {
                DShow_Wrapper player = NewPlayer();
                Assert.True(player.OpenMedia(owner.Handle, System.IO.Path.Combine(TestSupport.Root, "missing.avi")) < 0);
                int ret = 0;
                // A file that exists but holds no movie fails without showing any message box.
                Assert.Equal(0, TestSupport.ClosingMessageBoxes(() => ret = player.OpenMedia(owner.Handle, text)));
                Assert.True(ret < 0);
                Assert.Equal(PlayState.Init, player.GetStatus());
                // The graph of the failed open is released.
                Assert.Null(TestSupport.Get<object>(player, "graphBuilder"));
            }
        }
    }
}
