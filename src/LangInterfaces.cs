/*
 * Declares the contracts for languages and for resource strings held in a database. ILanguage
 * describes one configured language, IDbResourceStringInfo one string in one language and domain,
 * and IDbResourceManager the reads and writes over those strings.
 */
using System.Collections.Generic;

using VALRELIO.Services.Lang.Model;

namespace VALRELIO.Services.Lang
{
    public interface IDbResourceStringInfo
    {
        string DefaultDesc { get; set; }
        string DefaultValue { get; set; }
        int LangID { get; set; }
        string LangResDomainID { get; set; }
        string ResDesc { get; set; }
        string ResValue { get; set; }
        string StringID { get; set; }
    }

    public interface ILanguage
    {
        int LangID { get; set; }
        string NativeName { get; set; }
        string EnglishName { get; set; }
        string SimpleName { get; set; }
        /// <summary>
        /// True for the language used as the fallback work language; LangContext sets it on the
        /// first language in the config.
        /// </summary>
        bool IsDefaultWorkLang { get; set; }
    }

    public interface ILanguageInfo
    {
        int LangID { get; set; }
    }

    /// <summary>
    /// Methods come in two sets: the first set names the resource domain on each call, and the
    /// Domain-prefixed methods use the domain given by ResourceDomainID.
    /// </summary>
    public interface IDbResourceManager
    {
        IDbResourceStringInfo GetResourceString(string resDomainID, string stringID, int langID);
        string GetString(string resDomainID, string stringID);
        string GetString(string resDomainID, string stringID, int langID);
        /// <summary>
        /// List-returning and batch methods use the concrete ResourceStringInfo model rather than
        /// the interface.
        /// </summary>
        List<ResourceStringInfo> GetResources(string resDomainID, int langID);
        bool Delete(string resDomainID, string stringID, int langID);
        bool Delete(string resDomainID, string stringID);
        bool Insert(IDbResourceStringInfo info);
        bool Update(IDbResourceStringInfo info);
        bool BatchUpdate(List<ResourceStringInfo> list);
        bool BatchInsert(List<ResourceStringInfo> list);

        string ResourceDomainID { get; }
        IDbResourceStringInfo DomainGetResourceString(string stringID, int langID);
        string DomainGetString(string stringID);
        string DomainGetString(string stringID, int langID);
        List<ResourceStringInfo> DomainGetResources(int langID);
        bool DomainDelete(string stringID, int langID);
    }

    public interface ISupportedLanguages
    {
        List<VALRELIO.Services.Lang.Model.MultiLanguageInfo> GetListMutiLanguageInfo();
    }
}
