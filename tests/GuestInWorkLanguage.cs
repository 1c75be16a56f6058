using System;
using System.IO;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Services.GSqlWraper;
using VALRELIO.Services.Lang;

namespace LangTests
{
    /// <summary>
    /// Each test starts as a guest in the work language, since LangContext keeps it in static state.
    /// </summary>
    public abstract class GuestInWorkLanguage
    {
        /// <summary>
        /// A new database from the schema that ships with the service (app.config points LiteDB at
        /// it), made before any test runs: once a test has made an HttpContext, Mono's System.Web
        /// no longer reads app.config's appSettings, so LiteDB must have read its setting by then.
        /// </summary>
        static GuestInWorkLanguage()
        {
            string site = AppDomain.CurrentDomain.BaseDirectory;
            File.Delete(Path.Combine(site, "lang.db"));
            LiteDB.ExecuteNonQuery(File.ReadAllText(Path.Combine(site, "Schema.sql")), null);
        }

        protected GuestInWorkLanguage()
        {
            DataContextManager.SessionContext = null;
            LangContext.SetCurrentUserPreferenceLanguageID(2052);
        }
    }
}
