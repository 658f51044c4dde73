/*
 * Runs the older LorvotroBlackBox classes, reached through the Older extern alias because they
 * share namespace and names with the viewer's own, against the registry that RegistryTestBase
 * clears. The tests pin where the older version differs: three models instead of five, a default
 * start channel of 1, and a name from the newer model list failing the stored-model check.
 */
extern alias Older;

using System.IO;
using Xunit;
using OldModelInfoManager = Older::Lorvotro.BlackBox.ModelInfoManager;
using OldRegistryManager = Older::Lorvotro.BlackBox.RegistryManager;

namespace BlackBoxViewer.Tests
{
    /// <summary>
    /// The classes of the older version (LorvotroBlackBox), which share their names with the viewer's.
    /// </summary>
    public class OlderVersionTests : RegistryTestBase
    {
        public OlderVersionTests()
        {
            OldModelInfoManager.modelInfoInit();
        }

        [Fact]
        public void ModelInfoHoldsThreeNames()
        {
            Assert.Equal(new[] { "V300HD", "X100FHD", "CD-6500L" }, OldModelInfoManager.modelInfo);
            Assert.Equal("X100FHD", OldModelInfoManager.getModelNameIdx(1));
        }

        [Fact]
        public void DefaultsAreReadBackWithStartChannelOne()
        {
            // SetDefaultViewer(2) writes the defaults for the third model, which
            // ReadRegistryManager then loads into the static fields.
            OldRegistryManager.SetDefaultViewer(2);
            OldRegistryManager.ReadRegistryManager();

            Assert.Equal("CD-6500L", OldRegistryManager.Model_Name);
            Assert.Equal(1, OldRegistryManager.startChannel);
            Assert.Equal("English", OldRegistryManager.lanaguageSet);
            Assert.False(OldRegistryManager.autoReverse);
            Assert.Equal(11, OldRegistryManager.speed_s);
        }

        [Fact]
        public void StoredModelIsCheckedAgainstThreeNames()
        {
            // Nothing is stored yet, so the check fails before any defaults are written.
            Assert.False(OldRegistryManager.ViewInfoRegiCheck());
            for (int i = 0; i < 3; i++)
            {
                OldRegistryManager.SetDefaultViewer(i);
                Assert.True(OldRegistryManager.ViewInfoRegiCheck());
                Assert.Equal((OldRegistryManager.ModelSelect)i, OldRegistryManager.GetModelName());
            }

            // B4HD is one of the viewer's five models but not one of these three, so the check
            // fails and GetModelName falls back to CD_6500L.
            OldRegistryManager.WriteRegistry(OldRegistryManager.DEVICE_INFO, "B4HD");
            Assert.False(OldRegistryManager.ViewInfoRegiCheck());
            Assert.Equal(OldRegistryManager.ModelSelect.CD_6500L, OldRegistryManager.GetModelName());
        }

        [Fact]
        public void SaveIsReadBackAndExported()
        {
            OldRegistryManager.SetDefaultViewer(0);
            OldRegistryManager.ReadRegistryManager();
            // Removing the old export first makes the Contains check read the file this save
            // writes.
            File.Delete("ViewerInfo.reg");

            OldRegistryManager.startChannel = 2;
            OldRegistryManager.rearVer = true;
            OldRegistryManager.SetViewerSave();

            // Changing the fields before reading back proves the values asserted next come from
            // the registry.
            OldRegistryManager.startChannel = 0;
            OldRegistryManager.rearVer = false;
            OldRegistryManager.ReadRegistryManager();
            Assert.Equal(2, OldRegistryManager.startChannel);
            Assert.True(OldRegistryManager.rearVer);
            Assert.Contains("\"start_ch\"=dword:00000002", File.ReadAllText("ViewerInfo.reg"));
        }
    }
}
