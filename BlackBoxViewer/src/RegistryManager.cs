/*
 * Keeps the viewer's settings as named values under one HKEY_CURRENT_USER key and mirrors them in
 * public static fields. ReadRegistryManager copies the stored values into the fields, the rest of
 * the program changes the fields, and SetViewerSave writes them all back and then exports the key
 * to a .reg file through regedit. SetDefaultViewer seeds the key with a chosen model and fixed
 * defaults. Model lookups compare the stored device name against ModelInfoManager.modelInfo, so
 * ModelInfoManager.modelInfoInit must run first. A separate pair of helpers registers the
 * executable name under FEATURE_BROWSER_EMULATION.
 */
using System;

using System.Windows;
using Microsoft.Win32;
using BBLangRes;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Lorvotro.BlackBox
{
    public static class RegistryManager
    {
        #region Field
        #region Field method
        
        // 레지스트리 값 이름
        public static string JPGE_SET = "capturePath";
        public static string LANAGUAGE_SET = "lang";
        public static string START_CH = "start_ch";
        public static string AUTO_REVERSE = "auto_rv";
        public static string ALWAY_TOP = "al_top";
        public static string FRONT_VER = "front_ver";
        public static string FRONT_HOR = "front_hor";
        public static string REAR_VER = "rear_ver";
        public static string REAR_HOR = "rear_hor";

       
        
        /// <summary>
        /// Registry value names are case-insensitive, so the mixed casing of these names does not
        /// create separate values.
        /// </summary>
        public static string BRIGHTNESS = "brightness";
        public static string CONTRAST = "Contrast";
        public static string CHROMA = "Chroma";
        public static string SPEED = "speed";
        public static string VOLUME = "volume";
        public static string VIEWER_VER = "viewer_ver";
        public static string DLL_VER = "dll_ver";
        public static string OS_INFO = "osinfo";
        public static string DEVICE_INFO = "deviceinfo";
        public static string PW_INFO = "password";
        
        #endregion
        #region Field static

        // BBViewer 프로그램의 메인 레지스트리 키입니다.
        
        // FEATURE_BROWSER_EMULATION 프로그램 ID 레지스트리CurrentUser하위에 생성됩니다.
        // BBViewer 최초 실행시 CurrentUser에 없으면 생성됩니다.
        // FEATURE_BROWSER_EMULATION에 대한 자세한 정보는 인터넷 검색 부탁드립니다.                                                                                  
        private const string subkey = "Software\\BBViewer\\BBViewer\\ViewerInfo";
        private const string regPosition = "Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION"; 
        /// <summary>
        /// Cached settings: ReadRegistryManager fills them from the key and SetViewerSave writes
        /// every one back. The string fields must be non-null at save time, because
        /// RegistryKey.SetValue rejects a null value.
        /// </summary>
        public static String Model_Name;
        public static string CapturePath;
        public static string lanaguageSet;
        public static int startChannel ;
        public static bool autoReverse;
        public static bool alwayTop ;
        public static bool frontVer;
        public static bool frontHor ;
        public static bool rearVer ;
        public static bool rearHor ;
        public static int brightness_s;
        public static int contrast_s;
        public static int chroma_s ; 
        public static int speed_s;
        public static int volume_s;
        public static string viewerVer;
        public static string dllVer;
        public static string osInfo;
        public static string strPassword;

        public static string ApplicationName = "BlackBoxViewer.exe";  // 실행파일명
        public static int ApplicationValue = 11001;             // Internet Explorer 11
        #endregion

        /// <summary>
        /// The member order matches the modelInfo indexes 0 to 4 that GetModelName and
        /// SetDefaultViewer use.
        /// </summary>
        public enum ModelSelect
        {
            V300HD,
            X100FHD,
            CD_6500L,
            B4HD,
            WBD20
        }
        #endregion


        // FEATURE_BROWSER_EMULATION 설정 함수
        public static bool ApplicationReg()
        {
            
            // CreateSubKey opens the key, or creates it with any missing parents, so this works on
            // a first run. The value name is the executable file name, and the int is stored as a
            // DWORD.
            RegistryKey regBase = Registry.CurrentUser;

            regBase = regBase.CreateSubKey(regPosition, RegistryKeyPermissionCheck.ReadWriteSubTree);

            regBase.SetValue(ApplicationName, ApplicationValue);

            regBase.Close();

            return true;
            
        }

        // FEATURE_BROWSER_EMULATION 체크 함수
        public static bool ApplicationCheck()
        {
            int   intval = 0 ;

            RegistryKey regBase = Registry.CurrentUser;

            // Returns false when the key is missing, when the value is missing (GetValue gives
            // null and Convert.ToInt32(null) gives 0), or when the value is 0. Any non-zero number
            // counts as registered, not only ApplicationValue.
            regBase = regBase.OpenSubKey(regPosition, true);

            if (regBase == null)
            {
                return false;
            }
            intval = Convert.ToInt32(regBase.GetValue(ApplicationName));
            regBase.Close();

            if (intval == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // 기능: BBViewer 메인 레지스트리에 저장된 모델이 등록된 모델인지 체크
        // return 키가 없거나 모델이 없으면 false

        public static bool ViewInfoRegiCheck()
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion


            #region code
            regBase = regBase.OpenSubKey(subkey, true);

            if (regBase == null)
            {
                return false;
            }

            // Also leaves the read name in Model_Name as a side effect. A missing value becomes an
            // empty string.
            Model_Name = Convert.ToString(regBase.GetValue(DEVICE_INFO));

            regBase.Close();

            // If modelInfoInit has not run, model_count is 0 and the check returns false.
            for ( int i = 0 ; i < ModelInfoManager.model_count ; i++)
            {
                if (Model_Name.CompareTo(ModelInfoManager.modelInfo[i]) == 0)
                {
                    return true;
                }
            }
            return false;
            #endregion code
        }

        // BBViewer 모델 설정값 가져오기 VB6.0 코드 변경
        public static ModelSelect GetModelName()
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion


            #region code

            // Expects the key to exist, since OpenSubKey returns null otherwise, and expects
            // modelInfo to hold at least five entries. Call it after ViewInfoRegiCheck returns
            // true or after SetDefaultViewer.
            regBase = regBase.OpenSubKey(subkey, true);

            Model_Name = Convert.ToString(regBase.GetValue(DEVICE_INFO));

            regBase.Close();

            // Each of the five model names maps to its ModelSelect value. Any other stored name,
            // including an empty value, falls through to CD_6500L.
            if (Model_Name.CompareTo(ModelInfoManager.modelInfo[0]) == 0) 
            {
                return ModelSelect.V300HD;
            }
            if (Model_Name.CompareTo(ModelInfoManager.modelInfo[1]) == 0) 
            {
                return ModelSelect.X100FHD;
            }
            if (Model_Name.CompareTo(ModelInfoManager.modelInfo[2]) == 0)
            {
                return ModelSelect.CD_6500L;
            }  
            if (Model_Name.CompareTo(ModelInfoManager.modelInfo[3]) == 0)
            {
                return ModelSelect.B4HD;
            }
            if (Model_Name.CompareTo(ModelInfoManager.modelInfo[4]) == 0)
            {
                return ModelSelect.WBD20;
            }
            
            // This is the fallback for an unmatched name.
            return ModelSelect.CD_6500L; 
            #endregion
        }


        public static string GetPasswodValue()
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion
            #region code
            // Expects the key to exist; a missing password value is returned as an empty string.
            regBase = regBase.OpenSubKey(subkey, true);

            strPassword = Convert.ToString(regBase.GetValue(PW_INFO));

            regBase.Close();
            return strPassword;
            #endregion
        }


        public static void SetPasswodValue(string newPassword)
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            #region code
            // Opens the key without creating it, so the key must already exist. The password is
            // stored as a string value.
            regBase = regBase.OpenSubKey(subkey, true);
            regBase.SetValue(PW_INFO, newPassword);
            regBase.Close();

            #endregion
        }
        /// <summary>
        /// 레지스트리 값 읽기
        /// </summary>
        public static void ReadRegistryManager()
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            // Expects the key to exist. Every missing value becomes 0, false or an empty string
            // through the Convert calls on null.
            regBase = regBase.OpenSubKey(subkey, true);

            Model_Name = Convert.ToString(regBase.GetValue(DEVICE_INFO));


            CapturePath      = Convert.ToString(regBase.GetValue(JPGE_SET));
            lanaguageSet     = Convert.ToString(regBase.GetValue(LANAGUAGE_SET));

            startChannel     = Convert.ToInt32(regBase.GetValue(START_CH));
            // A boolean setting may be stored as DWORD 0 (from SetDefaultViewer) or as the text
            // "True"/"False" (from SetViewerSave, because SetValue stores a bool as its ToString
            // text). Convert.ToBoolean accepts both forms.
            autoReverse     = Convert.ToBoolean(regBase.GetValue(AUTO_REVERSE));
            alwayTop        = Convert.ToBoolean(regBase.GetValue(ALWAY_TOP));
            frontVer        = Convert.ToBoolean(regBase.GetValue(FRONT_VER));
            frontHor        = Convert.ToBoolean(regBase.GetValue(FRONT_HOR));
            rearVer         = Convert.ToBoolean(regBase.GetValue(REAR_VER));
            rearHor         = Convert.ToBoolean(regBase.GetValue(REAR_HOR));
            brightness_s    = Convert.ToInt32(regBase.GetValue(BRIGHTNESS));
            contrast_s      = Convert.ToInt32(regBase.GetValue(CONTRAST));
            chroma_s        = Convert.ToInt32(regBase.GetValue(CHROMA));
            speed_s         = Convert.ToInt32(regBase.GetValue(SPEED));
            volume_s        = Convert.ToInt32(regBase.GetValue(VOLUME));
            viewerVer       = Convert.ToString(regBase.GetValue(VIEWER_VER));
            dllVer          = Convert.ToString(regBase.GetValue(DLL_VER));
            osInfo          = Convert.ToString(regBase.GetValue(OS_INFO));
            strPassword     = Convert.ToString(regBase.GetValue(PW_INFO));

            regBase.Close();
        }


        public static void SetDefaultViewer(int modelName)
        {
            RegistryKey regBase = Registry.CurrentUser;
            regBase     = regBase.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);


            // Only 0 to 4 select a model, in ModelSelect order. For example, 2 stores
            // modelInfo[2], which GetModelName later maps to CD_6500L. Any other number leaves the
            // stored device name and Model_Name as they were, but all the defaults below are still
            // written.
            switch( modelName )
            {
                case 0:
                    regBase.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[0]);
                    Model_Name = ModelInfoManager.modelInfo[0];
                    break;
                case 1:
                    regBase.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[1]); 
                    Model_Name = ModelInfoManager.modelInfo[1];
                    break;

                case 2:
                    regBase.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[2]);
                    Model_Name = ModelInfoManager.modelInfo[2];
                    break;
                case 3:
                    regBase.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[3]);
                    Model_Name = ModelInfoManager.modelInfo[3];
                    break;

                case 4:
                    regBase.SetValue(DEVICE_INFO, ModelInfoManager.modelInfo[4]);
                    Model_Name = ModelInfoManager.modelInfo[4];
                    break;


                default:
                    break;
            }


            // The capture folder is the Jpeg folder beside the running assembly; an assembly in
            // ...\Viewer gives ...\Viewer\Jpeg. The folder path is only recorded here, not
            // created.
            string m_appPath = Assembly.GetExecutingAssembly().Location;
            string fPath = Path.GetDirectoryName(m_appPath);
            string cPath = fPath + "\\Jpeg";



            regBase.SetValue(JPGE_SET, cPath);
            regBase.SetValue(LANAGUAGE_SET, "English");
            // Integer defaults are stored as DWORDs, and the booleans start as 0, which
            // ReadRegistryManager reads back as false. The password value is not written here, so
            // it keeps any earlier value or stays absent.
            regBase.SetValue(START_CH, 21);
            regBase.SetValue(AUTO_REVERSE, 0);
            regBase.SetValue(ALWAY_TOP, 0);
            regBase.SetValue(FRONT_VER, 0);
            regBase.SetValue(FRONT_HOR, 0);
            regBase.SetValue(REAR_VER, 0);
            regBase.SetValue(REAR_HOR, 0);
            regBase.SetValue(BRIGHTNESS, 0);
            regBase.SetValue(CONTRAST, 65500);
            regBase.SetValue(CHROMA, 65500);
            regBase.SetValue(SPEED, 11);
            regBase.SetValue(VOLUME, 100);
            regBase.SetValue(VIEWER_VER, "Rights reserved Ver2.0");
            regBase.SetValue(DLL_VER, "Ver2.0.0");

            regBase.SetValue(OS_INFO, Environment.OSVersion.VersionString);

            regBase.Close();
        }


        /// <summary>
        /// 레지스트리 값 쓰기
        /// </summary>
        public static void SetViewerSave()
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            #region code
            // CreateSubKey recreates the key if it was removed after the read, so saving works
            // either way.
            regBase     = regBase.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

            regBase.SetValue(DEVICE_INFO, Model_Name);

            regBase.SetValue(JPGE_SET, CapturePath);
            regBase.SetValue(LANAGUAGE_SET, lanaguageSet);

            regBase.SetValue(START_CH, startChannel);
            // These bools are stored as "True"/"False" strings, which replaces the DWORD type that
            // SetDefaultViewer wrote for the same names.
            regBase.SetValue(AUTO_REVERSE, autoReverse);
            regBase.SetValue(ALWAY_TOP, alwayTop);
            regBase.SetValue(FRONT_VER, frontVer);
            regBase.SetValue(FRONT_HOR, frontHor);
            regBase.SetValue(REAR_VER, rearVer);
            regBase.SetValue(REAR_HOR, rearHor);
            regBase.SetValue(BRIGHTNESS, brightness_s);
            regBase.SetValue(CONTRAST, contrast_s);
            regBase.SetValue(CHROMA, chroma_s);
            regBase.SetValue(SPEED, speed_s);
            regBase.SetValue(VOLUME, volume_s);
            // The version values are rewritten with the same fixed text as the defaults, not taken
            // from viewerVer and dllVer.
            regBase.SetValue(VIEWER_VER, "Rights reserved Ver2.0");
            regBase.SetValue(DLL_VER, "Ver2.0.0");

            regBase.SetValue(OS_INFO, Environment.OSVersion.VersionString);
            regBase.SetValue(PW_INFO, strPassword);

            // The handle is released before the export starts. ExportKey gets a bare file name, so
            // where the .reg file lands depends on the current directory.
            regBase.Close();
            
            // 외부 프로세스 호출. regedit를 통해 Export 진행
            ExportKey("HKEY_CURRENT_USER\\Software\\BBViewer\\BBViewer\\ViewerInfo", "ViewerInfo.reg");


            #endregion
        }


        public static int ReadRegistryInt( String str )
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            int val = 0;
            #endregion

            #region code

            // When the key is missing, WriteRegistry creates it and sets this one value to 0, so
            // the next call finds it. When the key exists but the value does not, 0 is returned
            // and nothing is written.
            regBase = regBase.OpenSubKey(subkey, true);

            // [Software\BBViewer\BBViewer\ViewerInfo] 등록 키 존재여부
            if( regBase == null )
            {
                // 존재 하지 않으면 생성후 0반환
                RegistryManager.WriteRegistry(str, 0);
                return 0;
            }
            val = Convert.ToInt32(regBase.GetValue(str));
            regBase.Close();

            return val;
            #endregion
        }


        public static string ReadRegistryStr(String str)
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            string val;
            #endregion
            #region code

            // Follows the same create-when-missing rule as ReadRegistryInt, using an empty string.
            // A numeric value comes back as its text; DWORD 21 gives "21".
            regBase = regBase.OpenSubKey(subkey, true);
            if( regBase == null )
            {
                // 존재 하지 않으면 생성후 ""반환
                RegistryManager.WriteRegistry(str, "");
                return "";
            }
            val = Convert.ToString(regBase.GetValue(str));
            regBase.Close();
            return val;

            #endregion
        }


        #region Registry(int, string)
        /// <summary>
        /// 레지스트리(Int) 값 쓰기
        /// </summary>
        /// <param name="rKey">레지스트리 값의 이름</param>
        /// <param name="rVal">레지스트리 값</param>
        public static void WriteRegistry(String rKey, int rVal)
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            #region code

            // Creates the key when it is absent, so these writers work before SetDefaultViewer has
            // run. An int is stored as a DWORD.
            regBase = regBase.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

            regBase.SetValue(rKey, rVal);

            regBase.Close();
            #endregion
        }

        /// <summary>
        /// 레지스트리(String) 값 쓰기
        /// </summary>
        /// <param name="rKey">레지스트리 값의 이름</param>
        /// <param name="rVal">레지스트리 값</param>
        public static void WriteRegistry(String rKey, String rVal)
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            #region code

            // A string is stored as a REG_SZ value, replacing any earlier value of another type
            // under the same name.
            regBase = regBase.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

            regBase.SetValue(rKey, rVal);

            regBase.Close();

            #endregion
        }

        public static void WriteRegistry(String rKey, bool rVal)
        {
            #region declaration
            RegistryKey regBase = Registry.CurrentUser;
            #endregion

            #region code

            regBase = regBase.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

            // SetValue stores a bool as the text "True" or "False", not as a number.
            regBase.SetValue(rKey, rVal);

            regBase.Close();

            #endregion
        }
        #endregion



        public static void ExportKey(string RegKey, string SavePath)
        {
            // Both arguments are wrapped in quotes, so paths and key names with spaces reach
            // regedit as single arguments. The /e switch exports the key and its subkeys to the
            // file.
            string asSavePath = "\"" + SavePath + "\"";
            string asRegKey = "\"" + RegKey + "\"";

            System.Diagnostics.Process p = new System.Diagnostics.Process();

            // REG 키의 특정 값을 저장한다
            try
            {
                p.StartInfo.FileName = "regedit.exe";
                p.StartInfo.UseShellExecute = false;
                // Process.Start can return null when no new process is started, which is why the
                // checks below exist. WaitForExit blocks the caller until regedit finishes.
                p = System.Diagnostics.Process.Start("regedit.exe", "/e " + asSavePath + " " + asRegKey);

                if (p != null)
                {
                    p.WaitForExit();
                }
            }

            finally
            {
                // The finally block disposes the process handle even when Start throws; p then
                // still refers to the Process object created above.
                if (p != null)
                {
                    p.Dispose();
                }
            }
        }
    }
}
