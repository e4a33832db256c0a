/*
 * Serves as the entry point for building resource requests. Each property getter builds a new
 * collection request builder for one resource kind and passes it this client, so every builder
 * sends its requests through the providers given to the constructor. Nothing is cached: reading a
 * property twice yields two independent builders, and state set on one builder never carries into
 * another. The client holds no per-request state of its own beyond what BaseClient keeps.
 */
using RalreTia.Services.Resource.Core;
using RalreTia.Services.Resource.Core.Request;
using RalreTia.Services.Resource.Model;

namespace RalreTia.Services.Resource.Request
{
    public class ServiceClient : BaseClient, IServiceClient
    {
        /// <summary>
        /// Both providers are passed unchanged to BaseClient, and this class keeps no copy. The
        /// builders created below receive nothing but the client itself.
        /// </summary>
        public ServiceClient(IResourceProvider provider, IArtefactProvider artefactProvider) : base(provider, artefactProvider)
        {
        }

        public IAccountCollectionRequestBuilder Accounts
        {
            // A fresh builder on every access keeps each query chain separate. For example,
            // client.Accounts used twice in one expression gives two unrelated builders.
            get { return new AccountCollectionRequestBuilder(this); }
        }

        public IAccountGroupCollectionRequestBuilder AccountGroups
        {
            get { return new AccountGroupCollectionRequestBuilder(this); }
        }

        public ICustomerCollectionRequestBuilder Customers
        {
            get { return new CustomerCollectionRequestBuilder(this); }
        }

        public IBankCollectionRequestBuilder Banks
        {
            get { return new BankCollectionRequestBuilder(this); }
        }

        public ISupplierCollectionRequestBuilder Suppliers
        {
            get { return new SupplierCollectionRequestBuilder(this); }
        }

        public ITransactionCollectionRequestBuilder Transactions
        {
            get { return new TransactionCollectionRequestBuilder(this); }
        }

        /// <summary>
        /// This name breaks the plural pattern of its siblings, so callers reach this builder as
        /// client.Entity.
        /// </summary>
        public IGenericEntityCollectionRequestBuilder Entity 
        {
            get { return new GenericEntityCollectionRequestBuilder(this); } 
        }

        public ICompanyCollectionRequestBuilder Companies
        {
            get { return new CompanyCollectionRequestBuilder(this); }
        }

        public IContactCollectionRequestBuilder Contacts
        {
            get { return new ContactCollectionRequestBuilder(this); }
        }

        public IChartOfAccountsCollectionRequestBuilder ChartOfAccounts
        {
            get { return new ChartOfAccountsCollectionRequestBuilder(this); }
        }

        public ICommunicationCollectionRequestBuilder Communications
        {
            get { return new CommunicationCollectionRequestBuilder(this); }
        }

        public ICostCollectionRequestBuilder Costs
        {
            get { return new CostCollectionRequestBuilder(this); }
        }

        public IDivisionCollectionRequestBuilder Divisions
        {
            get { return new DivisionCollectionRequestBuilder(this); }
        }

        public INoteCollectionRequestBuilder Notes
        {
            get { return new NoteCollectionRequestBuilder(this); }
        }

        public INotificationCollectionRequestBuilder Notifications
        {
            get { return new NotificationCollectionRequestBuilder(this); }
        }
        
        public IProjectCollectionRequestBuilder Projects
        {
            get { return new ProjectCollectionRequestBuilder(this); }
        }

        public ITaxCollectionRequestBuilder Taxes
        {
            get { return new TaxCollectionRequestBuilder(this); }
        }

        public IVerbRequestCollectionRequestBuilder VerbRequests
        {
            get { return new VerbRequestCollectionRequestBuilder(this); }
        }

        public IVerbResponseCollectionRequestBuilder VerbResponses
        {
            get { return new VerbResponseCollectionRequestBuilder(this); }
        }

        public ISettingCollectionRequestBuilder Settings
        {
            get { return new SettingCollectionRequestBuilder(this); }
        }
    }
}
