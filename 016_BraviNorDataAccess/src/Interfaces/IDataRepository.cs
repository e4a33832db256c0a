/*
 * Declares the async persistence contract for application state and per-company data: the company
 * list, resource metadata, typed resources, the transaction schema and transactions. Each kind has
 * a select that returns the data and a save that reports success as a bool, alongside a delete of
 * a file by name. Transactions can be addressed either by a Company or by a nested identifier type
 * of Company.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Model;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Company;
using BraviNor.Model.Resource.Metadata;
using BraviNor.Model.State;
using BraviNor.Model.Transaction;

namespace BraviNor.DataAccess.Interfaces
{
	public interface IDataRepository
	{
		//Main database
		Task<bool> DeleteFileAsync(string fileName);
		Task<ApplicationState> SelectApplicationStateAsync();
		Task<bool> SaveApplicationStateAsync(ApplicationState applicationState);

		//Companies
		Task<IEnumerable<Company>> SelectCompaniesAsync();
		Task<bool> SaveCompaniesAsync(IEnumerable<Company> companies);

		//Company Resource Metadata
		Task<IEnumerable<ResourceMetadata>> SelectResourceMetadataAsync(Company company);
		Task<bool> SaveResourceMetadataAsync(Company company, IEnumerable<ResourceMetadata> metadata);

		//Company Resource
		Task<IEnumerable<TResource>> SelectCompanyResourcesAsync<TResource>(Company company) where TResource : ResourceBase, new();
		/// <summary>
		/// TResource must derive from ResourceBase and have a parameterless constructor, so one
		/// select/save pair covers every resource type.
		/// </summary>
		Task<bool> SaveCompanyResourcesAsync<TResource>(Company company, IEnumerable<TResource> resources) where TResource : ResourceBase, new();

		//Company Transaction Schemas
		Task<TransactionSchemaMetadata> SelectTransactionSchemaAsync(Company company);
		Task<bool> SaveTransactionSchemaAsync(Company company, TransactionSchemaMetadata transactionSchema);

		//Company Transactions
		Task<IEnumerable<TransactionBase>> SelectCompanyTransactionsAsync(Company company);
		Task<IEnumerable<TransactionBase>> SelectCompanyTransactionsAsync(Company.MicrosoftGroupIdentifier company);
		Task<bool> SaveCompanyTransactionsAsync(Company company, IEnumerable<TransactionBase> transactions);
		Task<bool> SaveCompanyTransactionsAsync(Company.MicrosoftGroupIdentifier company, IEnumerable<TransactionBase> transactions);
	}
}
