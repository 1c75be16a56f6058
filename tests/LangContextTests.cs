/*
 * Tests the static LangContext and Configuration members: where biz.config is found, which
 * resource names are found, the system language list, where the user's language is stored, and how
 * that language reaches a script tag and VALRELIOResourceManager. Because this state is static,
 * the assembly attribute below runs tests one at a time, and each test begins as a guest in 2052.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.UI;
using VALRELIO.Runtime.Common.Context;
using VALRELIO.Services.Lang;
using VALRELIO.Services.Lang.ExtNet;
using Xunit;

// LangContext keeps the user's language in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LangTests
{
    public class LangContextTests : GuestInWorkLanguage
    {
        [Fact]
        public void ConfigurationFindsBizConfigAndListsResourceNamesOfEveryRoot()
        {
            string site = AppDomain.CurrentDomain.BaseDirectory;
            // The expected path is built from the base directory at run time, so the check holds
            // wherever the site sits.
            Assert.Equal(Path.Combine(Directory.GetParent(site).FullName, "Biz", "biz.config"), Configuration.ConfigFileName);
            // Site bin, Biz folder and the resourceRoot "\Modules".
            Assert.Equal(new[] { "Common", "Grid", "LangTests", "Menu" }, Configuration.VALRELIOAllResName.OrderBy(n => n));
        }

        [Fact]
        public void SystemLanguagesComeFromConfigAndTheFirstIsTheWorkLanguage()
        {
            // The example's biz.config lists "zh-CN, en-US", with a space after the comma.
            Assert.Equal(new[] { "zh-CN", "en-US" }, LangContext.SystemLanguageList.Select(l => l.SimpleName));
            // 2052 is zh-CN, the first entry in the list, which makes it the work language.
            Assert.Equal(2052, LangContext.SystemWorkLanguageID);

            // Passing back the list the getter returns must leave the names and their order
            // unchanged.
            LangContext.SetSystemLanguageList(LangContext.SystemLanguageList);
            Assert.Equal(new[] { "zh-CN", "en-US" }, LangContext.SystemLanguageList.Select(l => l.SimpleName));
        }

        [Fact]
        public void UserLanguageIsKeptOnTheSessionWhenSignedInAndInTheCacheForAGuest()
        {
            // With no session, the choice is kept for the guest. The steps below show that a
            // signed-in change writes only session.LangID, so the guest's 1033 returns once the
            // session is cleared.
            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            Assert.Equal("en-US", LangContext.CurrentUserPreferenceLanguageName);

            SessionContext session = new SessionContext();
            DataContextManager.SessionContext = session;
            LangContext.SetCurrentUserPreferenceLanguageID(2052);
            Assert.Equal(2052, session.LangID);

            DataContextManager.SessionContext = null;
            Assert.Equal(1033, LangContext.CurrentUserPreferenceLanguageID);
        }

        [Fact]
        public void UnknownLanguageFallsBackToTheWorkLanguage()
        {
            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            // 1041 is not a system language, so the result is the work language 2052, not the
            // earlier 1033.
            LangContext.SetCurrentUserPreferenceLanguageID(1041);
            Assert.Equal(2052, LangContext.CurrentUserPreferenceLanguageID);
        }

        [Fact]
        public void ScriptTagNamesTheScriptOfTheUsersLanguage()
        {
            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            // The src is a bare file name with no directory in front of it.
            Assert.Equal("<script type=\"text/javascript\" src=\"Common.en-US.js\"></script>", LangContext.ScriptTag("Common"));
        }

        [Fact]
        public void ResourceManagerSetsThePageLocaleAndRendersTheLanguage()
        {
            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            VALRELIOResourceManager manager = new VALRELIOResourceManager();
            StringWriter html = new StringWriter();
            // Locale is checked only after rendering, and the rendered HTML is expected to hold
            // both the locale and the numeric language ID as script variables.
            manager.RenderControl(new HtmlTextWriter(html));

            Assert.Equal("en-US", manager.Locale);
            Assert.Contains("var VALRELIOExtJsResourceLanguageLocale=\"en-US\";", html.ToString());
            Assert.Contains("var VALRELIOExtJsResourceLanguageID=1033;", html.ToString());
        }
    }
}
