/*
 * Hands out the language service objects, creating a new business-layer instance on every call. It
 * covers the supported language list, resource string managers with or without a bound domain ID,
 * and resource string records.
 */
namespace VALRELIO.Services.Lang
{
    public class LocalLangFactory
    {
        /// <summary>
        /// 获取当前存储器所支持的语言
        /// </summary>
        /// <returns></returns>
        public static ISupportedLanguages GetSupportedLanguages()
        {
            return new VALRELIO.Services.Lang.Bll.MultiLanguage();
        }

        /// <summary>
        /// 获取资源字符串管理器，该管理器不初始化ResourceDomainID
        /// </summary>
        /// <returns></returns>
        public static IDbResourceManager GetDbResourceManager()
        {
            // The Domain methods of the returned manager use an empty domain ID, so callers pass
            // the domain to the general methods instead.
            return new VALRELIO.Services.Lang.Bll.ResourceString();
           
        }

        /// <summary>
        /// 获取资源字符串管理器，该管理器已经初始化ResourceDomainID
        /// </summary>
        /// <returns></returns>
        public static IDbResourceManager GetDbResourceManager(string resourceDomainID)
        {
            // Every Domain method of the returned manager uses this ID.
            return new VALRELIO.Services.Lang.Bll.ResourceString(resourceDomainID);
        }

        /// <summary>
        /// 获取一个空的资源对象
        /// </summary>
        /// <returns></returns>
        public static IDbResourceStringInfo GetEmptyResourceStringInfo()
        {
            return new Model.ResourceStringInfo();
        }


        /// <summary>
        /// 差不多初始化部分属性，另外Desc和defaultValue等默认赋值为string.Empty
        /// </summary>
        /// <param name="langID"></param>
        /// <param name="resDomainID"></param>
        /// <param name="stringID"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        public static IDbResourceStringInfo GetNewResourceStringInfo(int langID, string resDomainID, string stringID, string stringValue, string stringDesc = "", string defaultValue = "", string defaultDesc = "")
        {
            // Starts from a fresh ResourceStringInfo and sets all seven fields. Omitted
            // description and default arguments are stored as empty strings, which Insert writes
            // to the row as they are.
            IDbResourceStringInfo info = GetEmptyResourceStringInfo();
            info.LangID = langID;
            info.LangResDomainID = resDomainID;
            info.StringID = stringID;
            info.ResValue = stringValue;
            info.ResDesc = stringDesc;
            info.DefaultValue = defaultValue;
            info.DefaultDesc = defaultDesc;
            return info;
        }
    }
}
