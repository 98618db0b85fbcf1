using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using VDM3Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VDM3Player.Tests
{
    /// <summary>
    /// Clips, settings folders and window helpers shared by the tests.
    /// </summary>
    static class TestSupport
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "vdm3-tests-" + Process.GetCurrentProcess().Id);

        static TestSupport()
        {
            // Settings.GetSettingPath lies under ApplicationData, which Mono takes from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        /// <summary>
        /// Fresh settings for a test.
        /// </summary>
        public static void ResetSettings()
        {
            Settings.Instance = new Settings();
            Settings.Instance.DataFilePath = Path.Combine(Root, "data");
        }

        /// <summary>
        /// Writes an AVI file with only a main header: RIFF 'AVI ', LIST 'hdrl', 'avih'.
        /// </summary>
        public static string WriteAvi(string name, int width, int height, int microSecPerFrame, int frames)
        {
            Directory.CreateDirectory(Root);
            string path = Path.Combine(Root, name);
            var avih = new MemoryStream();
            var w = new BinaryWriter(avih);
            foreach (int v in new[] { microSecPerFrame, 0, 0, 0, frames, 0, 1, 0, width, height, 0, 0, 0, 0 })
                w.Write(v);
            byte[] hdrl = Concat(Encoding.ASCII.GetBytes("hdrlavih"), BitConverter.GetBytes((int)avih.Length), avih.ToArray());
            byte[] body = Concat(Encoding.ASCII.GetBytes("AVI LIST"), BitConverter.GetBytes(hdrl.Length), hdrl);
            File.WriteAllBytes(path, Concat(Encoding.ASCII.GetBytes("RIFF"), BitConverter.GetBytes(body.Length), body));
            return path;
        }

        static byte[] Concat(params byte[][] parts)
        {
            var m = new MemoryStream();
            foreach (byte[] p in parts) m.Write(p, 0, p.Length);
            return m.ToArray();
        }

        /// <summary>
        /// A shown video window for a camera, as frmLauncher makes it.
        /// </summary>
        public static frmVideo ShowVideo(int camera, frmGraph graph = null)
        {
            var video = new frmVideo(graph) { Tag = camera };
            video.Show();
            Application.DoEvents();
            return video;
        }

        public static void CloseVideo(frmVideo video)
        {
            video.SaveWindowSetting(0, false);
            video.Close();
            Application.DoEvents();
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Runs an action that may show message boxes, closes each box it shows and counts them.
        /// </summary>
        public static int ClosingMessageBoxes(Action action)
        {
            int closed = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal) { f.Close(); closed++; break; }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return closed;
        }

        /// <summary>
        /// Handles window messages until the condition holds or the time runs out.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition, int milliseconds)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > milliseconds) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }
    }
}
