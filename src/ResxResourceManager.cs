/*
 * Finds and loads a component's localized resx files, one user file and one system file for a
 * culture, and answers string lookups from them, with the user file taking precedence. Candidate
 * folders are this assembly's folder, the site's bin, a Biz folder beside the site and any
 * resourceRoot dirs from config. A culture-specific file is looked for in all of them before a
 * neutral file. Loaded sets are shared through MemoryCache for seven days, keyed by language,
 * resource name and kind. With autoChangeLang on, a lookup reloads whenever the user's preferred
 * language has changed since the last load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Xml;
using System.Globalization;
using System.Resources;
using System.Runtime.Caching;
using System.Reflection;

namespace VALRELIO.Services.Lang
{
    /// <summary>
    /// 提供定位与加载组件本地化资源Resx文件的功能.
    /// </summary>
    public class ResxResourceManager
    {
        /// <summary>
        /// When true, GetString follows the current user's language. The converter passes false to
        /// keep one fixed language.
        /// </summary>
        private bool _autoChangeLang;

        private string _currentassemblyResourceName = "";

        /// <summary>
        /// Holds -1 only until _init runs; afterwards it is the language the loaded sets belong to.
        /// </summary>
        private int _currentResourceLangID = -1;

        private ResXResourceSet _systemResxSet;
        private ResXResourceSet _userResxSet;

        #region 构造函数

        public ResxResourceManager(string assemblyResourceName, int langID, bool autoChangeLang = true)
        {
            _autoChangeLang = autoChangeLang;
            _init(assemblyResourceName, langID);
        }

		/// <summary>
		/// Starts from the caller's current preference and, with autoChangeLang on, follows it on
		/// each later lookup.
		/// </summary>
		public ResxResourceManager(string assemblyResourceName)
        {
            _autoChangeLang = true;
            _init(assemblyResourceName, LangContext.CurrentUserPreferenceLanguageID);
        }

        private static string _getassemblyResourceName(Assembly assembly) 
        {
            string assemblyModule = assembly.ManifestModule.Name;
            // Example: a module named App.Core.dll gives App.Core. The .dll match ignores case,
            // while the kept part keeps its original case.
            return assemblyModule.Substring(0, assemblyModule.ToLower().LastIndexOf(".dll"));
        }

        public ResxResourceManager(Assembly assembly, int langID, bool autoChangeLang = true)
        {
            _autoChangeLang = autoChangeLang;
            _init(_getassemblyResourceName(assembly), langID);
        }

        public ResxResourceManager(Assembly assembly) 
        {
            _autoChangeLang = true;
            _init(_getassemblyResourceName(assembly), LangContext.CurrentUserPreferenceLanguageID);
        }

        #endregion 构造函数.

        #region 属性

        public ResXResourceSet SystemResXResourceSet 
        {
            get 
            {
                return _systemResxSet;
            }
        }

        public ResXResourceSet UserResXResourceSet 
        {
            get 
            {
                return _userResxSet;
            }
        }

        #endregion 属性

        #region 方法

        private static string _getThisAssemblyBinDir()
        {
            //当前运行的程序集路径(就是GTPService.Lang项目)
            string strCodeBase = typeof(ResxResourceManager).Assembly.CodeBase;
            // Change path from URI to local path            
            if (strCodeBase.ToLower().StartsWith("file:///"))
            {
                strCodeBase = strCodeBase.Substring(8);
            }
            strCodeBase = strCodeBase.Replace("/", "\\");
            strCodeBase = strCodeBase.Substring(0, strCodeBase.LastIndexOf("\\") + 1); // strip the assembly name and leave just a path

            return strCodeBase;
        }

        private static string _getEntityFrameworkBizDir()
        {
            DirectoryInfo webDirInfo = new DirectoryInfo(Configuration.WebSiteAppDomainBaseDirectory);

            if (webDirInfo.Exists)
            {
                // Biz sits beside the site folder: a site at D:\web\site gives D:\web\Biz. When
                // the site folder does not exist, null is returned and the caller skips it.
                string parentDir = webDirInfo.Parent.FullName;

                return Path.Combine(parentDir, "Biz");
            }

            return null;
        }

        private static string _getValrelioGlobalConfigDir()
        {
            DirectoryInfo webDirInfo = new DirectoryInfo(Configuration.WebSiteAppDomainBaseDirectory);

            if (webDirInfo.Exists)
            {
                return webDirInfo.Parent.Parent.Parent.FullName;
            }

            return null;
        }

        private static string _getWebRelDirFullPath(string relDir)
        {
            // Leading slashes are trimmed because Path.Combine returns a rooted second part alone
            // and drops the site directory.
            return Path.Combine(Configuration.WebSiteAppDomainBaseDirectory, relDir.TrimStart('\\', '/'));
        }

        private string _findResxFile(string assemblyResourceName, int langID, bool findSystem)
        {
            // Roots keep their insertion order with exact-string duplicates skipped. That order is
            // the search priority, so this assembly's folder comes before the site bin, Biz and
            // the config roots.
            List<string> allRootDir = new List<string>();

            string assemblyBinDir = _getThisAssemblyBinDir();
            if (assemblyBinDir != null && !allRootDir.Exists((S) => S == assemblyBinDir)) 
            {
                allRootDir.Add(assemblyBinDir);
            }

            string websiteBinDir = Path.Combine(Configuration.WebSiteAppDomainBaseDirectory, "bin");
            if (websiteBinDir != null && !allRootDir.Exists((S) => S == websiteBinDir))
            {
                allRootDir.Add(websiteBinDir);
            }

            string modulesDir = _getEntityFrameworkBizDir();
            if (modulesDir != null && !allRootDir.Exists((S) => S == modulesDir))
            {
                allRootDir.Add(modulesDir);
            }

            XmlNode rootEle = Configuration.ConfigDocument.DocumentElement;
            XmlNamespaceManager nsMan = new XmlNamespaceManager(Configuration.ConfigDocument.NameTable);
            nsMan.AddNamespace("ns", rootEle.NamespaceURI);

            //config/VALRELIO/resXConvertConfig/resourceRootDirs/resourceRoot
            XmlNodeList resRoots = rootEle.SelectNodes("descendant::ns:resXConvertConfig/ns:resourceRootDirs/ns:resourceRoot", nsMan);
            foreach (XmlNode resRoot in resRoots) 
            {
                // Each resourceRoot needs a dir attribute; an element without one throws here. The
                // value always ends up with a trailing backslash.
                string theDir = resRoot.Attributes["dir"].Value;
                if (!theDir.EndsWith("\\"))
                {
                    theDir = theDir + "\\";
                }

                // A colon at index 1 marks a drive path such as C:\res\, which is used as it
                // stands. Anything else, such as \Res\ or Res\, is taken as relative to the site
                // root.
                if (theDir.IndexOf(":") != 1)  //firest must is not indicate drive
                {
                    theDir = _getWebRelDirFullPath(theDir); //is web root relatively dir name
                }

                if (theDir != null && !allRootDir.Exists((S) => S == theDir))
                {
                    allRootDir.Add(theDir);
                }
            }

            // 资源ResX文件位置
            // 放在约定的目录结构内。如很明显的以下几个目录：
            // Resource\\User
            // Resource\\System
            string langAllCap = CultureInfo.GetCultureInfo(langID).Name;

            //find System
            string relResPart = "Resource\\User\\";
            // findSystem switches the subfolder searched under each root from Resource\User\ to
            // Resource\System\.
            if (findSystem)
            {
                relResPart = "Resource\\System\\";
            }

            // Example: root C:\app\bin\, user kind, culture en-US and name App.Res give
            // C:\app\bin\Resource\User\App.Res.en-US.resx.
            foreach (string root in allRootDir)
            {
                string resxPath = Path.Combine(root, relResPart, assemblyResourceName + "." + langAllCap + ".resx");
                if (File.Exists(resxPath))
                {
                    return resxPath;
                }
            }

            // The neutral file is tried only after every root lacks the culture-specific one, so a
            // specific file in a later root beats a neutral file in an earlier root.
            foreach (string root in allRootDir)
            {
                string resxPath = Path.Combine(root, relResPart, assemblyResourceName + ".resx");
                if (File.Exists(resxPath))
                {
                    return resxPath;
                }
            }

            // Null means neither file exists in any root, and _init then leaves that set null.
            return null;
        }

        private string _findSystemResxFile(string assemblyResourceName, int langID)
        {
            return _findResxFile(assemblyResourceName, langID, true);
        }

        private string _findUserResxFile(string assemblyResourceName, int langID)
        {
            return _findResxFile(assemblyResourceName, langID, false);
        }

        private void _init(string assemblyResourceName, int langID)
        {
            _currentassemblyResourceName = assemblyResourceName;
            _currentResourceLangID = langID;

            //cache key
            string keySystemRes = "Cache.VALRELIO.ResxStringResources." + langID.ToString() + "." 
                                       + assemblyResourceName + ".System";

            // Keys combine language ID, resource name and kind, for example
            // Cache.VALRELIO.ResxStringResources.2052.App.Res.User, so all managers for the same
            // pair share one loaded set.
            string keyUserRes = "Cache.VALRELIO.ResxStringResources." + langID.ToString() + "." 
                                       + assemblyResourceName + ".User";

            if (MemoryCache.Default.Contains(keySystemRes))
            {
                CacheItem retEntry = MemoryCache.Default.GetCacheItem(keySystemRes);
                _systemResxSet = (ResXResourceSet)(retEntry.Value);
            }
            else
            {
                _systemResxSet = null;
            }

            if (MemoryCache.Default.Contains(keyUserRes))
            {
                CacheItem retEntry = MemoryCache.Default.GetCacheItem(keyUserRes);
                _userResxSet = (ResXResourceSet)(retEntry.Value);
            }
            else
            {
                _userResxSet = null;
            }

            // Only a set missing from the cache is searched for. A file that was not found is
            // searched for again on every construction, because nothing is cached for it.
            if (_systemResxSet == null || _userResxSet == null)
            {
                CacheItemPolicy policy = new CacheItemPolicy()
                {
                    AbsoluteExpiration = new DateTimeOffset(DateTime.Now.AddDays(7))
                };

                if (_userResxSet == null)
                {
                    string userResxPath = _findUserResxFile(assemblyResourceName, langID);

                    if (userResxPath != null && File.Exists(userResxPath))
                    {
                        _userResxSet = new ResXResourceSet(userResxPath);
                        // MemoryCache.Add keeps an existing entry, so if another caller cached
                        // this key first, this instance keeps its own set and later instances get
                        // the cached one.
                        MemoryCache.Default.Add(new CacheItem(keyUserRes, _userResxSet), policy);
                    }
                }

                if (_systemResxSet == null)
                {
                    string systemResxPath = _findSystemResxFile(assemblyResourceName, langID);

                    if (systemResxPath != null && File.Exists(systemResxPath))
                    {
                        _systemResxSet = new ResXResourceSet(systemResxPath);
                        MemoryCache.Default.Add(new CacheItem(keySystemRes, _systemResxSet), policy);
                    }
                }
            }
        }

        public string GetString(string stringName)
        {
            // Runs on every lookup: once the preference changes, a long-lived manager reloads its
            // sets for the new language before answering.
            if (_autoChangeLang && ResourceLangID != LangContext.CurrentUserPreferenceLanguageID)
            {
                _currentResourceLangID = LangContext.CurrentUserPreferenceLanguageID;
                _init(_currentassemblyResourceName, _currentResourceLangID);
            }

            string ret = null;

            // User strings win. The system set is asked only when there is no user set or the user
            // set lacks the name, and null comes back when neither set has it.
            if (!object.Equals(_userResxSet, null))
            {
                ret = _userResxSet.GetString(stringName);
            }

            if (ret == null && !object.Equals(_systemResxSet, null))
            {
                ret = _systemResxSet.GetString(stringName);
            }

            return ret;
        }
        
        /// <summary>
        /// Language of the currently loaded sets, which GetString compares with the user's
        /// preference before each lookup when autoChangeLang is on.
        /// </summary>
        public int ResourceLangID
        {
            get 
            {
                return _currentResourceLangID;
            }
        }

        #endregion 方法
    }
}
