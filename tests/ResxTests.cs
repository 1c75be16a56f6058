/*
 * Tests the resx-backed strings: the lookup order of ResxResourceString and ResxResourceManager,
 * finding an assembly's resources by its module name, and the JavaScript files that
 * RuntimeListener.OnStart writes for each resource in each system language.
 */
using System;
using System.IO;
using VALRELIO.Runtime.Core;
using VALRELIO.Services.Lang;
using VALRELIO.Services.Lang.Runtime;
using Xunit;

namespace LangTests
{
    public class ResxTests : GuestInWorkLanguage
    {
        [Fact]
        public void StringsComeFromUserBeforeSystemAndCultureBeforeNeutral()
        {
            ResxResourceString res = new ResxResourceString("Common");
            // This manager is built with language 1033, and it is expected to keep answering in
            // English after the user switches back to 2052.
            ResxResourceManager fixedEnglish = new ResxResourceManager("Common", 1033, false);
            Assert.Equal("VALRELIO", res["Title"]);
            Assert.Equal("保存", res["Save"]);

            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            Assert.Equal("Save", res["Save"]);
            LangContext.SetCurrentUserPreferenceLanguageID(2052);
            Assert.Equal("Save", fixedEnglish.GetString("Save"));
            // A missing key is expected to give null rather than throw or return the key.
            Assert.Null(fixedEnglish.GetString("Missing"));
        }

        [Fact]
        public void ResourceOfAnAssemblyIsFoundUnderItsModuleName()
        {
            Assert.Equal("你好", new ResxResourceString(typeof(ResxTests).Assembly)["Greeting"]);
        }

        [Fact]
        public void OnStartConvertsEveryResourceForEachLanguage()
        {
            // Removing the output directory first means any file read below can only come from
            // this OnStart call.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LangContext.ResxJavascriptStoreDir);
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }

            new RuntimeListener().OnStart(new RuntimeEventArgs());

            string common = File.ReadAllText(Path.Combine(dir, "Common.zh-CN.js"));
            // Common is written as a namespace object with "Name : value" entries, while the other
            // resources below are written as one "var res_Name" line per string.
            Assert.StartsWith("Ext.ns(\"VALRELIO.Res.Common\");\r\nVALRELIO.Res.Common = {\r\n", common);
            Assert.Contains(",\r\nTitle : \"VALRELIO\"", common);
            string english = File.ReadAllText(Path.Combine(dir, "Common.en-US.js"));
            Assert.Contains("Save : \"Save\"", english);
            // Quotes, backslashes and line breaks in values are escaped in both forms.
            Assert.Contains("Confirm : \"Save \\\"{0}\\\"?\"", english);
            Assert.Contains("var res_Path = \"Save to \\\"C:\\\\Data\\\"\\nnow\";\r\n", File.ReadAllText(Path.Combine(dir, "LangTests.zh-CN.js")));
            // The whole file is checked, so Grid's en-US output must hold exactly this one line.
            Assert.Equal("var res_PageSize = \"Per page\";\r\n", File.ReadAllText(Path.Combine(dir, "Grid.en-US.js")));
            Assert.Equal("var res_Home = \"首页\";\r\n", File.ReadAllText(Path.Combine(dir, "Menu.en-US.js")));
        }
    }
}
