/*
 * Gives each registry test an empty Software\BBViewer tree and no emulation value for
 * BlackBoxViewer.exe, plus a way to read a raw stored value.
 */
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlackBoxViewer.Tests
{
    /// <summary>
    /// Clears the viewer's registry key and its browser-emulation value before each test.
    /// </summary>
    public abstract class RegistryTestBase
    {
        protected const string ViewerKey = "Software\\BBViewer\\BBViewer\\ViewerInfo";
        protected const string EmulationKey = "Software\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";

        protected RegistryTestBase()
        {
            Registry.CurrentUser.DeleteSubKeyTree("Software\\BBViewer", false);
            using (RegistryKey emulation = Registry.CurrentUser.OpenSubKey(EmulationKey, true))
            {
                // The emulation key may be absent, hence ?., and false makes a missing value no
                // error.
                emulation?.DeleteValue("BlackBoxViewer.exe", false);
            }
        }

        protected static object StoredValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ViewerKey))
            {
                // Null when the key does not exist.
                return key?.GetValue(name);
            }
        }
    }
}
