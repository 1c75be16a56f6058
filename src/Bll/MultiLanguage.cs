/*
 * Answers the supported-languages query by passing it to one data-access MultiLanguage object,
 * created with each instance, which reads every row of the language list table.
 */
using System.Collections.Generic;
using VALRELIO.Services.Lang.DAL;
using VALRELIO.Services.Lang.Model;

namespace VALRELIO.Services.Lang.Bll
{
    internal class MultiLanguage: ISupportedLanguages
    {
        /// <summary>
        /// 获取多语言列表
        /// </summary>
        /// <returns></returns>
        public List<MultiLanguageInfo> GetListMutiLanguageInfo()
        {
            return MutiLang.GetListMutiLanguageInfo();
        }

        public readonly DAL.MultiLanguage MutiLang = new DAL.MultiLanguage();
    }
}
