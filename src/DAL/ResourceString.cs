/*
 * Reads and writes rows of T_LANG_RESSTRING, keyed by resource domain ID, string ID and language
 * ID, through LiteDB. Every statement is parameterized: a callback adds each value by name, and
 * the language ID is always sent as a string. Write methods report true when the returned affected
 * count is above zero. The batch methods build one statement per item into a single command text
 * and number the parameter names by list position, so all items share one parameter set. Reads map
 * rows with GetInfoByReader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using VALRELIO.Services.GSqlWraper;
using VALRELIO.Services.Lang.Model;
using System.Data.SqlClient;

namespace VALRELIO.Services.Lang.DAL
{
    internal class ResourceString
    {
        /// <summary>
        /// Writes all seven columns, including the default value and the default description.
        /// </summary>
        public bool Insert(IDbResourceStringInfo info)
        {

            // Placeholders carry a colon prefix in the SQL, while the callback adds the names
            // without it.
            string sql = @"INSERT INTO  T_LANG_RESSTRING ( F_RESDOMAIN_ID  , F_STRINGID , F_LANG_ID , F_VALUE  , F_DESC , F_DEFAULT_VAULE  , F_DEFAULT_DESC ) VALUES(:F_RESDOMAIN_ID, :F_STRINGID,:F_LANG_ID,:F_VALUE,:F_DESC, :F_DEFAULT_VAULE, :F_DEFAULT_DESC)";
            return LiteDB.ExecuteNonQuery(sql, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, info.LangResDomainID);
                p.AddWithValue("F_STRINGID", DbType.String, info.StringID);
                p.AddWithValue("F_LANG_ID", DbType.String, info.LangID.ToString());
                p.AddWithValue("F_VALUE", DbType.String, info.ResValue);
                p.AddWithValue("F_DESC", DbType.String, info.ResDesc);
                p.AddWithValue("F_DEFAULT_VAULE", DbType.String, info.DefaultValue);
                p.AddWithValue("F_DEFAULT_DESC", DbType.String, info.DefaultDesc);
            }) > 0;

        }

        /// <summary>
        /// Fills only the domain, string ID, language, value and description, leaving the default
        /// value and default description columns out of the statement.
        /// </summary>
        public bool BatchInsert(List<ResourceStringInfo> list)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                // Index i is appended to every parameter name, so for two items the text holds
                // :F_VALUE0 and :F_VALUE1, matched by the names added below.
                sql.AppendFormat(@"INSERT INTO  T_LANG_RESSTRING ( F_RESDOMAIN_ID  , F_STRINGID , F_LANG_ID , F_VALUE  , F_DESC ) VALUES(:F_RESDOMAIN_ID{0}  , :F_STRINGID{0} , :F_LANG_ID{0} , :F_VALUE{0}  , :F_DESC{0});", i);

            }
            return LiteDB.ExecuteNonQuery(sql.ToString(), p =>
            {
                // Must walk the list in the same order and count as the loop that builds the text,
                // or a placeholder would lack its value.
                for (int i = 0; i < list.Count; i++)
                {
                    p.AddWithValue("F_RESDOMAIN_ID" + i, DbType.String,
                                   list[i].LangResDomainID);
                    p.AddWithValue("F_STRINGID" + i, DbType.String, list[i].StringID);
                    p.AddWithValue("F_LANG_ID" + i, DbType.String, list[i].LangID.ToString());
                    p.AddWithValue("F_VALUE" + i, DbType.String, list[i].ResValue);
                    p.AddWithValue("F_DESC" + i, DbType.String, list[i].ResDesc);
                }

            }) > 0;
        }

        /// <summary>
        /// Each item updates its own row: domain, string ID and language.
        /// </summary>
        public bool BatchUpdate(List<ResourceStringInfo> list)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                sql.AppendFormat(
                    @"UPDATE  T_LANG_RESSTRING  SET  F_VALUE  = :F_VALUE{0}, F_DESC  = :F_DESC{0} WHERE F_RESDOMAIN_ID=:F_RESDOMAIN_ID{0} and F_STRINGID=:F_STRINGID{0} and F_LANG_ID=:F_LANG_ID{0};",
                    i);

            }
            // The result is true as soon as the returned count is positive, so it does not show
            // whether each item matched a row.
            return LiteDB.ExecuteNonQuery(sql.ToString(), p =>
            {
                for (int i = 0; i < list.Count; i++)
                {
                    p.AddWithValue("F_RESDOMAIN_ID" + i, DbType.String, list[i].LangResDomainID);
                    p.AddWithValue("F_STRINGID" + i, DbType.String, list[i].StringID);
                    p.AddWithValue("F_LANG_ID" + i, DbType.String, list[i].LangID.ToString());
                    p.AddWithValue("F_VALUE" + i, DbType.String, list[i].ResValue);
                    p.AddWithValue("F_DESC" + i, DbType.String, list[i].ResDesc);
                }

            }) > 0;
        }



        /// <summary>
        /// Unlike BatchUpdate, also overwrites the default value and default description. The key
        /// columns are used only to find the row.
        /// </summary>
        public bool Update(IDbResourceStringInfo info)
        {
            string sql = "UPDATE  T_LANG_RESSTRING  SET  F_VALUE  = :F_VALUE, F_DESC  = :F_DESC, F_DEFAULT_VAULE  = :F_DEFAULT_VAULE, F_DEFAULT_DESC  = :F_DEFAULT_DESC WHERE F_RESDOMAIN_ID=:F_RESDOMAIN_ID and F_STRINGID=:F_STRINGID and F_LANG_ID=:F_LANG_ID";
            return LiteDB.ExecuteNonQuery(sql, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, info.LangResDomainID);
                p.AddWithValue("F_STRINGID", DbType.String, info.StringID);
                p.AddWithValue("F_LANG_ID", DbType.String, info.LangID.ToString());
                p.AddWithValue("F_VALUE", DbType.String, info.ResValue);
                p.AddWithValue("F_DESC", DbType.String, info.ResDesc);
                p.AddWithValue("F_DEFAULT_VAULE", DbType.String, info.DefaultValue);
                p.AddWithValue("F_DEFAULT_DESC", DbType.String, info.DefaultDesc);
            }) > 0;
        }

        /// <summary>
        /// Removes one language's row for the string, while the two-argument Delete below removes
        /// it in every language.
        /// </summary>
        public bool Delete(string resDomainID, string stringID, int langID)
        {
            string sql = "DELETE FROM  T_LANG_RESSTRING  where F_RESDOMAIN_ID=:F_RESDOMAIN_ID and F_STRINGID=:F_STRINGID and F_LANG_ID=:F_LANG_ID";
            return LiteDB.ExecuteNonQuery(sql, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, resDomainID);
                p.AddWithValue("F_STRINGID", DbType.String, stringID);
                p.AddWithValue("F_LANG_ID", DbType.String, langID.ToString());
            }) > 0;
        }

        /// <summary>
        /// Reads one row by the full key, which Bll.ResourceString hands out as an
        /// IDbResourceStringInfo.
        /// </summary>
        public ResourceStringInfo GetSingleLanguageInfo(string resDomainID, string stringID, int langID)
        {
            string sql = @"SELECT  F_RESDOMAIN_ID  , F_STRINGID , F_LANG_ID , F_VALUE , F_DESC , F_DEFAULT_VAULE , F_DEFAULT_DESC  FROM   T_LANG_RESSTRING  where F_RESDOMAIN_ID=:F_RESDOMAIN_ID and F_STRINGID=:F_STRINGID and F_LANG_ID=:F_LANG_ID";
            return LiteDB.ExecuteAndGetInstance<ResourceStringInfo>(sql, GetInfoByReader, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, resDomainID);
                p.AddWithValue("F_STRINGID", DbType.String, stringID);
                p.AddWithValue("F_LANG_ID", DbType.String, langID.ToString());
            });
        }

        /// <summary>
        /// Text columns use ToString, so a database null arrives as an empty string. Only F_LANG_ID
        /// goes through Convert.ToInt32, which throws InvalidCastException on null.
        /// </summary>
        private void GetInfoByReader(IDataReader dr, ResourceStringInfo info)
        {
            info.LangResDomainID = (dr)["F_RESDOMAIN_ID"].ToString();
            info.StringID = (dr)["F_STRINGID"].ToString();
            info.LangID = Convert.ToInt32((dr)["F_LANG_ID"]);
            info.ResValue = (dr)["F_VALUE"].ToString();
            info.ResDesc = (dr)["F_DESC"].ToString();
            info.DefaultValue = (dr)["F_DEFAULT_VAULE"].ToString();
            info.DefaultDesc = (dr)["F_DEFAULT_DESC"].ToString();
        }

        /// <summary>
        /// Returns every string of one domain in one language, and the business layer filters this
        /// list by string ID in memory.
        /// </summary>
        public List<ResourceStringInfo> GetListLanguageInfo(string resDomainID, int langID)
        {

            string sql = @"SELECT  F_RESDOMAIN_ID  , F_STRINGID , F_LANG_ID , F_VALUE , F_DESC , F_DEFAULT_VAULE , F_DEFAULT_DESC  FROM   T_LANG_RESSTRING  where F_RESDOMAIN_ID=:F_RESDOMAIN_ID and  F_LANG_ID=:F_LANG_ID";
            return LiteDB.ExecuteAndGetInstanceList<ResourceStringInfo>(sql, GetInfoByReader, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, resDomainID);
                p.AddWithValue("F_LANG_ID", DbType.String, langID.ToString());
            });
        }

        /// <summary>
        /// Has no language condition, so the row for the string ID is deleted in every language.
        /// </summary>
        public bool Delete(string resDomainID, string stringID)
        {
            string sql = "DELETE FROM  T_LANG_RESSTRING  where F_RESDOMAIN_ID=:F_RESDOMAIN_ID and F_STRINGID=:F_STRINGID";
            return LiteDB.ExecuteNonQuery(sql, p =>
            {
                p.AddWithValue("F_RESDOMAIN_ID", DbType.String, resDomainID);
                p.AddWithValue("F_STRINGID", DbType.String, stringID);
            }) > 0;
        }
    }
}
