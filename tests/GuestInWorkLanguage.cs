using VALRELIO.Runtime.Common.Context;
using VALRELIO.Services.Lang;

namespace LangTests
{
    /// <summary>
    /// Each test starts as a guest in the work language, since LangContext keeps it in static state.
    /// </summary>
    public abstract class GuestInWorkLanguage
    {
        protected GuestInWorkLanguage()
        {
            DataContextManager.SessionContext = null;
            LangContext.SetCurrentUserPreferenceLanguageID(2052);
        }
    }
}
