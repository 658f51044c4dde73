/*
 * Holds three model names filled by UserControl1.getModelName; modelInfoInit must run before
 * getModelNameIdx or RegistryManager reads modelInfo.
 */
using Microsoft.Win32;
using BBLangRes;

namespace Lorvotro.BlackBox
{
    public static class ModelInfoManager
    {
        public static string[] modelInfo;

	static ModelInfoManager()
	{
	}

	public static void modelInfoInit()
	{
		UserControl1 userControl = new UserControl1();
		modelInfo = new string[3];

		userControl.getModelName(ref modelInfo);
	}

	public static string getModelNameIdx(int idx)
	{
		return modelInfo[idx];
	}
    }
}
