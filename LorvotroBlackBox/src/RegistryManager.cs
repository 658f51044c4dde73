/*
 * Persists viewer settings under one HKEY_CURRENT_USER subkey and mirrors them in static fields.
 * SetDefaultViewer seeds the key, ReadRegistryManager loads every value into the fields, and
 * SetViewerSave writes the fields back and exports the subkey to a .reg file through regedit.
 * Model checks compare the stored device name with ModelInfoManager.modelInfo, so
 * ModelInfoManager.modelInfoInit must run before ViewInfoRegiCheck, GetModelName or
 * SetDefaultViewer. The single-value helpers open the key on each call.
 */
using System;
using Microsoft.Win32;
using System.IO;
using BBLangRes;


namespace Lorvotro.BlackBox
{
    public static class RegistryManager
    {
        #region Registry Value Name
        /// <summary>
        /// Value names under subkey, each read by ReadRegistryManager and written by SetViewerSave.
        /// </summary>
        public static string JPGE_SET = "capturePath";
        public static string LANAGUAGE_SET = "lang";
        public static string START_CH = "start_ch";
        public static string AUTO_REVERSE = "auto_rv";
        public static string ALWAY_TOP = "al_top";
        public static string FRONT_VER = "front_ver";
        public static string FRONT_HOR = "front_hor";
        public static string REAR_VER = "rear_ver";
        public static string REAR_HOR = "rear_hor";

	public static string BRIGHTNESS = "brightness";
	public static string CONTRAST = "Contrast";
	public static string CHROMA = "Chroma";
        public static string SPEED = "speed";
        public static string VOLUME = "volume";
	public static string VIEWER_VER = "viewer_ver";
	public static string DLL_VER = "dll_ver";
	public static string OS_INFO = "osinfo";
	public static string DEVICE_INFO = "deviceinfo";
        #endregion

        /// <summary>
        /// Relative to HKEY_CURRENT_USER; SetViewerSave repeats this path as a full literal for
        /// ExportKey, so both must change together.
        /// </summary>
        private const string subkey = "Software\\BBViewer\\BBViewer\\ViewerInfo";
	/// <summary>
	/// In-memory copies of the stored settings, written back only when SetViewerSave runs.
	/// </summary>
	public static string Model_Name;
        public static string CapturePath;
        public static string lanaguageSet;
        public static int startChannel;
        public static bool autoReverse;
        public static bool alwayTop;
        public static bool frontVer;
        public static bool frontHor;
        public static bool rearVer;
        public static bool rearHor;

	public static int brightness_s;
	public static int contrast_s;
	public static int chroma_s;
	public static int speed_s;
	public static int volume_s;

	public static string viewerVer;
	public static string dllVer;
	public static string osInfo;

	public enum ModelSelect
	{
		V300HD,		
		X100FHD,
		CD_6500L,
	}

	/// <summary>
	/// Returns true only when the subkey exists and its device value equals one of the three
	/// modelInfo entries; a missing device value becomes an empty string through Convert.ToString.
	/// </summary>
	public static bool ViewInfoRegiCheck()
	{
		RegistryKey rKey = Registry.CurrentUser;
		rKey = rKey.OpenSubKey(subkey, true);
		if (rKey == null)
		{
			return false;
		}
		else
		{
			Model_Name = Convert.ToString(rKey.GetValue(DEVICE_INFO));
			rKey.Close();
			if (Model_Name.CompareTo(ModelInfoManager.modelInfo[0]) == 0)
			{
				return true;
			}
			else if (Model_Name.CompareTo(ModelInfoManager.modelInfo[1]) == 0)
			{
				return true;
			}
			else if (Model_Name.CompareTo(ModelInfoManager.modelInfo[2]) == 0)
			{
				return true;
			}
			else
			{
				return false;
			}	
		}
	}

	/// <summary>
	/// Needs the subkey to exist, since OpenSubKey returns null otherwise; call ViewInfoRegiCheck
	/// or SetDefaultViewer first. Missing values fall back through Convert: 0 for ints, false for
	/// bools, an empty string for strings.
	/// </summary>
	public static void ReadRegistryManager()
    {
		RegistryKey key = Registry.CurrentUser;
        key = key.OpenSubKey(subkey, true);
		Model_Name = Convert.ToString(key.GetValue(DEVICE_INFO));
        CapturePath = Convert.ToString(key.GetValue(JPGE_SET));
        lanaguageSet = Convert.ToString(key.GetValue(LANAGUAGE_SET));
        startChannel = Convert.ToInt32(key.GetValue(START_CH));
        // Bools may be stored as DWORD 0 by SetDefaultViewer or as the text True/False by
        // SetViewerSave; Convert.ToBoolean accepts both forms.
        autoReverse = Convert.ToBoolean(key.GetValue(AUTO_REVERSE));
        alwayTop = Convert.ToBoolean(key.GetValue(ALWAY_TOP));
        frontVer = Convert.ToBoolean(key.GetValue(FRONT_VER));
        frontHor = Convert.ToBoolean(key.GetValue(FRONT_HOR));
        rearVer = Convert.ToBoolean(key.GetValue(REAR_VER));
        rearHor = Convert.ToBoolean(key.GetValue(REAR_HOR));

		brightness_s = Convert.ToInt32(key.GetValue(BRIGHTNESS));
		contrast_s = Convert.ToInt32(key.GetValue(CONTRAST));
		chroma_s = Convert.ToInt32(key.GetValue(CHROMA));
		speed_s = Convert.ToInt32(key.GetValue(SPEED));
		volume_s = Convert.ToInt32(key.GetValue(VOLUME));

		viewerVer = Convert.ToString(key.GetValue(VIEWER_VER));
		dllVer = Convert.ToString(key.GetValue(DLL_VER));
		osInfo = Convert.ToString(key.GetValue(OS_INFO));

        key.Close();
    }

	/// <summary>
	/// Maps the stored name by modelInfo index: 0 gives V300HD, 1 X100FHD, 2 CD_6500L, and a name
	/// matching none also yields CD_6500L. Needs the subkey to exist.
	/// </summary>
	public static ModelSelect GetModelName()
	{
		RegistryKey key = Registry.CurrentUser;
		key = key.OpenSubKey(subkey, true);
		Model_Name = Convert.ToString(key.GetValue(DEVICE_INFO));
		key.Close();

		if (Model_Name.CompareTo(ModelInfoManager.modelInfo[0]) == 0)
		{
			return ModelSelect.V300HD;
		}
		else if (Model_Name.CompareTo(ModelInfoManager.modelInfo[1]) == 0)
		{
			return ModelSelect.X100FHD;
		}
		else if (Model_Name.CompareTo(ModelInfoManager.modelInfo[2]) == 0)
		{
			return ModelSelect.CD_6500L;
		}
		else
		{
			return ModelSelect.CD_6500L;
		}
	}

    /// <summary>
    /// Creates or opens the subkey and writes a full default set; modelName 0 to 2 picks that
    /// modelInfo entry and sets Model_Name, while any other value leaves the device value and
    /// Model_Name untouched.
    /// </summary>
    public static void SetDefaultViewer(int modelName)
    {
        RegistryKey key = Registry.CurrentUser;
        key = key.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

		switch (modelName)
		{
			case 0:
				key.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[0]);
				Model_Name = ModelInfoManager.modelInfo[0];
				break;
			case 1:
				key.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[1]);
				Model_Name = ModelInfoManager.modelInfo[1];
				break;
			case 2:
				key.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[2]);
				Model_Name = ModelInfoManager.modelInfo[2];
				break;
		}

	        string foldStr;
	        // The capture folder defaults to Jpeg beside the running assembly, e.g. an assembly at
	        // C:\App\BB.dll yields C:\App\Jpeg; the folder itself is not created here.
	        string asPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
	        string pathName = Path.GetDirectoryName(asPath);
	        foldStr = pathName + "\\Jpeg";
	        key.SetValue(JPGE_SET, foldStr);
	        key.SetValue(LANAGUAGE_SET, "English");
                key.SetValue(START_CH, 1);
	        // Flags are written as integer 0, which ReadRegistryManager turns into false.
	        key.SetValue(AUTO_REVERSE, 0);
	        key.SetValue(ALWAY_TOP, 0);
	        key.SetValue(FRONT_VER, 0);
	        key.SetValue(FRONT_HOR, 0);
	        key.SetValue(REAR_VER, 0);
	        key.SetValue(REAR_HOR, 0);

			key.SetValue(BRIGHTNESS, 0);
			key.SetValue(CONTRAST, 65500);
			key.SetValue(CHROMA, 65500);
			key.SetValue(SPEED, 11);
			key.SetValue(VOLUME, 100);

			// Version texts are fixed literals, while OS_INFO records Environment.OSVersion at the
			// time of writing.
			key.SetValue(VIEWER_VER, "Rights reserved Ver2.0");
			key.SetValue(DLL_VER, "Ver2.0.0");
			OperatingSystem os = Environment.OSVersion;
			key.SetValue(OS_INFO, os.VersionString);

		key.Close();
	}

    /// <summary>
    /// Writes every static field over the subkey, creating it if needed, then exports it; bools are
    /// stored as True/False text and ints as DWORDs. Call ReadRegistryManager before changing
    /// fields so untouched settings keep their stored values.
    /// </summary>
    public static void SetViewerSave()
    {
        RegistryKey key = Registry.CurrentUser;
        key = key.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

		key.SetValue(DEVICE_INFO, Model_Name);
        key.SetValue(JPGE_SET, CapturePath);
        key.SetValue(LANAGUAGE_SET, lanaguageSet);
        key.SetValue(START_CH, startChannel);
        key.SetValue(AUTO_REVERSE, autoReverse);
        key.SetValue(ALWAY_TOP, alwayTop);
        key.SetValue(FRONT_VER, frontVer);
        key.SetValue(FRONT_HOR, frontHor);
        key.SetValue(REAR_VER, rearVer);
        key.SetValue(REAR_HOR, rearHor);

	key.SetValue(BRIGHTNESS, brightness_s);
	key.SetValue(CONTRAST, contrast_s);
	key.SetValue(CHROMA, chroma_s);
	key.SetValue(SPEED, speed_s);
	key.SetValue(VOLUME, volume_s);

	key.SetValue(VIEWER_VER, "Rights reserved Ver2.0");
	key.SetValue(DLL_VER, "Ver2.0.0");
	OperatingSystem os = Environment.OSVersion;
	key.SetValue(OS_INFO, os.VersionString);

	key.Close();

	// The relative file name is resolved by regedit against the working directory it inherits from
	// this process.
	ExportKey("HKEY_CURRENT_USER\\Software\\BBViewer\\BBViewer\\ViewerInfo", "ViewerInfo.reg");
    }

    /// <summary>
    /// Returns the named value as an int, or 0 when absent; a missing subkey is created with this
    /// value set to 0 so later reads find it.
    /// </summary>
    public static int ReadRegistryInt(string str)
    {
        RegistryKey key = Registry.CurrentUser;
        int returnVal = 0;
        key = key.OpenSubKey(subkey, true);
        if (key == null)
        {
            WriteRegistry(str, 0);

            return 0;
        }
        else
        {
            returnVal = Convert.ToInt32(key.GetValue(str));
            key.Close();

            return returnVal;
        }
    }

    /// <summary>
    /// String counterpart of ReadRegistryInt: a missing subkey is created with the value set to an
    /// empty string, and a missing value reads as empty.
    /// </summary>
    public static string ReadRegistryStr(string str)
    {
        string returnVal;
        RegistryKey key = Registry.CurrentUser;
        key = key.OpenSubKey(subkey, true);
        if (key == null)
        {
            WriteRegistry(str, "");

            return "";
        }
        else
        {
            returnVal = Convert.ToString(key.GetValue(str));
            key.Close();

            return returnVal;
        }
    }

    /// <summary>
    /// Each overload opens or creates the subkey per call; int is stored as DWORD, string as
    /// REG_SZ, and bool as the text True or False.
    /// </summary>
    public static void WriteRegistry(string rKey, int rVal)
    {
        RegistryKey key = Registry.CurrentUser;
        key = key.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
        key.SetValue(rKey, rVal);
        key.Close();

    }

    public static void WriteRegistry(string rKey, string rVal)
    {
        RegistryKey key = Registry.CurrentUser;
        key = key.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
        key.SetValue(rKey, rVal);
        key.Close();
    }

    public static void WriteRegistry(string rKey, bool rVal)
    {
        RegistryKey key = Registry.CurrentUser;
        key = key.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
        key.SetValue(rKey, rVal);
        key.Close();
    }

    /// <summary>
    /// Runs regedit /e to write RegKey, a full hive path, into SavePath; both are quoted so paths
    /// with spaces stay single arguments.
    /// </summary>
    public static void ExportKey(string RegKey, string SavePath)
    {
        string r_SavePath = "\"" + SavePath + "\"";
        string r_RegKey = "\"" + RegKey + "\"";
        System.Diagnostics.Process p = new System.Diagnostics.Process();

        try
        {
            p.StartInfo.FileName = "regedit.exe";
            p.StartInfo.UseShellExecute = false;
            p = System.Diagnostics.Process.Start("regedit.exe", "/e " + r_SavePath + " " + r_RegKey);

            // Blocks until regedit exits so the .reg file is complete on return; Process.Start can
            // return null, hence the checks.
            if (p != null) p.WaitForExit();
        }
        finally
        {
            if (p != null) p.Dispose();
        }
    }

}
}
