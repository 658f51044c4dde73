/*
 * Checks that UserControl1 lists the compiled-in English.xaml first and then
 * Languages/Korean.xaml, which must be the only dictionary in the Languages folder beside the test
 * executable for the array to match.
 */
using System;
using System.IO;
using Xunit;

namespace BlackBoxViewer.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LooseDictionaryIsFoundBesideTheExecutable()
        {
            BBLangRes.UserControl1 langRes = new BBLangRes.UserControl1();
            string[] strLang = new string[langRes.getLanguageCount()];

            langRes.getLanguage(ref strLang);

            Assert.Equal(new[] { "English.xaml", "Languages/Korean.xaml" }, strLang);
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strLang[1])));
        }
    }
}
