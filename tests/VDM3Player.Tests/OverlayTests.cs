/*
 * Checks the measuring overlay on a video window. It covers how the overlay sizes itself to the
 * displayed image and how a mouse drag becomes a user line stored in image pixels and measured
 * with the pixel scale. It also covers how lines and scale behave across loading and reopening.
 * Drags are played by invoking the overlay's mouse handlers by name. Results are read from the
 * shared Settings instance and from the labels of the scale window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace VDM3Player.Tests
{
    public class OverlayTests
    {
        public OverlayTests()
        {
            TestSupport.ResetSettings();
        }

        /// <summary>
        /// A video window with a 320x240 clip, its image area 640x480: magnification 2.
        /// </summary>
        static frmVideo VideoAtTwice(out frmOverlay overlay)
        {
            frmVideo video = TestSupport.ShowVideo(0);
            video.LoadVideoFile(TestSupport.WriteAvi("overlay.avi", 320, 240, 40000, 250));
            Panel bar = TestSupport.Get<Panel>(video, "pnlCmdBase");
            // The command bar's height is added so the image area above it is exactly 640x480,
            // twice the 320x240 clip in each direction.
            video.ClientSize = new Size(640, 480 + bar.Height);
            overlay = TestSupport.Get<frmOverlay>(video, "FrmOverlay");
            return video;
        }

        static void Drag(frmOverlay overlay, int x1, int y1, int x2, int y2)
        {
            // Sends a left-button down, one move to the midpoint, then up, in the order the
            // overlay receives them.
            TestSupport.Call(overlay, "frmOverlay_MouseDown", overlay, new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
            TestSupport.Call(overlay, "frmOverlay_MouseMove", overlay, new MouseEventArgs(MouseButtons.Left, 0, (x1 + x2) / 2, (y1 + y2) / 2, 0));
            TestSupport.Call(overlay, "frmOverlay_MouseUp", overlay, new MouseEventArgs(MouseButtons.Left, 1, x2, y2, 0));
        }

        static string[] ScaleTexts(frmOverlay overlay)
        {
            frmScale scale = TestSupport.Get<frmScale>(overlay, "FrmScale");
            var texts = new string[5];
            // Reads the labels lblData0 to lblData4 of the scale window, in order.
            for (int i = 0; i < 5; i++) texts[i] = TestSupport.Get<Label>(scale, "lblData" + i).Text;
            return texts;
        }

        [Fact]
        public void DragStoresTheLineInImagePixelsAndMeasuresIt()
        {
            frmOverlay overlay;
            frmVideo video = VideoAtTwice(out overlay);
            overlay.SetPixelScale(0.5);

            // Overlay points are halved into image pixels, so (20,40) to (220,190) becomes (10,20)
            // to (110,95). That line is 100 across, 75 down and 125 long. At scale 0.5 the labels
            // read 50, 37.5 and 62.5, then the 125-pixel length and the scale itself.
            Drag(overlay, 20, 40, 220, 190);
            Assert.Equal(1, Settings.Instance.Pm[0].UserLineCount);
            Assert.Equal(new Point(10, 20), Settings.Instance.GetUserLineS(0));
            Assert.Equal(new Point(110, 95), Settings.Instance.GetUserLineE(0));
            Assert.Equal(new[] { "50.00", "37.50", "62.50", "125.00", "0.50" }, ScaleTexts(overlay));
            Assert.True(TestSupport.Get<frmScale>(overlay, "FrmScale").Visible);

            // Past MAX_USER_LINE a line is measured, not stored; points stay inside the image.
            Settings.Instance.Pm[0].UserLineCount = VDM3PM.MAX_USER_LINE;
            // The end x of 5000 is held at 319, the last column of a 320-wide clip, so the length
            // reads 319 pixels.
            Drag(overlay, 0, 0, 5000, 0);
            Assert.Equal(VDM3PM.MAX_USER_LINE, Settings.Instance.Pm[0].UserLineCount);
            Assert.Equal("319.00", ScaleTexts(overlay)[3]);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void LoadingAClipClearsTheLines()
        {
            frmOverlay overlay;
            frmVideo video = VideoAtTwice(out overlay);
            Drag(overlay, 20, 40, 220, 190);
            // A new clip sets the line count back to 0 and clears the stored points.
            video.LoadVideoFile(TestSupport.WriteAvi("next.avi", 320, 240, 40000, 250));
            Assert.Equal(0, Settings.Instance.Pm[0].UserLineCount);
            Assert.Equal(Point.Empty, Settings.Instance.GetUserLineE(0));
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void OverlayStaysWithinTheDisplayedImage()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            frmOverlay overlay = TestSupport.Get<frmOverlay>(video, "FrmOverlay");
            // With no clip loaded, the overlay has no size.
            Assert.Equal(Size.Empty, overlay.Size);

            video.LoadVideoFile(TestSupport.WriteAvi("grow.avi", 320, 240, 40000, 250));
            Panel bar = TestSupport.Get<Panel>(video, "pnlCmdBase");
            // A 1000x600 image area holds the 320x240 clip at min(1000/320, 600/240) = 2.5. The
            // overlay is therefore 800x600, not stretched to the full width.
            video.ClientSize = new Size(1000, 600 + bar.Height);
            Application.DoEvents();
            Assert.Equal(new Size(800, 600), overlay.Size);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void OpeningAClipFitsTheOverlayToTheImageAreaAboveTheCommandBar()
        {
            frmVideo video = TestSupport.ShowVideo(0);
            video.ClientSize = new Size(320, 240);
            Application.DoEvents();
            video.LoadVideoFile(TestSupport.WriteAvi("large.avi", 640, 480, 40000, 250));
            Panel bar = TestSupport.Get<Panel>(video, "pnlCmdBase");
            // Magnification is the smaller of the two ratios, with the bar's height taken off the
            // client height. For example, with a 40-pixel bar the height ratio 200/480 is smaller
            // than 0.5, so the overlay follows the height.
            double mag = Math.Min(320 / 640.0, (240 - bar.Height) / 480.0);
            Assert.Equal(new Size((int)(640 * mag), (int)(480 * mag)), TestSupport.Get<frmOverlay>(video, "FrmOverlay").Size);
            TestSupport.CloseVideo(video);
        }

        [Fact]
        public void PixelScaleComesBackWithTheNextOverlay()
        {
            frmVideo video = TestSupport.ShowVideo(1);
            TestSupport.Get<frmOverlay>(video, "FrmOverlay").SetPixelScale(0.25);
            // SaveWindowSetting stores the scale. Settings aren't reset before the second window
            // opens, so it can read the stored 0.25 back.
            video.SaveWindowSetting(0, true);
            TestSupport.CloseVideo(video);

            video = TestSupport.ShowVideo(1);
            Assert.Equal(0.25, TestSupport.Get<frmOverlay>(video, "FrmOverlay").GetPixelScale());
            TestSupport.CloseVideo(video);
        }
    }
}
