/*
 * Holds per-user application settings in one shared Settings object and stores it as an XML file,
 * a binary .cfg file or a binary registry value. Five VDM3PM slots in Pm hold window positions and
 * sizes, camera magnifications and pixel scales, picked by an Index argument; user lines and their
 * colours are always read and written in slot 0. Every save sets IsLoad to true before writing,
 * and every load replaces Instance as a whole. The files live under the roaming AppData folder,
 * and the registry key under HKCU\Software, each in CompanyName\ProductName.
 * NewMemberObjectNullCheck fills array members that come back null after loading data that lacks
 * them.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;

namespace VDM3Player
{
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Sets the length of Pm, so every Index passed to the slot accessors must be 0 to 4.
        /// </summary>
        public const int MAX_USER_PARAM = 5;

        public double Version = 1.012;
		
		/// <summary>
		/// False on a new default object; each save method sets it to true before writing, so an
		/// object that was loaded reads true.
		/// </summary>
		public bool IsLoad;

        public bool AutoSavePos = true;
		
		public string PortName = "Com4";

		public int SevaIndex = 0;

        /// <summary>
        /// Indexing out of range throws IndexOutOfRangeException; the FrmType and CameraID limits
        /// come from the array lengths inside VDM3PM.
        /// </summary>
        public VDM3PM[] Pm = new VDM3PM[MAX_USER_PARAM] {
            new VDM3PM(),
            new VDM3PM(),
            new VDM3PM(),
            new VDM3PM(),
            new VDM3PM(),
        };

        public Point GetFrmPos(int Index, int FrmType)
        {
            return Pm[Index].FrmPos[FrmType];
        }
        public void SetFrmPos(int Index, int FrmType, Point Pos)
        {
            Pm[Index].FrmPos[FrmType] = Pos;
        }

        public Size GetFrmSize(int Index, int FrmType)
        {
            return Pm[Index].FrmSize[FrmType];
        }
        public void SetFrmSize(int Index, int FrmType, Size S)
        {
            Pm[Index].FrmSize[FrmType] = S;
        }

		public double GetCameraMag(int Index, int CameraID)
		{
			return Pm[Index].CameraMag[CameraID];
		}
		public void SetCameraMag(int Index, int CameraID, double Mag)
		{
			Pm[Index].CameraMag[CameraID] = Mag;
		}
		
		public double GetPixelScale(int Index, int CameraID)
		{
			return Pm[Index].PixelScale[CameraID];
		}
		public void SetPixelScale(int Index, int CameraID, double Scale)
		{
			Pm[Index].PixelScale[CameraID] = Scale;
		}

		/// <summary>
		/// Set once when the object is built; the load and save methods call GetSettingPath again
		/// and do not read this field.
		/// </summary>
		public string SettingFilePath = GetSettingPath();
		/// <summary>
		/// Root folder under which WorkMg puts each recording folder.
		/// </summary>
		public string DataFilePath = @"D:\Ixmetor\VDM3";
        public int MachineType = 0;
		
        public bool MdfgAddDistView = false; 
		public bool MdfgScaleView = true;
        /// <summary>
        /// Binary data saved without this field still loads, and the field is left false.
        /// </summary>
        [OptionalField()]
        public bool MdfgUserLine = false;
        public bool MdfgOptions1;
        public bool MdfgOptions2;
        public bool MdfgOptions3;

		/// <summary>
		/// Unlike the slot accessors above, these ignore the slot and always use Pm[0]; Index picks
		/// a user line, from 0 to MAX_USER_LINE - 1.
		/// </summary>
		public Point GetUserLineS(int Index)
		{
            return Pm[0].UserLineS[Index];
		}
		public Point GetUserLineE(int Index)
        {
            return Pm[0].UserLineE[Index];
        }
        public void SetUserLine(int Index, Point Start, Point End)
        {
            Pm[0].UserLineS[Index] = Start;
            Pm[0].UserLineE[Index] = End;
        }
        public void ClearUserLine(int Index)
        {
            // A cleared line is stored with both ends at (0,0).
            Pm[0].UserLineS[Index] = new Point(0, 0);
            Pm[0].UserLineE[Index] = new Point(0, 0);
        }

        public Color GetULineColor(int Index)
        {
            return Pm[0].ULineColor[Index];
        }
        public void SetULineColor(int Index, Color Col)
        {
            Pm[0].ULineColor[Index] = Col;
        }

        [NonSerialized]
        private static Settings _instance;
        /// <summary>
        /// Lazily creates a default object; the loaders use the setter to swap in the object they
        /// read.
        /// </summary>
        [XmlIgnore]
        public static Settings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Settings();
                }

                return _instance;
            }

            set { _instance = value; }
        }

        /// <summary>
        /// Returns false without a message when the XML file does not exist, so the caller can fall
        /// back to defaults.
        /// </summary>
        public static Boolean LoadFromXmlFile()
        {
            bool ret = true;

            try
            {
				string FilePathName = GetSettingPath() + @"\" + Application.ProductName + ".xml";
                if(!File.Exists(FilePathName))
                {
                    return false;
                }
				
				// Reads UTF-8 without a byte-order mark, the same encoding SaveToXmlFile writes.
				using (StreamReader reader = new StreamReader(FilePathName, new UTF8Encoding(false)))
				{
					XmlSerializer serializer=new XmlSerializer(typeof(Settings));
					Instance = (Settings)serializer.Deserialize(reader);
				}
            }
            catch(Exception ex)
            {
                // Any read or parse error shows a message and returns false; Instance keeps its
                // earlier value.
                MessageBox.Show(ex.Message.ToString(), Properties.Resources.TX_ERR_F_LD_SETTING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ret = false;
            }

            return ret;
        }

        public static Boolean SaveToXmlFile()
        {
            Boolean ret = true;
			
            try
            {
                // Set before serializing, so the written copy has IsLoad true.
                Instance.IsLoad = true;

                string FolderName = GetSettingPath();
                if(!Directory.Exists(FolderName))
                {
                    Directory.CreateDirectory(FolderName);
                }
                string FilePathName = FolderName + @"\" + Application.ProductName + ".xml";
                XmlSerializer serializer = new XmlSerializer(typeof(Settings));

                // Opening with append set to false replaces any earlier file.
                using (StreamWriter sw = new StreamWriter(FilePathName, false, new UTF8Encoding(false)))
                {
                    serializer.Serialize(sw, Instance);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), Properties.Resources.TX_ERR_F_SV_SETTING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ret = false;
            }
			
			return ret;
        }
		
        /// <summary>
        /// Unlike the XML loader there is no existence check, so a missing .cfg file ends up in the
        /// catch block and shows an error message.
        /// </summary>
        public static Boolean LoadFromBinaryFile()
        {
            bool ret = true;
			
            try
            {
                string FilePathName = GetSettingPath() + @"\" + Application.ProductName + ".cfg";
				
	            using (FileStream fs = new FileStream(FilePathName, FileMode.Open, FileAccess.Read)) 
	            {
	                BinaryFormatter f = new BinaryFormatter();
					Instance = (Settings)f.Deserialize(fs);
	            }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), Properties.Resources.TX_ERR_F_LD_SETTING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ret = false;
            }
			
			return ret;
        }

        /// <summary>
        /// Returns nothing; a failed save is reported only through the message box.
        /// </summary>
        public static void SaveToBinaryFile()
        {
            try
            {
                Instance.IsLoad = true;

                string FolderName = GetSettingPath();
                if(!Directory.Exists(FolderName))
                {
                    Directory.CreateDirectory(FolderName);
                }
                string FilePathName = FolderName + @"\" + Application.ProductName + ".cfg";

	            using (FileStream fs = new FileStream(FilePathName, FileMode.Create, FileAccess.Write)) 
	            {
	                BinaryFormatter f = new BinaryFormatter();
	                f.Serialize(fs, Instance);
	            }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), Properties.Resources.TX_ERR_F_SV_SETTING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
		
        public static void LoadFromRegistry()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (RegistryKey key = GetSettingRegistry())
            {
                // The whole object is kept as a byte array in the key's default (unnamed) value.
                byte[] dat = (byte[])key.GetValue("");
                if (dat == null)
                {
                    // Nothing has been saved yet: the defaults stay
                    return;
                }
                using (MemoryStream ms = new MemoryStream(dat, false))
                {
                    Instance = (Settings)formatter.Deserialize(ms);
                    ms.Close();
                }
                key.Close();
            }
        }

        public static void SaveToRegistry()
        {
            Instance.IsLoad = true;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, Instance);
                using (RegistryKey key = GetSettingRegistry())
                {
                    // A byte array is stored as a REG_BINARY value under the default name, which
                    // LoadFromRegistry reads back.
                    key.SetValue("", ms.ToArray());
                    key.Close();
                }
                ms.Close();
            }
        }

        private static String GetSettingPath()
        {
            // Gives %AppData%\CompanyName\ProductName for the current user.
            string config_path =
                Path.Combine(
                            Environment.GetFolderPath(
                                Environment.SpecialFolder.ApplicationData),
                            Application.CompanyName + @"\" + Application.ProductName);

            return config_path;
        }

        private static RegistryKey GetSettingRegistry()
        {
            RegistryKey ret = null;

            try
            {
                // CreateSubKey opens the key, or creates it when missing, with write access; if it
                // throws, a message is shown and null is returned.
                ret = Registry.CurrentUser.CreateSubKey(@"Software\" + Application.CompanyName + @"\" + Application.ProductName);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), Properties.Resources.TX_ERR_SETTING_FROM_REG, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return ret;
        }
		
		/// <summary>
		/// Checks one slot, from 0 to 4; arrays that already exist are kept whatever their length.
		/// </summary>
		public static void NewMemberObjectNullCheck(int Index)
		{
			if(Instance.Pm[Index].PixelScale == null)
			{
				// Pixel scale defaults to 1 for both of the two camera entries.
				Instance.Pm[Index].PixelScale = new double[2] {1,1};
			}
			if(Instance.Pm[Index].UserLineS == null)
            {
                // New line arrays hold MAX_USER_LINE points, all (0,0), the same as a cleared
                // line.
                Instance.Pm[Index].UserLineS = new Point[VDM3PM.MAX_USER_LINE];
            }
            if(Instance.Pm[Index].UserLineE == null)
            {
                Instance.Pm[Index].UserLineE = new Point[VDM3PM.MAX_USER_LINE];
            }
            if(Instance.Pm[Index].ULineColor == null)
            {
                Instance.Pm[Index].ULineColor = new Color[VDM3PM.MAX_USER_LINE];
                // Each user line starts out red.
                for(int i=0; i<VDM3PM.MAX_USER_LINE; i++)
                {
                    Instance.Pm[Index].ULineColor[i] = Color.Red;
                }
            }
		}
    }
}
