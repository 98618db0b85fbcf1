/*
 * Runs the launcher form end to end. It opens a graph window and two camera windows, saves window
 * places to an XML file under the config folder on close, and restores them on the next start. The
 * tests also check that closed windows can be reshown, that a file that isn't video is survived,
 * and that seeking on camera one moves the graph's position line. Each test starts from reset
 * settings and an empty config folder, so a place saved by one test can't reach another.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VDM3Player.Tests
{
    public class LauncherTests
    {
        public LauncherTests()
        {
            TestSupport.ResetSettings();
            string config = Path.Combine(TestSupport.Root, "config");
            if (Directory.Exists(config)) Directory.Delete(config, true);
        }

        static frmLauncher Start(int dbgDev)
        {
            // Shows the launcher and pumps pending messages once, so work queued by Show is
            // handled before the test reads any state. A dbgDev of 1 turns on fgDebug in the
            // camera windows, and 0 leaves it off.
            var launcher = new frmLauncher(dbgDev);
            launcher.Show();
            Application.DoEvents();
            return launcher;
        }

        static void Quit(frmLauncher launcher)
        {
            // The XML file is expected to exist after this close. The graph form held in FrmGraph
            // is disposed as a separate step afterwards.
            launcher.Close();
            Application.DoEvents();
            TestSupport.Get<frmGraph>(launcher, "FrmGraph").Dispose();
        }

        /// <summary>
        /// The x of the graph's red position line in its middle row, or -1.
        /// </summary>
        static int LineX(frmGraph graph)
        {
            using (var bmp = new Bitmap(graph.ClientSize.Width, graph.ClientSize.Height))
            {
                graph.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                for (int x = 0; x < bmp.Width; x++)
                {
                    // Scans one row, at a third of the client height, from the left and returns
                    // the first strongly red pixel. For a graph 300 pixels high, that is row 100.
                    Color c = bmp.GetPixel(x, graph.ClientSize.Height / 3);
                    if (c.R > 200 && c.G < 80 && c.B < 80) return x;
                }
            }
            return -1;
        }

        [Fact]
        public void StartShowsGraphAndTwoCamerasAndPutsMovedVideoBack()
        {
            frmLauncher launcher = Start(1);
            frmGraph graph = TestSupport.Get<frmGraph>(launcher, "FrmGraph");
            frmVideo[] videos = TestSupport.Get<frmVideo[]>(launcher, "FrmVideo");
            Assert.True(graph.Visible);
            Assert.Equal(new object[] { 0, 1 }, new[] { videos[0].Tag, videos[1].Tag });
            Assert.True(videos[0].Visible && videos[1].Visible && videos[0].fgDebug && videos[1].fgDebug);

            // This move is saved at Quit as exactly one XML file. Settings are then reset so
            // memory holds nothing of it, and the place comes back from that file on the next
            // start.
            videos[1].Location = new Point(345, 234);
            Quit(launcher);
            Assert.Single(Directory.GetFiles(Path.Combine(TestSupport.Root, "config"), "*.xml", SearchOption.AllDirectories));

            TestSupport.ResetSettings();
            launcher = Start(0);
            videos = TestSupport.Get<frmVideo[]>(launcher, "FrmVideo");
            Assert.Equal(new Point(345, 234), videos[1].Location);
            Assert.False(videos[0].fgDebug);
            Quit(launcher);
        }

        [Fact]
        public void ButtonsShowAWindowThatTheUserClosed()
        {
            frmLauncher launcher = Start(0);
            frmGraph graph = TestSupport.Get<frmGraph>(launcher, "FrmGraph");
            frmVideo video = TestSupport.Get<frmVideo[]>(launcher, "FrmVideo")[1];
            graph.Close();
            // After the user closes these windows, the buttons must bring back the same form
            // objects.
            video.Close();
            Application.DoEvents();
            Assert.False(graph.Visible || video.Visible);

            TestSupport.Get<Button>(launcher, "btnGraph").PerformClick();
            TestSupport.Get<Button>(launcher, "btnVideo2").PerformClick();
            Assert.True(graph.Visible && video.Visible);
            Quit(launcher);
        }

        [Fact]
        public void AFileThatIsNotAVideoLeavesThePlayerRunning()
        {
            frmLauncher launcher = Start(0);
            frmVideo video = TestSupport.Get<frmVideo[]>(launcher, "FrmVideo")[1];
            string text = Path.Combine(Directory.CreateDirectory(TestSupport.Root).FullName, "text.avi");
            File.WriteAllText(text, "plain text");

            // On Mono an exception while painting the empty overlay would end the program.
            Exception painting = null;
            ThreadExceptionEventHandler record = (s, e) => painting = e.Exception;
            Application.ThreadException += record;
            try
            {
                // Loading text raises one message box. Messages are then pumped for up to 1 s to
                // let any painting exception arrive, and that wait is expected to run out.
                Assert.Equal(1, TestSupport.ClosingMessageBoxes(() => video.LoadVideoFile(text)));
                TestSupport.PumpUntil(() => painting != null, 1000);
            }
            finally { Application.ThreadException -= record; }
            Assert.Null(painting);
            Quit(launcher);
        }

        [Fact]
        public void SeekingOnCameraOneMovesTheGraphLineAndEachTimeIsShown()
        {
            frmLauncher launcher = Start(0);
            frmGraph graph = TestSupport.Get<frmGraph>(launcher, "FrmGraph");
            frmVideo[] videos = TestSupport.Get<frmVideo[]>(launcher, "FrmVideo");
            string clip = TestSupport.WriteAvi("graph.avi", 320, 240, 40000, 250);
            videos[0].LoadVideoFile(clip);
            videos[1].LoadVideoFile(clip);
            int start = LineX(graph);

            // On the 10 s clip, 500 ticks is 5 s: the graph line must move right of where it was
            // found before, and lblTime1 shows 0:05.000.
            videos[0].MoveSeekbarPos(500);
            int moved = LineX(graph);
            Assert.True(moved > start && start >= 0, start + " -> " + moved);
            Assert.Equal("0:05.000", TestSupport.Get<Label>(launcher, "lblTime1").Text);

            // Seeking camera two updates only its own label, lblTime2, to 0:03.000, and the graph
            // line stays where camera one put it.
            videos[1].MoveSeekbarPos(300);
            Assert.Equal(moved, LineX(graph));
            Assert.Equal("0:03.000", TestSupport.Get<Label>(launcher, "lblTime2").Text);
            Quit(launcher);
        }
    }
}
