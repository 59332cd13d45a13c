/*
 * Unit tests for MuiStringTable, which reads strings for a key from XML files whose top-level
 * children are named after cultures. Each test writes a throwaway file, or uses the shipped
 * PatchUI.xml and patch.xml, and then checks what getMuiString returns. Some tests set the UI
 * culture and then call switchLanguage before any lookup. Missing files, non-XML files and
 * unlisted cultures are expected to give empty strings or English.
 */
using System;
using System.Globalization;
using System.IO;
using PatchUI;
using Xunit;

namespace PatchUI.Tests
{
    public class MuiStringTableTests
    {
        /// <summary>
        /// A GUID filename keeps each test's file apart from every other test's file.
        /// </summary>
        private static string writeTempFile(string strContent)
        {
            string strFilename = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(strFilename, strContent);
            return strFilename;
        }

        /// <summary>
        /// The culture is set before the table is built, because the tests expect a new table to
        /// start from the current UI culture.
        /// </summary>
        private static MuiStringTable tableForCulture(string strCulture)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(strCulture);
            return new MuiStringTable();
        }

        /// <summary>
        /// Each culture section maps K to its own marker, so the lookup result shows which section
        /// was chosen.
        /// </summary>
        private const string strLangFile = "<mui><bg-BG><K>bg</K></bg-BG><en-US><K>en</K></en-US><es-ES><K>es</K></es-ES></mui>";

        [Fact]
        public void SwitchLanguageMovesToNextListedLanguageAndWrapsFromLast()
        {
            string strFilename = writeTempFile(strLangFile);

            MuiStringTable muiStrTab = tableForCulture("en-US");
            Assert.True(muiStrTab.switchLanguage());
            // An empty culture argument is expected to mean the table's current language, which is
            // es-ES after switching from en-US.
            Assert.Equal("es", muiStrTab.getMuiString(strFilename, "", "K"));

            // zh-TW has no section here, yet switching is expected to succeed and land on the
            // bg-BG section.
            muiStrTab = tableForCulture("zh-TW");
            Assert.True(muiStrTab.switchLanguage());
            Assert.Equal("bg", muiStrTab.getMuiString(strFilename, "", "K"));
        }

        [Fact]
        public void SwitchLanguageAnswersFalseForUnlistedCulture()
        {
            string strFilename = writeTempFile(strLangFile);

            // For an unlisted culture, switchLanguage is expected to return false and lookups to
            // fall back to the en-US section.
            MuiStringTable muiStrTab = tableForCulture("fr-BE");
            Assert.False(muiStrTab.switchLanguage());
            Assert.Equal("en", muiStrTab.getMuiString(strFilename, "", "K"));
        }

        [Fact]
        public void GetMuiStringAnswersEmptyForMissingOrNonXmlFile()
        {
            MuiStringTable muiStrTab = new MuiStringTable();
            // A missing file and a file that is not XML are both expected to give an empty string
            // rather than throw.
            Assert.Equal("", muiStrTab.getMuiString(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), "en-US", "K"));
            Assert.Equal("", muiStrTab.getMuiString(writeTempFile("not xml"), "en-US", "K"));
        }

        [Fact]
        public void GetMuiStringTurnsEscapesIntoLineBreakAndTab()
        {
            // The doubled backslashes write a literal backslash-n and backslash-t into the file,
            // which the table should turn into a real newline and tab.
            string strFilename = writeTempFile("<mui><en-US><K>a\\nb\\tc</K></en-US></mui>");
            Assert.Equal("a\nb\tc", new MuiStringTable().getMuiString(strFilename, "en-US", "K"));
        }

        [Fact]
        public void ShippedStringTablesHoldEveryKeyWithSpanishAndFallback()
        {
            MuiStringTable muiStrTab = new MuiStringTable();
            string strWndDef = Path.Combine(AppContext.BaseDirectory, "PatchUI.xml");
            string strPatchDef = Path.Combine(AppContext.BaseDirectory, "patch.xml");
            string[] arrWndKeys = { "Title", "WelcomeSubject", "WelcomeMainText", "Next", "Close", "Detail", "ExitConfirmTitle", "ExitConfirm",
                "SubjectFontSize", "MainTextFontSize", "PerformSubject", "PerformMainText", "ResultSubjectSuccess", "ResultSuccess",
                "ResultSubjectFail", "ResultFail", "DetailWndTitle" };
            // A slash-separated key names an element nested under another element.
            string[] arrPatchKeys = { "PatchSubject", "PatchDesc", "PatchDetail", "MsgSuccess/Msg", "MsgSuccess/Msg_1", "MsgFail/Msg", "MsgFail/Msg_1" };

            foreach (string strKey in arrWndKeys)
            {
                Assert.NotEqual("", muiStrTab.getMuiString(strWndDef, "en-US", strKey));
            }
            foreach (string strKey in arrPatchKeys)
            {
                Assert.NotEqual("", muiStrTab.getMuiString(strPatchDef, "en-US", strKey));
            }
            // The {$...} placeholders must stay in the shipped text so they can be filled in
            // later.
            Assert.Contains("{$PatchSubject}", muiStrTab.getMuiString(strWndDef, "en-US", "WelcomeSubject"));
            Assert.Contains("{$PatchDesc}", muiStrTab.getMuiString(strWndDef, "en-US", "WelcomeMainText"));
            Assert.Contains("{$ErrCode}", muiStrTab.getMuiString(strWndDef, "en-US", "ResultFail"));
            Assert.Equal(16, Convert.ToDouble(muiStrTab.getMuiString(strWndDef, "en-US", "MainTextFontSize")));

            Assert.NotEqual(muiStrTab.getMuiString(strWndDef, "en-US", "Next"), muiStrTab.getMuiString(strWndDef, "es-ES", "Next"));
            // de-DE is expected to give the same text as en-US, which is the fallback the test
            // name refers to.
            Assert.Equal(muiStrTab.getMuiString(strWndDef, "en-US", "Next"), muiStrTab.getMuiString(strWndDef, "de-DE", "Next"));
            Assert.Equal(muiStrTab.getMuiString(strPatchDef, "en-US", "PatchSubject"), muiStrTab.getMuiString(strPatchDef, "de-DE", "PatchSubject"));
        }
    }
}
