/*
 * Looks up localized strings in XML files laid out as /mui/<culture>/<key>. It tracks a current
 * culture that starts at the system UI culture and can be cycled through a fixed list. It also
 * works out the directory of the running executable, which callers put in front of file names.
 * Each lookup reloads the file, so changes to it show on the next call.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace PatchUI
{
    public class MuiStringTable
    {
        /// <summary>
        /// Sets the cycle order for switchLanguage; the current culture name must match an entry
        /// exactly, including letter case.
        /// </summary>
        List<string> lstLang = new List<string>();
        public MuiStringTable()
        {
            lstLang.Add("bg-BG");
            lstLang.Add("cs-CZ");
            lstLang.Add("da-DK");
            lstLang.Add("de-DE");
            lstLang.Add("el-GR");
            lstLang.Add("en-GB");
            lstLang.Add("en-US");
            lstLang.Add("es-ES");
            lstLang.Add("es-MX");
            lstLang.Add("fi-FI");
            lstLang.Add("fr-CA");
            lstLang.Add("fr-FR");
            lstLang.Add("hr-HR");
            lstLang.Add("hu-HU");
            lstLang.Add("it-IT");
            lstLang.Add("ja-JP");
            lstLang.Add("ko-KR");
            lstLang.Add("nb-NO");
            lstLang.Add("nl-NL");
            lstLang.Add("pl-PL");
            lstLang.Add("pt-BR");
            lstLang.Add("pt-PT");
            lstLang.Add("ro-RO");
            lstLang.Add("ru-RU");
            lstLang.Add("sl-SI");
            lstLang.Add("sk-SK");
            lstLang.Add("sr-latn-CS");
            lstLang.Add("sr-latn-RS");
            lstLang.Add("sv-SE");
            lstLang.Add("tr-TR");
            lstLang.Add("uk-UA");
            lstLang.Add("zh-CN");
            lstLang.Add("zh-TW");
            // Starts from the UI culture name, e.g. "de-DE"; a culture that is not in the list
            // leaves switching disabled.
            strSysLang = CultureInfo.CurrentUICulture.Name;

            // Keeps the executable's path up to and including the last separator, e.g.
            // C:\p\PatchUI.exe becomes C:\p\. With no separator at all, LastIndexOf gives -1 and
            // the result is empty, so file names resolve against the working directory.
            strCurrentDir = Process.GetCurrentProcess().MainModule.FileName;
            if (strCurrentDir.Contains('\\'))
            {
                strCurrentDir = strCurrentDir.Substring(0, strCurrentDir.LastIndexOf('\\') + 1);
            }
            else
            {
                strCurrentDir = strCurrentDir.Substring(0, strCurrentDir.LastIndexOf('/') + 1);
            }
        }

        string strSysLang;
        public string strCurrentDir;

        /// <summary>
        /// Moves to the next culture in the list, wrapping from zh-TW back to bg-BG, and returns
        /// false without changing anything when the current culture is not listed.
        /// </summary>
        public bool switchLanguage()
        {
            int i = 0;
            i = lstLang.IndexOf(strSysLang);
            if (i < 0)
            {
                return false;
            }

            i = i + 1;
            if (i >= lstLang.Count)
            {
                i = 0;
            }
            strSysLang = lstLang[i];
            return true;
        }

        /// <summary>
        /// Returns the inner text of the single node at /mui/&lt;language&gt;/&lt;key&gt;, using
        /// the current culture when language is empty. A missing or unparsable file, a bad XPath,
        /// or zero or several matches give an empty string, after one retry with en-US for other
        /// cultures.
        /// </summary>
        public string getMuiString(string strFilename, string strLanguage, string strStringKey)
        {
            string r = "";
            if (!File.Exists(strFilename))
            {
                return r;
            }

            XmlDocument objXml = new XmlDocument();
            // With no resolver, the loader fetches no external DTDs or entities that the file
            // refers to.
            objXml.XmlResolver = null;
            try
            {
                objXml.Load(strFilename);
            }
            catch
            {
                return r;
            }

            if (strLanguage.Length < 1)
            {
                strLanguage = strSysLang;
            }
            // A key may contain slashes, e.g. "MsgFail/Msg_3" selects Msg_3 under a MsgFail
            // element.
            string strXPath = "/mui/" + strLanguage + "/" + strStringKey;
            XmlNodeList nodeList;
            try
            {
                nodeList = objXml.SelectNodes(strXPath);
            }
            catch
            {
                return r;
            }
            
            if (nodeList.Count == 1)
            {
                r = nodeList.Item(0).InnerText;
                // Turns the two-character sequences backslash-n and backslash-t written in the XML
                // into a real newline and tab.
                r = r.Replace("\\n", "\n");
                r = r.Replace("\\t", "\t");

                return r;
            }

            // The retry passes en-US explicitly, so it can fall back only once.
            if (strLanguage != "en-US")
            {
                return getMuiString(strFilename, "en-US", strStringKey);
            }

            return r;
        }
    }
}
