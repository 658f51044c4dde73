/*
 * Checks ModelInfoManager's five-model table: getModelName maps a type such as CD_6500L to its
 * name CD-6500L, getModelType maps a name back, and a key of the wrong form or an unknown one
 * gives an empty string.
 */
using Lorvotro.BlackBox;
using Xunit;

namespace BlackBoxViewer.Tests
{
    public class ModelInfoManagerTests
    {
        [Fact]
        public void NamesAndTypesAreLookedUp()
        {
            ModelInfoManager.modelInfoInit();

            Assert.Equal(new[] { "V300HD", "X100FHD", "CD-6500L", "B4HD", "WBD20" }, ModelInfoManager.modelInfo);
            Assert.Equal("B4HD", ModelInfoManager.getModelNameIdx(3));
            Assert.Equal("CD-6500L", ModelInfoManager.getModelName("CD_6500L"));
            Assert.Equal("CD_6500L", ModelInfoManager.getModelType("CD-6500L"));
            Assert.Equal("", ModelInfoManager.getModelName("CD-6500L"));
            Assert.Equal("", ModelInfoManager.getModelType("X9"));
        }
    }
}
