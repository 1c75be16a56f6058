/*
 * Adds the domain-bound and bulk operations of the resource string manager. A manager can carry
 * one resource domain ID, set only through the constructor. Each Domain method forwards that
 * stored ID to the matching general method of ResourceString. Delete without a language and the
 * two batch methods go straight to the shared data-access object.
 */
using System.Collections.Generic;
using VALRELIO.Services.Lang.Model;

namespace VALRELIO.Services.Lang.Bll
{
    /// <summary>
    /// 数据库的资源管理器，自我理解的版本
    /// </summary>
    internal partial class ResourceString : IDbResourceManager
    {
        /// <summary>
        /// Leaves the domain ID at its empty initial value, which every Domain method then passes
        /// on as it is.
        /// </summary>
        public ResourceString()
        {
        }

        public ResourceString(string resourceDomainID)
        {
            _resourceDomainID = resourceDomainID;
        }

        private string _resourceDomainID = "";

        public string ResourceDomainID
        {
            get { return _resourceDomainID; }
        }


        public IDbResourceStringInfo DomainGetResourceString(string stringID, int langID)
        {
            return GetResourceString(_resourceDomainID, stringID, langID);
        }
        public string DomainGetString(string stringID)
        {
            return GetString(_resourceDomainID, stringID);
        }

        public string DomainGetString(string stringID, int langID)
        {
            return GetString(_resourceDomainID, stringID, langID);
        }

        public System.Collections.Generic.List<VALRELIO.Services.Lang.Model.ResourceStringInfo> DomainGetResources(int langID)
        {
            return GetResources(_resourceDomainID, langID);
        }

        public bool DomainDelete(string stringID, int langID)
        {
            return Delete(_resourceDomainID, stringID, langID);
        }

        /// <summary>
        /// Removes the string from the domain in every language, unlike the three-argument Delete,
        /// which removes one language only.
        /// </summary>
        public bool Delete(string resDomainID, string stringID)
        {
            return langDAL.Delete(resDomainID, stringID);
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool BatchUpdate(List<ResourceStringInfo> list)
        {
            return  langDAL.BatchUpdate(list);
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public bool BatchInsert(List<ResourceStringInfo> list)
        {
            return langDAL.BatchInsert(list);

        }
    }
}
