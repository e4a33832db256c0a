/*
 * Contract for reference data tied to the selected company, which it exposes by extending the
 * selected-company provider. Companies are listed per authentication context, and accounts and
 * bank accounts are filtered by transaction type. The other lookups take no arguments at all.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraviNor.Core.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.Resource;
using BraviNor.Model.Transaction;

namespace BraviNor.Core.Interfaces
{
    public interface IResourceService : IApplicationStateProvider
    {
        Task<IEnumerable<CompanySelection>> GetCompaniesAsync(AuthenticationContext authContext);
        Task<IEnumerable<Account>> GetAccountsAsync(TransactionType transactionType);
        Task<IEnumerable<BankAccount>> GetBankAccountsAsync(TransactionType transactionType);
        Task<IEnumerable<CostCategory>> GetCostCategoriesAsync();
        Task<IEnumerable<Customer>> GetCustomersAsync();
        Task<IEnumerable<Division>> GetDivisionsAsync();
        Task<IEnumerable<Project>> GetProjectsAsync();
        Task<IEnumerable<Supplier>> GetSuppliersAsync();
        Task<IEnumerable<TaxCode>> GetTaxCodesAsync();
        Task<bool> RefreshResourcesAsync(AuthenticationContext authContext);
        /// <summary>
        /// Combines changing the selected company with a resource refresh in one call, both under
        /// the given authentication context.
        /// </summary>
        Task<bool> SetSelectedCompanyAndRefreshResourcesAsync(AuthenticationContext authContext, CompanySelection selectedCompany);
    }
}
