/*
 * Turns each configured resx resource into per-language JavaScript files under the site's jsResX
 * folder, the files that LangContext.ScriptTag later links. For every language in the
 * system/language node and every name in Configuration.VALRELIOAllResName, it reads a per-resource
 * setting from the resx itself. It then writes either one var statement per key or one object
 * literal. The settings are kept in a static dictionary for the life of the process and are not
 * read again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Xml;
using System.Web;
using System.Resources;
using System.Globalization;
using System.Collections;

namespace VALRELIO.Services.Lang
{
    /// <summary>
    /// 将各个程序集资源Resx转化成Js格式文件供客户端使用
    /// </summary>
    public class ResxResourceConvertor
    {
        /// <summary>
        /// Keyed by resource name. Entries are added once and never removed.
        /// </summary>
        private static Dictionary<string, ResToJSConfigObject> _tempResToJsCache = new Dictionary<string, ResToJSConfigObject>();

        public static void ConvertResxContentToJsFile()
        {
            ConvertResxContentToJsFile(VALRELIO.Services.Lang.Configuration.WebSiteAppDomainBaseDirectory);
        }

        private static ResToJSConfigObject GetTempResToJsObject(string assemblyResourceName)
        {
            if (!_tempResToJsCache.ContainsKey(assemblyResourceName))
            {
                ResToJSConfigObject obj = new ResToJSConfigObject();

                // Reads the setting from the system resx of language 2052 first, then from that of
                // language 9 when it is absent or empty. autoChangeLang is false, so the session's
                // language cannot switch the file being read.
                ResxResourceManager resxMan = new ResxResourceManager(assemblyResourceName, 2052, false);

                string configStr = resxMan.GetString("__VALRELIO_RESOURCE_JS_CONVERT_CONFIG") ?? string.Empty;
                if (configStr == string.Empty)
                {
                    ResxResourceManager resxMan2 = new ResxResourceManager(assemblyResourceName, 9, false);
                    configStr = resxMan2.GetString("__VALRELIO_RESOURCE_JS_CONVERT_CONFIG") ?? "";
                }

                // The setting has the form type:prefix. For example, "json:App.Res" gives JsType
                // json and StartWith App.Res. Any other shape, including one with more than one
                // colon, leaves JsType empty and uses the prefix "var res_".
                if (configStr.Contains(':'))
                {
                    string[] strArr = configStr.Split(':');
                    if (strArr.Length == 2)
                    {
                        obj.StartWith = strArr[1];
                        obj.JsType = strArr[0];
                    }
                    else
                    {
                        obj.StartWith = "var res_";
                    }
                }
                else
                {
                    obj.StartWith = "var res_";
                }
                _tempResToJsCache.Add(assemblyResourceName, obj);
            }
            return _tempResToJsCache[assemblyResourceName];
        }

        private static string GetResourceId(string assemblyResourceName)
        {
            return "::" + assemblyResourceName + "|__VALRELIO_RESOURCE_JS_CONVERT_CONFIG";
        }

        /// <summary>
        /// Writes one .js file per configured language and per resource name. The config language
        /// list is parsed again here, with the same rules as LangContext. The resNames node list is
        /// never used. Configuration.VALRELIOAllResName decides what gets converted.
        /// </summary>
        private static void ConvertResxContentToJsFile(string theRootPath)
        {
            string webJsStorePath = LangContext.ResxJavascriptStoreDir;

            XmlNode rootEle = Configuration.ConfigDocument.DocumentElement;
            XmlNamespaceManager nsMan = new XmlNamespaceManager(Configuration.ConfigDocument.NameTable);
            nsMan.AddNamespace("ns", rootEle.NamespaceURI);

            XmlNodeList resNames = rootEle.SelectNodes("descendant::ns:resXConvertConfig/ns:convertResources/ns:resource", nsMan);
            XmlNode e = rootEle.SelectSingleNode("descendant::ns:system/ns:language", nsMan);

            if (e == null)
            {
                throw new Exception("/system/language node not found in " + Configuration.ConfigFileName);
            }

            string[] langArr = e.InnerText.Split(new char[] { ',' }).Select(l => l.Trim()).ToArray();
            foreach (string lang in langArr)
            {
                // Each culture name is resolved again here, so an unknown name throws partway
                // through and no files are written for that language or any later one.
                CultureInfo langInfo = new System.Globalization.CultureInfo(lang);
                if (langInfo == null)
                {
                    throw new Exception("invalidate language name : " + lang + ", in " + Configuration.ConfigFileName);
                }
                int langCodeID = langInfo.LCID;
                // Example: languages zh-CN and en-US with two resource names yield four files.
                foreach (string resName in Configuration.VALRELIOAllResName)
                {
                    ResToJSConfigObject resToJsConfigObj = GetTempResToJsObject(resName);
                    string varStartwith = resToJsConfigObj.StartWith;
                    string jsType = resToJsConfigObj.JsType; //json type have a var start with path

                    // JsType is never null because the config object starts it as empty. Only
                    // json, matched without regard to case, picks the object-literal format, and
                    // in that format StartWith serves as the variable name.
                    if (jsType.Equals("json", StringComparison.CurrentCultureIgnoreCase))
                    {
                        SaveResourceToJsJsonFile(langCodeID, resName, Path.Combine(theRootPath, webJsStorePath), varStartwith);
                    }
                    else
                    {
                        SaveResourceToJsFile(langCodeID, resName, Path.Combine(theRootPath, webJsStorePath), varStartwith);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one "prefix+key = \"value\";" line per resx key, the value escaped as a JavaScript
        /// string. An empty prefix becomes "var " plus the resource name with dots changed to
        /// underscores, e.g. "var App_Res_".
        /// </summary>
        private static string GetResxJsText(int langid, string assemblyResourceName, string varStart)
        {
            // autoChangeLang false pins the manager to langid, so the GetString calls below read
            // this language's sets and not the current user's.
            ResxResourceManager resource = new ResxResourceManager(assemblyResourceName, langid, false);

            // Only the system resx decides whether anything is written. With no system file the
            // output is empty, even if a user file exists.
            if (resource.SystemResXResourceSet == null)
            {
                return "";
            }

            // Keys come from the system set, but GetString checks the user set first, so a user
            // file can override values yet cannot add keys.
            IDictionaryEnumerator enumGerenal = resource.SystemResXResourceSet.GetEnumerator();
            enumGerenal.Reset();
            StringBuilder sJContext = new StringBuilder();
            string varBegin = varStart;
            if (varBegin == null || varBegin == "")
            {
                varBegin = "var " + assemblyResourceName.Replace(".", "_") + "_";
            }

            while (enumGerenal.MoveNext())
            {
                string value = resource.GetString(enumGerenal.Key.ToString());
                if (value == null)
                {
                    value = "";
                }
                // Example: prefix var res_, key Title and value Say "hi" give the line var
                // res_Title = "Say \"hi\"";
                sJContext.Append(varBegin + enumGerenal.Key.ToString() + " = \"" + HttpUtility.JavaScriptStringEncode(value) + "\";\r\n");
            }
            return sJContext.ToString();
        }

        /// <summary>
        /// Builds one object literal assigned to jsonVarName. The flag puts a comma before every
        /// entry except the first. Keys are written as they are, values escaped as JavaScript strings.
        /// </summary>
        private static string GetResxJsJsonText(int langid, string assemblyResourceName, string jsonVarName)
        {
            ResxResourceManager resource = new ResxResourceManager(assemblyResourceName, langid, false);

            if (resource.SystemResXResourceSet == null)
            {
                return "";
            }

            IDictionaryEnumerator enumGerenal = resource.SystemResXResourceSet.GetEnumerator();
            enumGerenal.Reset();
            StringBuilder sJContext = new StringBuilder();

            sJContext.Append(jsonVarName + " = {\r\n");

            bool entryWritten = false;
            while (enumGerenal.MoveNext())
            {
                if (entryWritten)
                {
                    sJContext.Append(",\r\n");
                }
                string value = resource.GetString(enumGerenal.Key.ToString());
                if (value == null)
                {
                    value = "";
                }
                sJContext.Append(enumGerenal.Key.ToString() + " : \"" + HttpUtility.JavaScriptStringEncode(value) + "\"");
                
                if (entryWritten == false)
                {
                    entryWritten = true;
                }
            }

            // With no keys the output is still a complete, empty object literal assigned to the
            // name.
            sJContext.Append("\r\n};");

            return sJContext.ToString();
        }

        /// <summary>
        /// Creates the folder if it is missing, and File.CreateText below overwrites any earlier
        /// file. The file name is made of the resource name, the culture name and .js, the same
        /// pattern ScriptTag requests.
        /// </summary>
        private static void SaveResourceToJsFile(int langID, string assemblyResourceName, string savePath, string varStart)
        {
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            string outText = GetResxJsText(langID, assemblyResourceName, varStart);

            StreamWriter sw = File.CreateText(savePath + "\\" + assemblyResourceName + "." + CultureInfo.GetCultureInfo(langID).Name + ".js");
            sw.Write(outText);
            sw.Close();
        }

        private static void SaveResourceToJsJsonFile(int langID, string assemblyResourceName, string savePath, string jsonVarName)
        {
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            string outText = GetResxJsJsonText(langID, assemblyResourceName, jsonVarName);

            StreamWriter sw = File.CreateText(savePath + "\\" + assemblyResourceName + "." + CultureInfo.GetCultureInfo(langID).Name + ".js");
            // A dotted variable name such as App.Res is first declared through Ext.ns, so the
            // object it is assigned into exists. An undotted name is assigned directly.
            if (jsonVarName.Contains('.'))
            {
                sw.Write(string.Format("Ext.ns(\"{0}\");\r\n", jsonVarName));
            }
            sw.Write(outText);
            sw.Close();
        }
    }

    /// <summary>
    /// Per-resource conversion setting parsed by GetTempResToJsObject. JsType starts empty so the
    /// format test never sees null.
    /// </summary>
    class ResToJSConfigObject
    {
        public ResToJSConfigObject()
        {
            this.JsType = string.Empty;
        }
        public string JsType { get; set; }
        public string StartWith { get; set; }
    }
}
