/*
 * Contract for converting resource SDK types into the application's own model. Each
 * TranslateToModel overload asynchronously maps one collection of SDK entities to the matching
 * model type. A separate synchronous method turns SDK transaction metadata into a transaction
 * schema.
 */
using BraviNor.Model.Resource;
using BraviNor.Model.Resource.Metadata;
using SDKModel = RalreTia.Services.Resource.Core.Model;
using SDKResourceModel = RalreTia.Services.Resource.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BraviNor.DataAccess.Remote.Resource.Interfaces
{
    public interface IResourceTranslator
    {
        /// <summary>
        /// Overloads are chosen by the argument's element type, so the SDKModel and
        /// SDKResourceModel aliases decide which one a call binds to. Setting comes from the core
        /// model namespace and the rest from the resource model namespace, and some names change in
        /// mapping, for example Bank to BankAccount and Tax to TaxCode.
        /// </summary>
        Task<IEnumerable<Setting>> TranslateToModel(IEnumerable<SDKModel.Setting> collectionPage);
        Task<IEnumerable<Company>> TranslateToModel(IEnumerable<SDKResourceModel.Company> collectionPage);
        Task<IEnumerable<Customer>> TranslateToModel(IEnumerable<SDKResourceModel.Customer> collectionPage);
        Task<IEnumerable<Supplier>> TranslateToModel(IEnumerable<SDKResourceModel.Supplier> collectionPage);
        Task<IEnumerable<Account>> TranslateToModel(IEnumerable<SDKResourceModel.Account> collectionPage);
        Task<IEnumerable<BankAccount>> TranslateToModel(IEnumerable<SDKResourceModel.Bank> collectionPage);
        Task<IEnumerable<Division>> TranslateToModel(IEnumerable<SDKResourceModel.Division> collectionPage);
        Task<IEnumerable<Project>> TranslateToModel(IEnumerable<SDKResourceModel.Project> collectionPage);
        Task<IEnumerable<CostCategory>> TranslateToModel(IEnumerable<SDKResourceModel.Cost> collectionPage);
        Task<IEnumerable<TaxCode>> TranslateToModel(IEnumerable<SDKResourceModel.Tax> collectionPage);
        Task<IEnumerable<VerbResponse>> TranslateToModel(IEnumerable<SDKResourceModel.VerbResponse> collectionPage);
        TransactionSchemaMetadata TranslateToTransactionSchema(SDKResourceModel.MetaData.Transaction transactionMetadata);
    }
}
