/*
 * Concrete carrier for one resource string, identified by domain, string ID and language, holding
 * the value and description plus their defaults. IDbResourceManager uses it for list reads and
 * batch writes.
 */
namespace VALRELIO.Services.Lang.Model
{
    public class ResourceStringInfo : VALRELIO.Services.Lang.IDbResourceStringInfo
    {
        #region IDbResourceStringInfo

        public string LangResDomainID
        {
            get;
            set;
        }

        public string StringID
        {
            get;
            set;
        }

        public int LangID
        {
            get;
            set;
        }

        public string ResValue
        {
            get;
            set;
        }

        public string ResDesc
        {
            get;
            set;
        }

        public string DefaultValue
        {
            get;
            set;
        }

        public string DefaultDesc
        {
            get;
            set;
        }

        #endregion
    }
}
