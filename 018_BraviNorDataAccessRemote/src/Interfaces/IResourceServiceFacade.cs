/*
 * Single entry point for remote resource calls, each taking a resource authentication context. It
 * reads companies, resource sets, the transaction schema and settings, uploads image-only or
 * ledger transactions, and checks for the capture role.
 */
using BraviNor.Model.Authentication;
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.Transaction;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote.Interfaces
{
    public interface IResourceServiceFacade
    {
        Task<IEnumerable<Company>> GetCompaniesAsync(ResourceAuthenticationContext authContext);
        /// <summary>
        /// TModel must be a ResourceBase type with a parameterless constructor, and the caller
        /// supplies the sync state with each call.
        /// </summary>
        Task<ResourceSet<TModel>> GetResourcesAsync<TModel>(ResourceAuthenticationContext authContext, ResourceSyncState syncState) where TModel : ResourceBase, new();
        Task<TransactionSchemaMetadata> GetTransactionSchemaAsync(ResourceAuthenticationContext authContext);
        Task<IEnumerable<Setting>> GetSettingsAsync(ResourceAuthenticationContext authContext);
        Task<bool> UploadCompanyImageAsync(ResourceAuthenticationContext authContext, ImageOnlyTransaction transaction);
        Task<bool> UploadCompanyTransactionAsync(ResourceAuthenticationContext authContext, LedgerTransaction transaction, BraviNor.Model.Company company);
        Task<bool> HasCaptureRoleAsync(ResourceAuthenticationContext authContext);
    }
}
