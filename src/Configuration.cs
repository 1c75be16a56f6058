/*
 * Locates the site root, the configuration file and the folders that hold .resx resources, and
 * caches each answer in static fields. The site root comes from the AppDomain base folder, with a
 * special case for a console host. The config file search tries the biz.config locations first and
 * only then walks up the folders for valrelio.config. The chosen file is loaded once into
 * ConfigDocument when the type is initialized, and its resourceRoot entries join the site bin
 * folder and the sibling Biz folder as resource roots. VALRELIOAllResName then scans each root's
 * Resource\System folder for .resx files and keeps their base names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;

namespace VALRELIO.Services.Lang
{
    public class Configuration
    {
        /// <summary>
        /// Stays null when no file is found, so ConfigFileName repeats the full search on every
        /// read until a file exists.
        /// </summary>
        private static string _configFileName = null;
        private const string BIZ_CONFIG_FILE = "biz.config";
        private const string VALRELIO_SYS_CONFIG_FILE = "valrelio.config";


        private static string _getThisAssemblyBinDir()
        {
            string codeBase = typeof(Configuration).Assembly.CodeBase;
            if (codeBase.ToLower().StartsWith("file:///"))
            {
                codeBase = codeBase.Substring(8);
            }
            codeBase = codeBase.Replace("/", "\\");
            codeBase = codeBase.Substring(0, codeBase.LastIndexOf("\\") + 1);
            return codeBase;
        }

        /// <summary>
        /// Returns the Biz folder beside the site root, for example D:\apps\Biz for a site at
        /// D:\apps\Web, or null when the site folder does not exist.
        /// </summary>
        private static string _getEntityFrameworkModulesDir()
        {
            DirectoryInfo info = new DirectoryInfo(WebSiteAppDomainBaseDirectory);
            if (info.Exists)
            {
                string _parentDir = info.Parent.FullName;
                return Path.Combine(_parentDir, "Biz");
            }
            return null;
        }

        /// <summary>
        /// Search order, first match wins: the Biz folder, then &lt;site&gt;\&lt;root&gt;\biz, then
        /// &lt;site&gt;\&lt;config&gt; for biz.config and then valrelio.config, then the site root,
        /// then the assembly folder. Returns null if nothing is found.
        /// </summary>
        private static string _getBizDbConfigFileName()
        {
            string _theFileName = Path.Combine(_getEntityFrameworkModulesDir(), BIZ_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }

            // 根据配置文件构造
            string _configDir = ConfigurationManager.AppSettings["root"];
            if (!string.IsNullOrEmpty(_configDir))
            {
                _theFileName = Path.Combine(WebSiteAppDomainBaseDirectory, _configDir, "biz", BIZ_CONFIG_FILE);
                if (File.Exists(_theFileName))
                {
                    return _theFileName;
                }
            }

            // An unset config setting becomes empty, and Path.Combine skips empty parts, so the
            // next two checks then look in the site root itself, which are the same places as the
            // two checks after them.
            string _theConfigDir = ConfigurationManager.AppSettings["config"] ?? "";

            _theFileName = Path.Combine(WebSiteAppDomainBaseDirectory, _theConfigDir, BIZ_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }


            _theFileName = Path.Combine(WebSiteAppDomainBaseDirectory, _theConfigDir, VALRELIO_SYS_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }

            _theFileName = Path.Combine(WebSiteAppDomainBaseDirectory, BIZ_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }
            _theFileName = Path.Combine(WebSiteAppDomainBaseDirectory, VALRELIO_SYS_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }

            _theFileName = Path.Combine(_getThisAssemblyBinDir(), BIZ_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }

            _theFileName = Path.Combine(_getThisAssemblyBinDir(), VALRELIO_SYS_CONFIG_FILE);
            if (File.Exists(_theFileName))
            {
                return _theFileName;
            }

            return null;
        }

        /// <summary>
        /// Walks up from the site root to the drive root looking for valrelio.config, then tries the
        /// assembly folder.
        /// </summary>
        private static string _getValrelioDbConfigFileName()
        {
            DirectoryInfo pathDirectoryInfo = new DirectoryInfo(WebSiteAppDomainBaseDirectory);

            // The loop ends once Parent returns null above the drive root.
            while (pathDirectoryInfo != null)
            {
                string _theFileName = Path.Combine(pathDirectoryInfo.FullName, VALRELIO_SYS_CONFIG_FILE);
                if (File.Exists(_theFileName))
                {
                    return _theFileName;
                }
                else
                {
                    pathDirectoryInfo = pathDirectoryInfo.Parent;
                }

            }
            string _thisAssemblyFileName = Path.Combine(_getThisAssemblyBinDir(), VALRELIO_SYS_CONFIG_FILE);
            if (File.Exists(_thisAssemblyFileName))
            {
                return _thisAssemblyFileName;
            }
            return null;
        }

        public static string ConfigFileName
        {
            get
            {
                // Biz-style locations win over the valrelio.config walk, and the second search
                // runs only when the first returns nothing.
                if (_configFileName == null)
                {
                    string _bizDbConfigFileName = _getBizDbConfigFileName();
                    if (!string.IsNullOrEmpty(_bizDbConfigFileName) && File.Exists(_bizDbConfigFileName))
                    {
                        _configFileName = _bizDbConfigFileName;
                    }
                    else
                    {
                        // 当未找到BIZ配置文件时，则使用平台默认的 配置文件名
                        string _valrelioConfigFileName = _getValrelioDbConfigFileName();
                        if (!string.IsNullOrEmpty(_valrelioConfigFileName) && File.Exists(_valrelioConfigFileName))
                        {
                            _configFileName = _valrelioConfigFileName;
                        }
                    }
                }
                return _configFileName;
            }
        }

        /// <summary>
        /// Static field initializers run in textual order, so this load happens during type
        /// initialization, after _configFileName is set to null but before _baseDirectory and
        /// _fileNameList are. The value stays null when no config file exists, and a load error
        /// surfaces as a type initialization failure.
        /// </summary>
        public static XmlDocument ConfigDocument = _getConfigDocument();

        private static XmlDocument _getConfigDocument()
        {
            if (!string.IsNullOrEmpty(ConfigFileName) && File.Exists(ConfigFileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ConfigFileName);
                return doc;
            }
            return null;
        }

        /// <summary>
        /// Leading slashes are stripped because Path.Combine returns a rooted second argument on
        /// its own, so \res\ becomes &lt;site&gt;\res\ instead of \res\.
        /// </summary>
        private static string _getWebRelDirFullPath(string relDir)
        {
            return Path.Combine(WebSiteAppDomainBaseDirectory, relDir.TrimStart('\\', '/'));
        }


        /// <summary>
        /// Its initializer runs after the one for ConfigDocument, so a root found while the config
        /// file was being loaded is cleared again and recomputed on the next read.
        /// </summary>
        private static string _baseDirectory = null; //.NET站点的根目录
        private static List<string> _fileNameList = null;

        public static string WebSiteAppDomainBaseDirectory
        {
            get
            {
                if (_baseDirectory == null)
                {
                    //解决其他程序调用Lang .NET库时查找web Site目录不能得到正确结果的BUG
                    var info = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
                    // A host process running from a folder named ConsoleService resolves the web
                    // site at ..\..\applications\valrelio-default\Web and throws if that folder is
                    // not there.
                    if (info.Name.Equals("ConsoleService", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Kept only once the folder is found, so every read throws until it is.
                        string _webDir = Path.Combine(info.Parent.Parent.FullName,
                                                      "applications\\valrelio-default\\Web");
                        if (Directory.Exists(_webDir))
                        {
                            _baseDirectory = _webDir;
                            return _baseDirectory;
                        }
                        throw new Exception("RES多语言资源文件寻找web站点根目录错误!");
                    }

                    // Any other host uses its AppDomain base folder as the site root.
                    _baseDirectory = info.FullName;
                }
                return _baseDirectory;
            }
        }

        /// <summary>
        /// 获取Entity Framework的"Biz"目录的路径
        /// </summary>
        /// <returns></returns>
        private static string _getEntityFrameworkBizDir()
        {
            // Computes the same sibling Biz folder as _getEntityFrameworkModulesDir, here offered
            // as a resource root.
            DirectoryInfo info = new DirectoryInfo(WebSiteAppDomainBaseDirectory);
            if (info.Exists)
            {
                // 默认设置在 Biz\_BasePage 下，需要向 Biz 目录 开放JS资源文件
                string _parentDir = info.Parent.FullName;
                return Path.Combine(_parentDir, "Biz");
            }
            return null;
        }

        /// <summary>
        /// Builds the resource root list in this order: &lt;site&gt;\bin, the sibling Biz folder,
        /// then each resourceRoot dir from the config file. Exact string matches are skipped, so
        /// the first occurrence keeps its place.
        /// </summary>
        private static List<string> FindResxDirectory()
        {
            List<string> _list = new List<string>();
            string _websiteBinDir = Path.Combine(WebSiteAppDomainBaseDirectory, "bin");
            if (_websiteBinDir != null && (!_list.Exists(S => S == _websiteBinDir)))
            {
                _list.Add(_websiteBinDir);
            }

            string _modulesDir = _getEntityFrameworkBizDir();
            if (_modulesDir != null && (!_list.Exists(S => S == _modulesDir)))
            {
                _list.Add(_modulesDir);
            }

            if (ConfigDocument != null)
            {
                XmlNode rootElement = ConfigDocument.DocumentElement;
                // The XPath needs a prefix even for a default namespace, so ns is bound to the
                // root element's namespace URI.
                XmlNamespaceManager nsManager = new XmlNamespaceManager(ConfigDocument.NameTable);
                nsManager.AddNamespace("ns", rootElement.NamespaceURI);
                XmlNodeList _nodeList = rootElement.SelectNodes("descendant::ns:resXConvertConfig/ns:resourceRootDirs/ns:resourceRoot", nsManager);
                foreach (XmlNode node in _nodeList)
                {
                    // Every resourceRoot element must carry a dir attribute, because a missing one
                    // throws NullReferenceException here.
                    string _dir = node.Attributes["dir"].Value;
                    if (!_dir.EndsWith("\\"))
                    {
                        _dir += "\\";
                    }

                    //为"\xxxx\yyyyy" 或 "X:\\xxxx\yyyyy"两种情况，前者为相对于Web站点根来配置
                    //后者为实际磁盘路径来配置
                    if (_dir.IndexOf(":") != 1)
                    {
                        _dir = _getWebRelDirFullPath(_dir);
                    }

                    if (_dir != null && (!_list.Exists(S => S == _dir)))
                    {
                        _list.Add(_dir);
                    }
                }
            }
            return _list;
        }

        public static List<string> VALRELIOAllResName
        {
            get
            {
                // Computed once and kept for the life of the AppDomain, so resource files added
                // later are not picked up.
                if (_fileNameList == null)
                {
                    List<string> _fileDirs = FindResxDirectory();
                    string _relDir = "Resource\\System\\";

                    // Filled before it is shared, so a concurrent first read never sees a partial list.
                    List<string> _names = new List<string>();
                    foreach (string _fileDir in _fileDirs)
                    {
                        string _dir = Path.Combine(_fileDir, _relDir);
                        DirectoryInfo info = new DirectoryInfo(_dir);
                        if (info.Exists)
                        {
                            FileInfo[] _fileInfos = info.GetFiles();
                            foreach (FileInfo _fileInfo in _fileInfos)
                            {
                                if (Path.GetExtension(_fileInfo.Name).Equals(".resx",
                                                                             StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Strips two extensions so culture files fold into one name:
                                    // Common.zh-CN.resx gives Common.zh-CN and then Common, while
                                    // Common.resx stays Common after the second call.
                                    string _resname =
                                        Path.GetFileNameWithoutExtension(
                                            Path.GetFileNameWithoutExtension(_fileInfo.Name));
                                    // Names keep the order in which they were first found across
                                    // roots, and duplicates from other cultures or folders are
                                    // dropped.
                                    if (!_names.Exists(f => f == _resname))
                                    {
                                        _names.Add(_resname);
                                    }
                                }
                            }
                        }
                    }
                    _fileNameList = _names;
                }
                return _fileNameList;
            }
        }
    }
}
