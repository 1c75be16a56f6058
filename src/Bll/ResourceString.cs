/*
 * Implements the general resource string operations by forwarding to a data-access ResourceString
 * object held by each instance. Lookups by string ID load the whole list for the domain and
 * language and filter it in memory, while GetResourceString reads a single row directly. The
 * two-argument GetString fills in the current user's preferred language.
 */
using System.Collections.Generic;
using System.Linq;
using VALRELIO.Services.Lang.DAL;
using VALRELIO.Services.Lang.Model;

namespace VALRELIO.Services.Lang.Bll
{
    internal partial class ResourceString : IDbResourceManager
    {
        public readonly DAL.ResourceString langDAL = new DAL.ResourceString();

        public readonly string CACHE_KEY = "VALRELIO_T_LANG_RESSTRING_ZH_CN";//<--类型+语言+编码

        /// <summary>
        /// 获取字符串键值
        /// </summary>
        /// <param name="resDomainID"></param>
        /// <param name="stringID"></param>
        /// <param name="langID"></param>
        /// <returns></returns>
        public string GetString(string resDomainID, string stringID, int langID)
        {
            // Fetches every string of the domain in that language on each call. SingleOrDefault
            // returns null when no row matches and throws InvalidOperationException if two rows
            // share the string ID, which is compared case-sensitively.
            ResourceStringInfo resInfo = GetResources(resDomainID, langID)
                .SingleOrDefault(p => p.StringID == stringID);

            return resInfo == null ? null : resInfo.ResValue;
            
        }

        public IDbResourceStringInfo GetResourceString(string resDomainID, string stringID, int langID)
        {
            return langDAL.GetSingleLanguageInfo(resDomainID, stringID, langID);
        }

        public string GetString(string resDomainID, string stringID)
        {
            // The language comes from LangContext at call time.
            return GetString(resDomainID, stringID, LangContext.CurrentUserPreferenceLanguageID);
        }

        public bool Delete(string resDomainID, string stringID, int langID)
        {
            return langDAL.Delete(resDomainID, stringID, langID);
        }

        public System.Collections.Generic.List<ResourceStringInfo> GetResources(string resDomainID, int langID)
        {
            return langDAL.GetListLanguageInfo(resDomainID, langID);
        }

        public bool Insert(IDbResourceStringInfo info)
        {
            return langDAL.Insert(info);
        }
        public bool Update(IDbResourceStringInfo info)
        {
            return langDAL.Update(info);
        }


    }
}
