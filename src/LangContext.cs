/*
 * Holds the system's configured language list and each user's preferred language ID, and builds
 * the script tag that loads the matching generated resource script. The static list is read once
 * from the system/language config node when the class is first used. A user's preference lives on
 * the session context when one exists, and otherwise in MemoryCache under a key built from the
 * client address; the setter and the getter choose between these two stores by the same null test.
 * ScriptTag turns the current preference into a culture name to pick the generated .js file.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Runtime.Caching;

using VALRELIO.Services.Lang;

using VALRELIO.Runtime.Common.Context;

namespace VALRELIO.Services.Lang
{
    public class LangContext
    {
        /// <summary>
        /// Filled by a static initializer, so a missing language node or an unknown culture name
        /// throws when the type is first touched, and the caller sees that as a type initialization
        /// exception.
        /// </summary>
        private static List<ILanguage> _systemLanguageList = _getSystemLanguageListFromConfig();

        public static int SystemWorkLanguageID
        {
            get
            {
                if (_systemLanguageList != null && _systemLanguageList.Count > 0)
                {
                    // Picks the first entry flagged default. Lists built from config flag their
                    // first entry, but a list given to SetSystemLanguageList may flag none, and
                    // then the fixed ID 2052 below is returned.
                    ILanguage defaultLang = _systemLanguageList.FirstOrDefault<ILanguage>(a => a.IsDefaultWorkLang);

                    if (defaultLang != null)
                    {
                        return defaultLang.LangID;
                    }
                }
                return 2052;
            }
        }

        public static void SetCurrentUserPreferenceLanguageID(int langID)
        {
            int theLanguageID = langID;

            // An ID not in the system list is replaced by the work language. For example, with IDs
            // 10 and 20 configured, a request for 30 stores the default entry's ID instead.
            if (!SystemLanguageList.Exists((lang) => lang.LangID == theLanguageID))
            {
                theLanguageID = SystemWorkLanguageID;
            }

            // Signed-in users keep the choice on their session. Without a session the choice goes
            // to the address-keyed cache, which is the same split CurrentUserPreferenceLanguageID
            // reads from.
            SessionContext session = DataContextManager.SessionContext;
            if (session != null)
            {
                session.LangID = theLanguageID;
            }
            else
            {
                SetGuestUserPreferenceLanguageID(theLanguageID);
            }
        }

        public static int CurrentUserPreferenceLanguageID
        {
            get
            {
                SessionContext session = DataContextManager.SessionContext;
                if (session != null)
                {
                    return session.LangID;
                }
                else
                {
                    return GetGuestUserPreferenceLanguageID();
                }
            }
        }

        public static string CurrentUserPreferenceLanguageName
        {
            get 
            {
                // Turns the stored ID into its culture name, which is the file-name suffix that
                // ScriptTag requests and the converter writes.
                CultureInfo langInfo = System.Globalization.CultureInfo.GetCultureInfo(CurrentUserPreferenceLanguageID);

                string ret = "";
                if (langInfo != null)
                {
                    ret = langInfo.Name;
                }
                else
                {
                    ret = "zh-CN";
                }

                return ret;
            }
        }

        public static string ResxJavascriptStoreDir
        {
            get 
            {
                // Relative folder that the converter writes into under the site root and that
                // ScriptTag points the browser at, so both sides must use this one value.
                return "Common/I18N/jsResX/";
            }
        }

        public static string ScriptTag(string assemblyResourceName)
        {
            // Example: resource name App.Res with preference name en-US gives App.Res.en-US, and
            // .js is appended below.
            string jsFileName = CurrentUserPreferenceLanguageName;
            jsFileName = assemblyResourceName + "." + jsFileName;
            
            HttpContext httpContext = HttpContext.Current;
            string appPath = null;
            if (httpContext != null)
            {
                // Inside a request the src is rooted at the application path. Outside one it is
                // only the file name, relative to the page.
                appPath = Path.Combine(httpContext.Request.ApplicationPath, ResxJavascriptStoreDir);
            }
            else
            {
                appPath = string.Empty;
            }
            
            string srcPath = appPath + jsFileName + ".js";

            return string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", srcPath);
        }

        /// <summary>
        /// Parses a comma-separated list from the system/language node, such as "zh-CN,en-US". The
        /// first entry becomes the default work language. Entries are trimmed, so "zh-CN, en-US"
        /// works too. An unknown name makes the CultureInfo constructor throw.
        /// </summary>
        private static List<ILanguage> _getSystemLanguageListFromConfig()
        {
            List<ILanguage> list = new List<ILanguage>();

            // With no config document loaded the list comes back empty rather than throwing, and
            // SystemWorkLanguageID then returns its fixed ID.
            if (Configuration.ConfigDocument != null)
            {
                XmlNode rootEle = Configuration.ConfigDocument.DocumentElement;
                XmlNamespaceManager nsMan = new XmlNamespaceManager(Configuration.ConfigDocument.NameTable);
                // Binds the prefix ns to the root element's namespace so the XPath matches even
                // when the config file uses a default namespace.
                nsMan.AddNamespace("ns", rootEle.NamespaceURI);

                //config/VALRELIO/system/language
                XmlNode e = rootEle.SelectSingleNode("descendant::ns:system/ns:language", nsMan);

                if (e == null)
                {
                    throw new Exception("/system/language node not found in " + Configuration.ConfigFileName);
                }

                string[] langArr = e.InnerText.Split(new char[] { ',' }).Select(l => l.Trim()).ToArray();
                foreach (string lang in langArr)
                {
                    CultureInfo langInfo = new System.Globalization.CultureInfo(lang);
                    if (langInfo == null)
                    {
                        throw new Exception("invalidate language name : " + lang + ", in " + Configuration.ConfigFileName);
                    }

                    // SimpleName keeps the trimmed config text, while the two display names and
                    // LangID come from the parsed culture.
                    list.Add(new LanguageObject() { 
                        EnglishName = langInfo.EnglishName
                        , NativeName = langInfo.NativeName
                        , LangID = langInfo.LCID
                        , SimpleName = lang
                        , IsDefaultWorkLang = (list.Count == 0)
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the shared list itself, not a copy, so changes made through it affect every
        /// later lookup such as the Exists check in SetCurrentUserPreferenceLanguageID.
        /// </summary>
        public static List<ILanguage> SystemLanguageList
        {
            get
            {
                return _systemLanguageList;
            }
        }

        /// <summary>
        /// Replaces the list with a copy of langList, which may be the current list itself. Then it
        /// clears the old list, so anyone still holding the old list sees it empty.
        /// </summary>
        public static void SetSystemLanguageList(List<ILanguage> langList)
        {
            List<ILanguage> oldList = _systemLanguageList;
            // A null langList makes the List constructor throw before the field changes, which
            // leaves the old list in place and uncleared.
            _systemLanguageList = new List<ILanguage>(langList);
            oldList.Clear();
        }

        /// <summary>
        /// The hash of the client IP, so guests behind one address share a preference. With no
        /// request, every guest shares the key "-1".
        /// </summary>
        private static string _currentGuestAddressKey
        {
            get
            {
                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    return HttpContext.Current.Request.UserHostAddress.GetHashCode().ToString();
                }
                return "-1";
            }
        }

        /// <summary>
        /// Prefix of the guest cache key; the address hash is appended to it, or "-1" when there is
        /// no request.
        /// </summary>
        private static string CACHE_VALRELIO_GUEST_USER_PREFEERENCE_LANGUAGE_ID = "Cache.VALRELIO.GuestUserPreferenceLanguageID.";
        private static void SetGuestUserPreferenceLanguageID(int langID)
        {
            string key = CACHE_VALRELIO_GUEST_USER_PREFEERENCE_LANGUAGE_ID + _currentGuestAddressKey;
            // The old entry is removed first because MemoryCache.Add leaves an existing key
            // untouched, so a changed preference would otherwise be ignored.
            if (MemoryCache.Default.Contains(key))
            {
                MemoryCache.Default.Remove(key);
            }
            // Each call restarts a seven-day absolute expiry. After it lapses the guest gets the
            // work language again.
            CacheItemPolicy policy = new CacheItemPolicy()
            {
                AbsoluteExpiration = new DateTimeOffset(DateTime.Now.AddDays(7))
            };
            MemoryCache.Default.Add(new CacheItem(key, langID), policy);
        }

        private static int GetGuestUserPreferenceLanguageID()
        {
            string key = CACHE_VALRELIO_GUEST_USER_PREFEERENCE_LANGUAGE_ID + _currentGuestAddressKey;
            // The entry can expire between Contains and GetCacheItem, and the null check covers
            // that before the value is unboxed to int.
            if (MemoryCache.Default.Contains(key))
            {
                CacheItem retEntry = MemoryCache.Default.GetCacheItem(key);

                if (retEntry != null)
                {                   
                    return (int)(retEntry.Value);
                }
            }
            return SystemWorkLanguageID;
        }
    }
}
