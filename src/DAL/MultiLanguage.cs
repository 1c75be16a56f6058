/*
 * Reads every row of T_LANG_LIST through LiteDB and maps each row into a MultiLanguageInfo with
 * GetInfoByReader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VALRELIO.Services.GSqlWraper;
using VALRELIO.Services.Lang.Model;

namespace VALRELIO.Services.Lang.DAL
{
    internal class MultiLanguage
    {
        /// <summary>
        /// 获取多语言列表
        /// </summary>
        /// <returns></returns>
        public List<MultiLanguageInfo> GetListMutiLanguageInfo()
        {
            const string sql = "SELECT F_LANG_ID, F_ENGLISH_NAME, F_NATIVE_NAME, F_SIMPLE_NAME, F_IS_WORK_LANG FROM T_LANG_LIST";
            return LiteDB.ExecuteAndGetInstanceList<MultiLanguageInfo>(sql, GetInfoByReader);
        }

        /// <summary>
        /// Text columns go through ToString, so a database null becomes an empty string. A null in
        /// the ID or in the work-language flag makes Convert throw InvalidCastException.
        /// </summary>
        private void GetInfoByReader(IDataReader dr, MultiLanguageInfo info)
        {
            info.LangID = Convert.ToInt32((dr)["F_LANG_ID"]);
            info.EnglishName = (dr)["F_ENGLISH_NAME"].ToString();
            info.NativeName = (dr)["F_NATIVE_NAME"].ToString();
            info.SimpleName = (dr)["F_SIMPLE_NAME"].ToString();
            info.IsDefaultWorkLang = Convert.ToBoolean((dr)["F_IS_WORK_LANG"]);
        }
    }
}
