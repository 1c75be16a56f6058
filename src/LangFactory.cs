/*
 * Static entry point that hands out resource managers and resource string objects by passing each
 * call, with its arguments unchanged, to LocalLangFactory, so callers work only with the
 * interfaces of this namespace.
 */
namespace VALRELIO.Services.Lang
{
    public class LangFactory
    {
        /// <summary>
        /// 获取纯数据库语言资源管理器(语言资源存储在数据库中).
        /// </summary>
        public static IDbResourceManager GetDbResourceManager()
        {
            return LocalLangFactory.GetDbResourceManager();
        }

        /// <summary>
        /// 获取数据库模式与资源文件模式相结合的资源管理器。 
        /// 传入 resourceDomainID辅助得到资源管理器。
        /// </summary>
        public static IDbResourceManager GetDbResourceManager(string resourceDomainID)
        {
            return LocalLangFactory.GetDbResourceManager(resourceDomainID);
        }

        public static IDbResourceStringInfo GetEmptyResourceStringInfo()
        {
            return LocalLangFactory.GetEmptyResourceStringInfo();
        }

        /// <summary>
        /// When a caller omits the description and default arguments, they reach LocalLangFactory
        /// as empty strings, not null.
        /// </summary>
        public static IDbResourceStringInfo GetNewResourceStringInfo(
            int langID
            , string resDomainID
            , string stringID
            , string stringValue
            , string stringDesc = ""
            , string defaultValue = ""
            , string defaultDesc = "")
        {
            return LocalLangFactory.GetNewResourceStringInfo(
                langID, resDomainID, stringID, stringValue, stringDesc, defaultValue, defaultDesc);
        }
    }
}
