/*
 * Language record that satisfies both ILanguageInfo and ILanguage with one set of auto-properties,
 * so its single LangID serves both interfaces. ISupportedLanguages returns lists of it.
 */
namespace VALRELIO.Services.Lang.Model
{
    public class MultiLanguageInfo : ILanguageInfo, ILanguage
    {
        #region ILanguageInfo

        public int LangID
        {
            get;
            set;
        }

        #endregion

        #region ILanguage

        public string NativeName
        {
            get;
            set;
        }

        public string EnglishName
        {
            get;
            set;
        }

        public string SimpleName
        {
            get;
            set;
        }

        public bool IsDefaultWorkLang
        {
            get;
            set;
        }
        #endregion
    }
}
