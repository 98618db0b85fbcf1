/*
 * Round-trips the player settings through each store Settings offers: an XML file, a binary file
 * and the registry. Each round trip writes a fixed set of values, resets memory and reads them
 * back. Other tests check that null members from older data are refilled and that DeepCopy shares
 * no arrays. The work record is checked too: it must be saved into its recording folder, read back
 * as a new instance, and refused when the file holds another type. Most steps run inside
 * ClosingMessageBoxes, and the count it returns shows whether any error box appeared.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using VDM3;
using Xunit;

namespace VDM3Player.Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            TestSupport.ResetSettings();
        }

        static void Store()
        {
            // Writes one value of each kind into profile 0: a window place for the second camera,
            // a pixel scale, one user line with its count, and a line colour. AssertRestored
            // checks these same values.
            Settings.Instance.SetFrmPos(0, VDM3PM.FRM_CAMERA2, new Point(12, 34));
            Settings.Instance.SetPixelScale(0, 1, 0.125);
            Settings.Instance.SetUserLine(0, new Point(1, 2), new Point(3, 4));
            Settings.Instance.Pm[0].UserLineCount = 1;
            Settings.Instance.SetULineColor(0, Color.Blue);
        }

        static void AssertRestored(Color lineColor)
        {
            Assert.True(Settings.Instance.IsLoad);
            Assert.Equal(new Point(12, 34), Settings.Instance.GetFrmPos(0, VDM3PM.FRM_CAMERA2));
            Assert.Equal(0.125, Settings.Instance.GetPixelScale(0, 1));
            Assert.Equal(1, Settings.Instance.Pm[0].UserLineCount);
            Assert.Equal(new Point(1, 2), Settings.Instance.GetUserLineS(0));
            Assert.Equal(new Point(3, 4), Settings.Instance.GetUserLineE(0));
            // Colours are compared by ARGB because Color equality also compares names, so a named
            // colour and one built from its ARGB value are not equal.
            Assert.Equal(lineColor.ToArgb(), Settings.Instance.GetULineColor(0).ToArgb());
        }

        [Fact]
        public void XmlFileKeepsPlacesScalesLinesAndColours()
        {
            string config = Path.Combine(TestSupport.Root, "config");
            // With the config folder gone, the first load finds no file and must return false
            // without raising a message box.
            if (Directory.Exists(config)) Directory.Delete(config, true);
            bool missing = true, saved = false, loaded = false;
            Assert.Equal(0, TestSupport.ClosingMessageBoxes(() =>
            {
                missing = Settings.LoadFromXmlFile();
                Store();
                saved = Settings.SaveToXmlFile();
                // Memory is reset between save and load, so the values checked afterwards can only
                // come from the file.
                TestSupport.ResetSettings();
                loaded = Settings.LoadFromXmlFile();
            }));
            Assert.False(missing);
            Assert.True(saved && loaded);
            AssertRestored(Color.Blue);
        }

        [Fact]
        public void BinaryFileKeepsPlacesScalesLinesAndColours()
        {
            Store();
            Assert.Equal(0, TestSupport.ClosingMessageBoxes(() =>
            {
                Settings.SaveToBinaryFile();
                TestSupport.ResetSettings();
                Settings.LoadFromBinaryFile();
            }));
            AssertRestored(Color.Blue);
        }

        [Fact]
        public void RegistryKeepsPlacesScalesLinesAndColours()
        {
            // First run: nothing saved in the registry yet, so the defaults stay.
            using (var key = (RegistryKey)typeof(Settings).GetMethod("GetSettingRegistry", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null))
                key.DeleteValue("", false);
            // The private static GetSettingRegistry key above had its default value deleted, with
            // false so that a missing value raises nothing. With nothing stored, LoadFromRegistry
            // must keep this same Settings instance.
            Settings defaults = Settings.Instance;
            Settings.LoadFromRegistry();
            Assert.Same(defaults, Settings.Instance);

            Store();
            Assert.Equal(0, TestSupport.ClosingMessageBoxes(() =>
            {
                Settings.SaveToRegistry();
                TestSupport.ResetSettings();
                Settings.LoadFromRegistry();
            }));
            AssertRestored(Color.Blue);
        }

        [Fact]
        public void NullCheckRefillsMembersThatAnOlderFileLeavesNull()
        {
            VDM3PM pm = Settings.Instance.Pm[2];
            pm.PixelScale = null;
            pm.UserLineS = null;
            pm.UserLineE = null;
            pm.ULineColor = null;
            // Refills profile 2: pixel scales become {1, 1}, both line arrays get MAX_USER_LINE
            // points, and every line colour becomes red.
            Settings.NewMemberObjectNullCheck(2);
            Assert.Equal(new double[] { 1, 1 }, pm.PixelScale);
            Assert.Equal(VDM3PM.MAX_USER_LINE, pm.UserLineS.Length);
            Assert.Equal(VDM3PM.MAX_USER_LINE, pm.UserLineE.Length);
            Assert.All(pm.ULineColor, c => Assert.Equal(Color.Red, c));
        }

        [Fact]
        public void DeepCopyIsEqualAndSharesNoArray()
        {
            VDM3PM pm = Settings.Instance.Pm[0];
            pm.FrmPos[3] = new Point(5, 6);
            pm.AxisXMax = 42;
            VDM3PM copy = VDM3PM.DeepCopy(pm);
            Assert.Equal(42, copy.AxisXMax);
            Assert.Equal(pm.FrmPos, copy.FrmPos);
            Assert.Equal(pm.DataColor, copy.DataColor);
            // The copy must hold equal values in new arrays, so a change to one profile can't
            // reach the other.
            Assert.NotSame(pm.FrmPos, copy.FrmPos);
            Assert.NotSame(pm.PixelScale, copy.PixelScale);
            Assert.NotSame(pm.ULineColor, copy.ULineColor);
        }

        [Fact]
        public void WorkRecordIsSavedIntoItsFolderAndReadBack()
        {
            // A new WorkMg replaces the shared instance, so no record from earlier code is
            // running.
            WorkMg.Instance = new WorkMg();
            WorkMg.Instance.Start(3, 2, "rec");
            WorkMg work = WorkMg.Instance;
            Assert.True(work.OnLine);
            Assert.StartsWith("rec-", work.RecDir);
            // RecDir is the prefix, a hyphen and the start time as yyyyMMdd-HHmmss. Parsing that
            // part and formatting it again must give the same text.
            Assert.Equal(DateTime.ParseExact(work.RecDir.Substring(4), "yyyyMMdd-HHmmss", null).ToString("yyyyMMdd-HHmmss"), work.RecDir.Substring(4));
            Assert.Equal(1000000, work.Ver);

            Assert.Equal(0, TestSupport.ClosingMessageBoxes(() => WorkMg.SaveToBinaryFile("work.bin")));
            // The file lands in a folder named after RecDir, inside the data path from the
            // settings.
            string path = Settings.Instance.DataFilePath + @"\" + work.RecDir + @"\work.bin";
            Assert.True(File.Exists(path));
            string recDir = work.RecDir;
            long sTime = work.STime;
            // Stop clears the record in place, setting OnLine to false and RecDir to empty. That
            // is why the values kept above are needed to check the load.
            work.Stop();
            Assert.False(work.OnLine);
            Assert.Equal("", work.RecDir);

            Assert.Equal(0, TestSupport.ClosingMessageBoxes(() => WorkMg.LoadFromBinaryFile(path)));
            // Loading builds a new instance that holds the saved values, rather than filling the
            // old one.
            Assert.NotSame(work, WorkMg.Instance);
            Assert.True(WorkMg.Instance.OnLine);
            Assert.Equal(recDir, WorkMg.Instance.RecDir);
            Assert.Equal(sTime, WorkMg.Instance.STime);
            Assert.Equal(3, WorkMg.Instance.MachineType);
            Assert.Equal(2, WorkMg.Instance.RecChNum);

            // A file that holds another type is refused before that type is built.
            string other = Path.Combine(TestSupport.Root, "other.bin");
            using (FileStream fs = File.Create(other))
                new BinaryFormatter().Serialize(fs, new NotAWorkRecord());
            WorkMg loaded = WorkMg.Instance;
            bool ret = true;
            // Loading the other file fails with one message box and leaves the current instance as
            // it was.
            Assert.Equal(1, TestSupport.ClosingMessageBoxes(() => ret = WorkMg.LoadFromBinaryFile(other)));
            Assert.False(ret);
            Assert.False(NotAWorkRecord.Built);
            Assert.Same(loaded, WorkMg.Instance);
        }

        [Serializable]
        class NotAWorkRecord
        {
            public static bool Built;

            [OnDeserialized]
            void Mark(StreamingContext context)
            {
                Built = true;
            }
        }
    }
}
