/*
 * Keeps the user's selected company and serves its locally stored resources: accounts, bank
 * accounts, customers, suppliers, tax codes and similar lists. GetCompaniesAsync fetches companies
 * from the remote provider, falling back to the local copy, and keeps them for a limited time.
 * SetSelectedCompanyAndRefreshResourcesAsync must pick from that list before the time runs out. It
 * may migrate legacy transactions and synchronize the dataset, then persists the choice and raises
 * a CompanySelected event. Resource getters read from the repository for the selected company,
 * optionally filtering by base currency and by the regional schema's transaction filters.
 */
using BraviNor.Core.Common;
using BraviNor.Core.ExtensionMethods;
using BraviNor.Core.Interfaces;
using BraviNor.Core.Model;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.DataAccess.Legacy;
using BraviNor.DataAccess.Legacy.Interfaces;
using BraviNor.DataAccess.Remote;
using BraviNor.DataAccess.Remote.Interfaces;
using BraviNor.Localization;
using BraviNor.Localization.Interfaces;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.DomainEvent;
using BraviNor.Model.DomainEvent.Event;
using BraviNor.Model.Exception;
using BraviNor.Model.Resource;
using Company = BraviNor.Model.Company;
using BraviNor.Model.Schema;
using BraviNor.Model.State;
using BraviNor.Model.Transaction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BraviNor.Core
{
    /// <summary>
    /// Holds the company selection window per instance, while the loaded application state and
    /// selected company are held in a static cache shared by every instance.
    /// </summary>
    public class ResourceService : IResourceService, IApplicationStateProvider
    {
        private static readonly TimeSpan _DefaultCompanySelectionExpiry = TimeSpan.FromMinutes(15);

        private readonly IDataRepository _dataRepository;
        private readonly ICompanyProvider _companyProvider;
        private readonly IDatasetSynchronizer _datasetSynchronizer;
        private readonly ISchemaProvider _schemaProvider;
        private readonly IDatasetMigrator _datasetMigrator;
        private readonly TimeSpan _companySelectionExpiration;
        /// <summary>
        /// Null until GetCompaniesAsync has cached a non-empty list; selection fails while it is
        /// null or its instance has expired.
        /// </summary>
        private ExpiringInstance<AccessibleCompanies> _companySelection;
        /// <summary>
        /// Static, so it survives across instances; only ClearCachedState resets it, which forces
        /// the next access to reload the persisted state.
        /// </summary>
        private static CachedApplicationState _cachedState;

        //Constructor created to allow for unit testing
        public ResourceService()
            : this(new DataRepository(new StorageHandler()),
                  new CompanyProvider(),
                  new DatasetSynchronizer(),
                  new SchemaProvider(),
                  new DatasetMigrator())
        { }

        /// <summary>
        /// Each dependency is required and throws ArgumentNullException when null; a null
        /// expiration falls back to the 15 minute default.
        /// </summary>
        public ResourceService(
            IDataRepository dataRepository,
            ICompanyProvider companyProvider,
            IDatasetSynchronizer datasetSynchronizer,
            ISchemaProvider schemaProvider,
            IDatasetMigrator datasetMigrator,
            TimeSpan? companySelectionExpiration = null)
        {
            _dataRepository = dataRepository ?? throw new ArgumentNullException(nameof(dataRepository));
            _companyProvider = companyProvider ?? throw new ArgumentNullException(nameof(companyProvider));
            _datasetSynchronizer = datasetSynchronizer ?? throw new ArgumentNullException(nameof(datasetSynchronizer));
            _schemaProvider = schemaProvider ?? throw new ArgumentNullException(nameof(schemaProvider));
            _datasetMigrator = datasetMigrator ?? throw new ArgumentNullException(nameof(datasetMigrator));
            _companySelectionExpiration = companySelectionExpiration ?? _DefaultCompanySelectionExpiry;
        }

        /// <summary>
        /// Resets the shared cache, so the next CachedState access reads the application state from
        /// the repository again and re-resolves the selected company.
        /// </summary>
        public static void ClearCachedState()
        {
            _cachedState = null;
        }

        /// <summary>
        /// Lazily loads the persisted application state on first access and blocks until the
        /// repository answers; a null result becomes a fresh ApplicationState, so PersistedState is
        /// not null after the first load.
        /// </summary>
        private CachedApplicationState CachedState
        {
            get
            {
                if (_cachedState == null)
                {
                    var state = Task.Run(async () => await _dataRepository.SelectApplicationStateAsync());
                    _cachedState = new CachedApplicationState { PersistedState = state.Result ?? new ApplicationState() };
                }

                return _cachedState;
            }
        }

        /// <summary>
        /// Resolves the company on first need by matching Group.Id against the persisted identifier
        /// in the locally cached company list; if nothing matches, it stays null and the lookup is
        /// repeated on the next access.
        /// </summary>
        public Company SelectedCompany
        {
            get
            {
                if (CachedState.SelectedCompany == null && CachedState.PersistedState?.SelectedCompanyIdentifier != null)
                {
                    CachedState.SelectedCompany = _dataRepository.SelectCompaniesAsync().GetAwaiter().GetResult()
                        ?.Where(comp => comp.Group.Id == CachedState.PersistedState.SelectedCompanyIdentifier.Id)
                        .FirstOrDefault();
                }

                return CachedState.SelectedCompany;
            }
        }

        /// <summary>
        /// Null whenever no company is selected, rather than throwing.
        /// </summary>
        public string SelectedSchema => SelectedCompany?.SchemaName;

        /// <summary>
        /// The authContext check comes first because evaluating SelectedCompany may query the
        /// repository; any synchronizer failure is wrapped, while a successful call returns the
        /// synchronizer's own result.
        /// </summary>
        public async Task<bool> RefreshResourcesAsync(AuthenticationContext authContext)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException(nameof(authContext));
            }
            else if (SelectedCompany == null)
            {
                throw new NoCompanySelectedException();
            }

            try
            {
                return await _datasetSynchronizer.SynchronizeDatasetAsync(authContext, SelectedCompany);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to refresh resources", e);
            }
        }

        public async Task<bool> SetSelectedCompanyAndRefreshResourcesAsync(AuthenticationContext authContext, CompanySelection selectedCompany)
        {
            if (authContext == null)
            {
                throw new ArgumentNullException(nameof(authContext));
            }
            else if (selectedCompany == null)
            {
                throw new ArgumentNullException(nameof(selectedCompany));
            }

            // A missing list means GetCompaniesAsync was never called successfully or its expiry
            // has passed; either way the caller must fetch companies again.
            var companies = _companySelection?.GetInstance();
            if (companies == null)
            {
                throw new CompanySelectionExpiredException();
            }

            // Only companies from the cached list can be chosen, matched on Group.Id, so an id the
            // user did not receive from GetCompaniesAsync is rejected.
            var company = companies.Companies.FirstOrDefault(comp => comp.Group.Id == selectedCompany.Group.Id);
            if (company == null)
            {
                throw new ArgumentException("Invalid company", nameof(selectedCompany));
            }

            try
            {
                //On the first launch of the app after upgrading we need to check if there are any legacy
                //transactions from prior versions and migrate them to the new format
                if (companies.FromLocalStorage == false)
                {
                    // Runs before synchronizing so legacy transactions are converted before the
                    // fresh dataset is written.
                    bool migrated = await AttemptToMigrateLegacyTransactionsOnFirstLaunchSinceUpgrade();

                    await _datasetSynchronizer.SynchronizeDatasetAsync(authContext, company);

                    // Caches the company for offline use only when the migration step reported
                    // success; when the list came from local storage the company is already
                    // cached.
                    if (migrated) await UpsertCachedCompanyForOfflineUse(company);
                }

                // Runs for both online and offline lists, after any synchronization, so the choice
                // is persisted only once the earlier steps have succeeded.
                await SetSelectedCompany(company);

                return true;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to set selected company", e);
            }
        }

        /// <summary>
        /// Remote companies take priority; a remote failure yields null and falls back to the local
        /// cache. A remote empty list raises NoCompaniesFoundException, which the filter lets
        /// through unwrapped, while an empty cache raises NoCachedCompaniesFoundException, which
        /// gets wrapped.
        /// </summary>
        public async Task<IEnumerable<CompanySelection>> GetCompaniesAsync(AuthenticationContext authContext)
        {
            try
            {
                var companies = await AttemptToGetRemoteCompanies(authContext);
                if (companies != null)
                {
                    // Done before caching the selection so local copies of companies the user has
                    // lost access to are dropped first.
                    await AttemptToPurgeInnaccessibleCachedCompanies(companies);

                    return companies.Any()
                        ? CacheAccessibleCompaniesAndReturnSelection(companies)
                        : throw new NoCompaniesFoundException();
                }

                companies = await _dataRepository.SelectCompaniesAsync();
                return companies != null && companies.Any()
                    ? CacheAccessibleCompaniesAndReturnSelection(companies, true)
                    : throw new NoCachedCompaniesFoundException();
            }
            catch (Exception e) when (!(e is NoCompaniesFoundException))
            {
                throw new ApplicationException("Failed to retrieve companies", e);
            }
        }

        /// <summary>
        /// Every account filter in the transaction schema must be satisfied; a null or empty filter
        /// list leaves the accounts unfiltered after currency filtering.
        /// </summary>
        public async Task<IEnumerable<Account>> GetAccountsAsync(TransactionType transactionType) => await GetCurrencyMappedResourcesAsync<Account>(
            schema => schema.DefaultCurrencyFilters?.Account ?? false,
            (schema, resources) =>
            {
                var txnSchema = schema.GetTransaction(transactionType);

                if (txnSchema.AccountFilters?.Any() ?? false)
                {
                    resources = resources.Where(res => txnSchema.AccountFilters.All(filter => filter.IsSatisfiedBy(res)));
                }

                return resources;
            });

        /// <summary>
        /// Same shape as GetAccountsAsync but uses the schema's bank filters and bank account
        /// currency flag.
        /// </summary>
        public async Task<IEnumerable<BankAccount>> GetBankAccountsAsync(TransactionType transactionType) => await GetCurrencyMappedResourcesAsync<BankAccount>(
            schema => schema.DefaultCurrencyFilters?.BankAccount ?? false,
            (schema, resources) =>
            {
                var txnSchema = schema.GetTransaction(transactionType);

                if (txnSchema.BankFilters?.Any() ?? false)
                {
                    resources = resources.Where(res => txnSchema.BankFilters.All(filter => filter.IsSatisfiedBy(res)));
                }

                return resources;
            });

        public async Task<IEnumerable<CostCategory>> GetCostCategoriesAsync() => await GetResourcesAsync<CostCategory>();

        public async Task<IEnumerable<Customer>> GetCustomersAsync() => await GetCurrencyMappedResourcesAsync<Customer>(
            schema => schema.DefaultCurrencyFilters?.Customer ?? false);

        public async Task<IEnumerable<Division>> GetDivisionsAsync() => await GetResourcesAsync<Division>();

        public async Task<IEnumerable<Project>> GetProjectsAsync() => await GetResourcesAsync<Project>();

        public async Task<IEnumerable<Supplier>> GetSuppliersAsync() => await GetCurrencyMappedResourcesAsync<Supplier>(
            schema => schema.DefaultCurrencyFilters?.Supplier ?? false);

        public async Task<IEnumerable<TaxCode>> GetTaxCodesAsync() => await GetResourcesAsync<TaxCode>();

        /// <summary>
        /// Loads the schema for the selected company and applies the currency filter before any
        /// additional filtering. The currency filter applies only when the schema flag is on and
        /// the company has a non-blank base currency. With base currency EUR, a resource in USD is
        /// dropped, and so is one marked eur, because the invariant-culture comparison is
        /// case-sensitive.
        /// </summary>
        private async Task<IEnumerable<TResource>> GetCurrencyMappedResourcesAsync<TResource>(
            Func<RegionalSchema, bool> applyCurrencyFiltering,
            Func<RegionalSchema, IEnumerable<TResource>, IEnumerable<TResource>> applyAdditionalFiltering = null)
                where TResource : ResourceBase, ICurrencyMappedResource, new()
        {
            return await GetResourcesAsync<TResource>(async resources =>
            {
                var schema = await _schemaProvider.GetSchemaAsync(SelectedCompany);
                if (applyCurrencyFiltering(schema) && !string.IsNullOrWhiteSpace(SelectedCompany.Resource.BaseCurrency))
                {
                    resources = resources.Where(resource =>
                        string.Equals(resource.Currency, SelectedCompany.Resource.BaseCurrency, StringComparison.InvariantCulture));
                }

                if (applyAdditionalFiltering != null)
                {
                    resources = applyAdditionalFiltering(schema, resources);
                }

                return resources;
            });
        }

        /// <summary>
        /// Every resource getter ends here and needs a selected company first; repository or filter
        /// failures are wrapped with the resource type's name.
        /// </summary>
        private async Task<IEnumerable<TResource>> GetResourcesAsync<TResource>(Func<IEnumerable<TResource>, Task<IEnumerable<TResource>>> applyFiltering = null) where TResource : ResourceBase, new()
        {
            if (SelectedCompany == null)
            {
                throw new NoCompanySelectedException();
            }

            try
            {
                var resources = await _dataRepository.SelectCompanyResourcesAsync<TResource>(SelectedCompany);

                return applyFiltering != null ? await applyFiltering(resources) : resources;
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to read resources of type : " + typeof(TResource).Name, e);
            }
        }

        /// <summary>
        /// The constructor rejects a null or empty list; callers only build it after checking that
        /// the list has items.
        /// </summary>
        private class AccessibleCompanies
        {
            public AccessibleCompanies(IEnumerable<Company> companies, bool fromLocalStorage = false)
            {
                FromLocalStorage = fromLocalStorage;
                // FromLocalStorage is set before this check, but a failed check discards the whole
                // object.
                if (companies == null || !companies.Any())
                {
                    throw new ArgumentNullException(nameof(companies));
                }

                Companies = companies;
            }

            public bool FromLocalStorage { get; private set; }
            public IEnumerable<Company> Companies { get; private set; }
        }

        /// <summary>
        /// Pairs the persisted state with the resolved company so the company lookup happens once
        /// per cache load.
        /// </summary>
        private class CachedApplicationState
        {
            public ApplicationState PersistedState { get; set; }
            public Company SelectedCompany { get; set; }
        }

        /// <summary>
        /// Keeps only cached companies whose Group.Id is still in the accessible list. For example,
        /// with three cached and two still accessible, those two are saved; with none removed,
        /// nothing is written. Failures are ignored.
        /// </summary>
        private async Task AttemptToPurgeInnaccessibleCachedCompanies(IEnumerable<Company> accessibleCompanies)
        {
            try
            {
                var cachedCompanies = await _dataRepository.SelectCompaniesAsync();
                if (cachedCompanies != null)
                {
                    var accessibleCached = cachedCompanies.Where(cached =>
                        accessibleCompanies.Any(comp => comp.Group.Id == cached.Group.Id));

                    if (accessibleCached.Count() < cachedCompanies.Count())
                    {
                        await _dataRepository.SaveCompaniesAsync(accessibleCached);
                    }
                }
            }
            catch (Exception)
            {
                //The use of cached companies can always be determined later on, so do no fail here.
            }
        }

        /// <summary>
        /// Returns null on any provider failure, which GetCompaniesAsync tells apart from an empty
        /// list to decide whether to fall back to the local cache.
        /// </summary>
        private async Task<IEnumerable<Company>> AttemptToGetRemoteCompanies(AuthenticationContext context)
        {
            try
            {
                return await _companyProvider.GetCompaniesAsync(context);
            }
            catch (Exception)
            {
                //if no companies were retrieved it will be evident later on, so do not fail here.
            }

            return null;
        }

        //Cache the list of companies accessible for the current user and return a local selection object.
        //We need a local cache to maintain the company list in case the startup state needs to be reloaded
        //prior to the user completeing an action that requires company listing (ex: company selection)
        private IEnumerable<CompanySelection> CacheAccessibleCompaniesAndReturnSelection(
            IEnumerable<Company> accessibleCompanies, bool fromLocalStorage = false)
        {
            _companySelection = new ExpiringInstance<AccessibleCompanies>(
                new AccessibleCompanies(accessibleCompanies, fromLocalStorage), _companySelectionExpiration);
            // The list is sorted by Name before it is returned to the caller.
            return accessibleCompanies.ToCompanySelection().ToList().OrderBy(comp => comp.Name);
        }

        /// <summary>
        /// Puts the given company first, followed by the cached companies with other Group.Id
        /// values, so an existing entry is replaced rather than duplicated. For example, cached A
        /// and B plus upserted B gives the new B, then A.
        /// </summary>
        private async Task UpsertCachedCompanyForOfflineUse(Company company)
        {
            try
            {
                var updatedCompanies = new List<Company> { company };

                var cachedCompanies = await _dataRepository.SelectCompaniesAsync();
                if (cachedCompanies != null && cachedCompanies.Any())
                {
                    updatedCompanies.AddRange(cachedCompanies.Where(cached => cached.Group.Id != company.Group.Id));
                }

                await _dataRepository.SaveCompaniesAsync(updatedCompanies);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Failed to update cached company list", e);
            }
        }

        /// <summary>
        /// Changes the in-memory persisted state before saving it, so the cached copy and the
        /// stored copy hold the same object's values after a successful save.
        /// </summary>
        private async Task MutatePersistedState(Action<ApplicationState> mutateState)
        {
            mutateState(CachedState.PersistedState);
            await _dataRepository.SaveApplicationStateAsync(CachedState.PersistedState);
        }

        /// <summary>
        /// Persists the identifier, then updates the cache, then raises the event, so handlers
        /// reading SelectedCompany already see the new company.
        /// </summary>
        private async Task SetSelectedCompany(Company company)
        {
            await MutatePersistedState(state => state.SelectedCompanyIdentifier = company.Group);
            CachedState.SelectedCompany = company;

            DomainEvents.Raise(new CompanySelected(company));
        }

        /// <summary>
        /// Returns true both when migration ran and when it was skipped because companies were
        /// already cached.
        /// </summary>
        private async Task<bool> AttemptToMigrateLegacyTransactionsOnFirstLaunchSinceUpgrade()
        {
            try
            {
                var companies = await _dataRepository.SelectCompaniesAsync();
                if (companies == null || !companies.Any())
                {
                    // Only an empty or missing cached company list triggers the legacy migration;
                    // once any company has been cached, later selections skip it. Any failure here
                    // gives false, so selection proceeds but the company list is not cached and the
                    // migration runs again next time.
                    await _datasetMigrator.AttemptToMigrateLegacyTransactionsAsync();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
