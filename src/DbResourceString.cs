/*
 * Wraps one resource domain ID and a manager from LangFactory, so callers can read strings by name
 * through the indexer or GetResStr, using the manager's two-argument GetString.
 */
namespace VALRELIO.Services.Lang
{
    /// <summary>
    /// 数据库中的资源对象
    /// </summary>
    public class DbResourceString
    {
        private string _dbResDomaintID;
        private IDbResourceManager _dbResStrMan;

        /// <summary>
        /// 内部属性，余下的属性通过各SystemXXXX的属性来初始化
        /// </summary>
        internal DbResourceString()
        {
        }

        public DbResourceString(string resDomainID)
        {
            _dbResDomaintID = resDomainID;
            _dbResStrMan = LangFactory.GetDbResourceManager();
        }

        public string this[string stringName]
        {
            get { return GetResStr(stringName); }
        }

        /// <summary>
        /// Reads need the manager set by the public constructor, because the internal one leaves
        /// both fields null.
        /// </summary>
        public string GetResStr(string stringName)
        {
            return _dbResStrMan.GetString(_dbResDomaintID, stringName);
        }
    }
}
