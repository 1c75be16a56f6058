/*
 * Tests the database-backed string store through IDbResourceManager against the SQLite database
 * that GuestInWorkLanguage builds once per run, so rows inserted by one test stay for the others,
 * and each test uses its own domain names. Each test inserts rows and then reads, updates or
 * deletes them, both through calls that take the domain and through calls bound to the domain
 * given to GetDbResourceManager. The last test writes T_LANG_LIST directly through LiteDB and
 * reads it back through LocalLangFactory.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALRELIO.Services.GSqlWraper;
using VALRELIO.Services.Lang;
using VALRELIO.Services.Lang.Model;
using Xunit;

namespace LangTests
{
    public class DbTests : GuestInWorkLanguage
    {
        private static void Insert(IDbResourceManager manager, int langID, string domain, string stringID, string value)
        {
            // Asserting the insert means a failed setup stops the test here, not at a later read.
            Assert.True(manager.Insert(LangFactory.GetNewResourceStringInfo(langID, domain, stringID, value)));
        }

        [Fact]
        public void InsertUpdateAndReadOneString()
        {
            IDbResourceManager manager = LangFactory.GetDbResourceManager("Form");
            // The longer overload also stores description fields, and the last argument is
            // expected back as DefaultDesc in the asserts below.
            Assert.True(manager.Insert(LangFactory.GetNewResourceStringInfo(2052, "Form", "Save", "保存", "按钮", "保存", "默认")));

            // The manager is bound to domain "Form", so only the string ID and the language are
            // passed.
            IDbResourceStringInfo info = manager.DomainGetResourceString("Save", 2052);
            info.ResValue = "存盘";
            Assert.True(manager.Update(info));

            // With no language given, the guest's language 2052, set by the base constructor, is
            // expected to be used.
            Assert.Equal("存盘", manager.DomainGetString("Save"));
            Assert.Equal("默认", manager.GetResourceString("Form", "Save", 2052).DefaultDesc);
            // No 1033 row exists, and both getters are expected to return null rather than fall
            // back to another language.
            Assert.Null(manager.DomainGetResourceString("Save", 1033));
            Assert.Null(manager.DomainGetString("Save", 1033));
        }

        [Fact]
        public void BatchInsertAndBatchUpdate()
        {
            IDbResourceManager manager = LangFactory.GetDbResourceManager();
            List<ResourceStringInfo> list = new List<ResourceStringInfo>
            {
                new ResourceStringInfo { LangResDomainID = "Batch", StringID = "A", LangID = 1033, ResValue = "a" },
                new ResourceStringInfo { LangResDomainID = "Batch", StringID = "B", LangID = 1033, ResValue = "b" }
            };
            Assert.True(manager.BatchInsert(list));
            // The same StringID "B" in another domain checks that BatchUpdate matches on the
            // domain too: that row must still read "other".
            Insert(manager, 1033, "Other", "B", "other");

            list[1].ResValue = "b2";
            Assert.True(manager.BatchUpdate(list));

            // The values are sorted because the test does not fix the order GetResources returns.
            Assert.Equal(new[] { "a", "b2" }, manager.GetResources("Batch", 1033).Select(r => r.ResValue).OrderBy(v => v));
            Assert.Equal("b2", manager.GetString("Batch", "B", 1033));
            Assert.Equal("other", manager.GetString("Other", "B", 1033));
        }

        [Fact]
        public void DeleteOneLanguageOrAllOfThem()
        {
            IDbResourceManager manager = LangFactory.GetDbResourceManager("Delete");
            Insert(manager, 2052, "Delete", "Save", "保存");
            Insert(manager, 1033, "Delete", "Save", "Save");
            Insert(manager, 2052, "Delete", "Keep", "留");

            // Deleting with a language removes only the 1033 row, and Delete without a language
            // then removes "Save" in every language, so the 2052 delete finds nothing and is
            // expected to return false.
            Assert.True(manager.DomainDelete("Save", 1033));
            Assert.Empty(manager.DomainGetResources(1033));
            Assert.True(manager.Delete("Delete", "Save"));
            Assert.False(manager.Delete("Delete", "Save", 2052));
            Assert.Equal(new[] { "Keep" }, manager.DomainGetResources(2052).Select(r => r.StringID));
        }

        [Fact]
        public void DbResourceStringReadsTheUsersLanguage()
        {
            IDbResourceManager manager = LangFactory.GetDbResourceManager();
            Insert(manager, 2052, "Page", "Hello", "你好");
            Insert(manager, 1033, "Page", "Hello", "Hello");

            // The indexer is expected to read the user's current language on each lookup, so the
            // same instance returns English after the switch.
            DbResourceString res = new DbResourceString("Page");
            Assert.Equal("你好", res["Hello"]);
            LangContext.SetCurrentUserPreferenceLanguageID(1033);
            Assert.Equal("Hello", res["Hello"]);
        }

        [Fact]
        public void SupportedLanguagesListTheLanguageTable()
        {
            // The INSERT names no columns, so the values follow the table's column order, and each
            // ":NAME" placeholder is bound by its name without the colon.
            LiteDB.ExecuteNonQuery("INSERT INTO T_LANG_LIST VALUES (:ID, :ENGLISH, :NATIVE, :SIMPLE, :WORK)", p =>
            {
                p.AddWithValue("ID", DbType.Int32, 2052);
                p.AddWithValue("ENGLISH", DbType.String, "Chinese (Simplified)");
                p.AddWithValue("NATIVE", DbType.String, "中文(简体)");
                p.AddWithValue("SIMPLE", DbType.String, "zh-CN");
                p.AddWithValue("WORK", DbType.Boolean, true);
            });

            // Assert.Single requires this row to be the table's only one.
            MultiLanguageInfo lang = Assert.Single(LocalLangFactory.GetSupportedLanguages().GetListMutiLanguageInfo());
            Assert.Equal(2052, lang.LangID);
            Assert.Equal("zh-CN", lang.SimpleName);
            Assert.True(lang.IsDefaultWorkLang);
        }
    }
}
