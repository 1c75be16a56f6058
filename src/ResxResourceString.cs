/*
 * Thin lookup wrapper over a ResxResourceManager that follows the current user's preferred
 * language, reached through an indexer or GetResStr. Both return null for a name found in neither
 * the user nor the system resx.
 */
using System.Reflection;

using System.Text;

namespace VALRELIO.Services.Lang
{
    /// <summary>
    /// 依据当前Session中的UILanguageID返回此组件Resx本地资源
    /// </summary>
    public class ResxResourceString
    {
        private ResxResourceManager _resxResMan;

        #region 构造函数

        public ResxResourceString(string assemblyResourceName)
        {
            _resxResMan = new ResxResourceManager(assemblyResourceName);
        }

        public ResxResourceString(Assembly assembly)
        {
            _resxResMan = new ResxResourceManager(assembly);
        }

        #endregion 构造函数.

        public string this[string stringName]
        {
            get 
            {
                return GetResStr(stringName);
            }
        }

        public string GetResStr(string stringName)
        {
            return _resxResMan.GetString(stringName);
        }
    }
}
