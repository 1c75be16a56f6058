/*
 * Plain property bag implementing ILanguage. LangContext fills one per configured culture and
 * flags the first one as the default work language.
 */
namespace VALRELIO.Services.Lang
{
    public class LanguageObject : ILanguage
    {
        public int LangID
        {
            get;
            set;
        }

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
    }
}
