using System;
using System.IO;

namespace BBLangRes
{
    /// <summary>
    /// The model list and the language dictionaries that the viewer's windows read. Models come in
    /// the order of RegistryManager.ModelSelect; index 0 of the languages is the dictionary compiled
    /// into this assembly, the others are loose dictionary files in the Languages folder beside the
    /// executable.
    /// </summary>
    public class UserControl1
    {
        private static readonly string[] modelNames = { "V300HD", "X100FHD", "CD-6500L", "B4HD", "WBD20" };
        private static readonly string[] modelTypes = { "V300HD", "X100FHD", "CD_6500L", "B4HD", "WBD20" };

        private const string embeddedLanguage = "English.xaml";
        private const string languageFolder = "Languages";

        public int getModelCount()
        {
            return modelNames.Length;
        }

        /// <summary>
        /// Fills as many names as the array holds.
        /// </summary>
        public void getModelName(ref string[] names)
        {
            Array.Copy(modelNames, names, Math.Min(names.Length, modelNames.Length));
        }

        public void getModelType(ref string[] types)
        {
            Array.Copy(modelTypes, types, Math.Min(types.Length, modelTypes.Length));
        }

        public int getLanguageCount()
        {
            return 1 + LooseLanguages().Length;
        }

        /// <summary>
        /// Index 0 is used after "/BBLangRes;component/", the others after
        /// "pack://siteoforigin:,,,/".
        /// </summary>
        public void getLanguage(ref string[] languages)
        {
            string[] loose = LooseLanguages();

            for (int i = 0; i < languages.Length && i <= loose.Length; i++)
            {
                languages[i] = i == 0 ? embeddedLanguage : loose[i - 1];
            }
        }

        private static string[] LooseLanguages()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, languageFolder);
            if (!Directory.Exists(folder))
            {
                return new string[0];
            }

            string[] files = Directory.GetFiles(folder, "*.xaml");
            Array.Sort(files, StringComparer.Ordinal);
            for (int i = 0; i < files.Length; i++)
            {
                files[i] = languageFolder + "/" + Path.GetFileName(files[i]);
            }
            return files;
        }
    }
}
