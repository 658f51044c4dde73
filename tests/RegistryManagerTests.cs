/*
 * Exercises the viewer's RegistryManager against a key that RegistryTestBase deletes before each
 * test: the defaults for a model, a save read back and exported, the stored-model check, the
 * password, reads of missing values and the browser-emulation entry. RegistryManager holds its
 * settings in static fields, which is one reason these tests run one at a time.
 */
using System.IO;
using Lorvotro.BlackBox;
using Microsoft.Win32;
using Xunit;

namespace BlackBoxViewer.Tests
{
    public class RegistryManagerTests : RegistryTestBase
    {
        public RegistryManagerTests()
        {
            ModelInfoManager.modelInfoInit();
        }

        [Fact]
        public void DefaultsAreReadBack()
        {
            RegistryManager.SetDefaultViewer(0);
            RegistryManager.ReadRegistryManager();

            Assert.Equal("V300HD", RegistryManager.Model_Name);
            Assert.Equal("English", RegistryManager.lanaguageSet);
            Assert.EndsWith("\\Jpeg", RegistryManager.CapturePath);
            // 21 is this version's default start channel; the older version's tests expect 1.
            Assert.Equal(21, RegistryManager.startChannel);
            Assert.False(RegistryManager.alwayTop);
            Assert.False(RegistryManager.rearHor);
            Assert.Equal(65500, RegistryManager.contrast_s);
            Assert.Equal(100, RegistryManager.volume_s);
            Assert.Equal("", RegistryManager.strPassword);
        }

        [Fact]
        public void SaveIsReadBackAndExported()
        {
            RegistryManager.SetDefaultViewer(1);
            RegistryManager.ReadRegistryManager();
            // ViewerInfo.reg is written in the current directory by the save; deleting it first
            // makes the Contains checks below read only the new file.
            File.Delete("ViewerInfo.reg");

            RegistryManager.lanaguageSet = "Korean";
            RegistryManager.alwayTop = true;
            RegistryManager.frontVer = true;
            RegistryManager.volume_s = 40;
            RegistryManager.SetViewerSave();

            // Overwriting the fields before ReadRegistryManager proves the values asserted next
            // come from the registry.
            RegistryManager.alwayTop = false;
            RegistryManager.frontVer = false;
            RegistryManager.volume_s = 0;
            RegistryManager.ReadRegistryManager();
            Assert.Equal("X100FHD", RegistryManager.Model_Name);
            Assert.Equal("Korean", RegistryManager.lanaguageSet);
            Assert.True(RegistryManager.alwayTop);
            Assert.True(RegistryManager.frontVer);
            Assert.Equal(40, RegistryManager.volume_s);

            string export = File.ReadAllText("ViewerInfo.reg");
            Assert.Contains("[HKEY_CURRENT_USER\\Software\\BBViewer\\BBViewer\\ViewerInfo]", export);
            Assert.Contains("\"lang\"=\"Korean\"", export);
            // 40 is 0x28, and DWORD values are exported as eight hex digits, hence dword:00000028.
            Assert.Contains("\"volume\"=dword:00000028", export);
        }

        [Fact]
        public void StoredModelIsCheckedAndNamed()
        {
            // The base constructor removed the key, so no model is stored and the check fails.
            Assert.False(RegistryManager.ViewInfoRegiCheck());

            RegistryManager.ModelSelect[] models =
            {
                RegistryManager.ModelSelect.V300HD, RegistryManager.ModelSelect.X100FHD, RegistryManager.ModelSelect.CD_6500L,
                RegistryManager.ModelSelect.B4HD, RegistryManager.ModelSelect.WBD20,
            };
            for (int i = 0; i < models.Length; i++)
            {
                // The index given to SetDefaultViewer follows the order of ModelSelect, as the
                // expected array shows.
                RegistryManager.SetDefaultViewer(i);
                Assert.True(RegistryManager.ViewInfoRegiCheck());
                Assert.Equal(models[i], RegistryManager.GetModelName());
            }

            // An unknown model name fails the check, and GetModelName falls back to CD_6500L.
            RegistryManager.WriteRegistry(RegistryManager.DEVICE_INFO, "X9");
            Assert.False(RegistryManager.ViewInfoRegiCheck());
            Assert.Equal(RegistryManager.ModelSelect.CD_6500L, RegistryManager.GetModelName());
        }

        [Fact]
        public void PasswordIsStored()
        {
            RegistryManager.SetDefaultViewer(0);
            Assert.Equal("", RegistryManager.GetPasswodValue());

            RegistryManager.SetPasswodValue("7391");

            Assert.Equal("7391", RegistryManager.GetPasswodValue());
        }

        [Fact]
        public void ReadsCreateTheMissingKey()
        {
            // With the key missing, reading SPEED returns 0 and leaves a stored 0 behind, which
            // StoredValue shows; a missing string reads as empty.
            Assert.Equal(0, RegistryManager.ReadRegistryInt(RegistryManager.SPEED));
            Assert.Equal(0, StoredValue(RegistryManager.SPEED));
            Assert.Equal("", RegistryManager.ReadRegistryStr(RegistryManager.JPGE_SET));

            RegistryManager.WriteRegistry(RegistryManager.SPEED, 7);
            RegistryManager.WriteRegistry(RegistryManager.JPGE_SET, "D:\\Shots");
            RegistryManager.WriteRegistry(RegistryManager.ALWAY_TOP, true);

            Assert.Equal(7, RegistryManager.ReadRegistryInt(RegistryManager.SPEED));
            Assert.Equal("D:\\Shots", RegistryManager.ReadRegistryStr(RegistryManager.JPGE_SET));
            // A bool stored with WriteRegistry reads back as the text "True".
            Assert.Equal("True", RegistryManager.ReadRegistryStr(RegistryManager.ALWAY_TOP));
        }

        [Fact]
        public void BrowserEmulationIsRegistered()
        {
            // The base constructor removed the emulation value for BlackBoxViewer.exe, so the
            // check starts false; ApplicationReg stores 11001 for it.
            Assert.False(RegistryManager.ApplicationCheck());

            RegistryManager.ApplicationReg();

            Assert.True(RegistryManager.ApplicationCheck());
            using (RegistryKey emulation = Registry.CurrentUser.OpenSubKey(EmulationKey))
            {
                Assert.Equal(11001, emulation.GetValue("BlackBoxViewer.exe"));
            }
        }
    }
}
