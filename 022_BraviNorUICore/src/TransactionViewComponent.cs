/*
 * Wraps a transaction model for binding and exposes its identity, state, parties, bank account and
 * image, while validity and the edit and delete checks are left to the model. Constructors resolve
 * any service not passed in through Xamarin.Forms DependencyService and reject a null transaction
 * or resource service. Subclasses read and write the shared _transaction field and check
 * IsReadonly, which only SetReadonlyStatus changes.
 */
using BraviNor.Core;
using BraviNor.Core.Interfaces;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Resource;
using BraviNor.Model.Schema;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Interfaces;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace BraviNor.UI.Core
{
    public class TransactionViewComponent<TModel> : BaseViewComponent, ITransactionInputModel where TModel : TransactionBase
    {
        #region Fields

        protected readonly TModel _transaction;
        protected readonly IResourceService _resourceService;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to false, so a component is editable until SetReadonlyStatus(true) is called.
        /// </summary>
        public bool IsReadonly { get; private set; }

        #endregion

        #region Contructor

        public TransactionViewComponent(TModel transaction) : this(transaction,
                                                                    DependencyService.Get<ITranslationService>(),
                                                                    DependencyService.Get<IResourceService>())
        { }

        public TransactionViewComponent(TModel transaction, IResourceService resourceService) : this(transaction,
                                                                                                        DependencyService.Get<ITranslationService>(),
                                                                                                        resourceService)
        { }

        public TransactionViewComponent(TModel transaction,
                                        ITranslationService translationService,
                                        IResourceService resourceService) : base(translationService)
        {
            // Throws ArgumentNullException at construction instead of on first use.
            _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
            _transaction = transaction ?? throw new ArgumentNullException(nameof(transaction));
        }

        #endregion

        #region Base Transaction Public Properties

        public override string Id => _transaction.Id;

        public override DateTime Created => _transaction.Created;

        public override TransactionState State => _transaction.State;

        public ITransactionSchema Schema => _transaction.Schema;

        public Customer Customer => _transaction?.Customer;

        public Supplier Supplier => _transaction?.Supplier;

        public BankAccount BankAccount => _transaction?.BankAccount;

        public async Task<byte[]> GetImageBytesAsync() => await _transaction.GetImageAsync();

        public TransactionBase GetBoundTransaction() => _transaction;

        public string CompanyName => _resourceService.SelectedCompany.Name;

        public TransactionType Type => _transaction.Type;

        public bool IsValid => _transaction.IsValid();

        public bool CanBeEdited => _transaction.CanBeEdited();

        public bool CanBeDeleted => _transaction.CanBeDeleted();

        public TModel GetTransaction => _transaction;

        public ImageSource BindingImage
        {
            get
            {
                try
                {
                    if (_transaction is null)
                        return null;
                    // Blocks the calling thread until the image has loaded, because a property
                    // getter cannot await.
                    var imageBytes = Task.Run(async () => await _transaction?.GetImageAsync())
                                        .GetAwaiter()
                                        .GetResult();
                    // Null or empty bytes give null. Otherwise the factory opens a new stream over
                    // the same array each time it is called.
                    return imageBytes?.Any() == true
                            ? ImageSource.FromStream(() => new MemoryStream(imageBytes))
                            : null;
                }
                catch (Exception)
                {
                    // Any failure while loading shows no image instead of throwing from the
                    // getter.
                    return null;
                }
            }
        }

        #endregion

        #region Public Methods

        public void SetReadonlyStatus(bool isReadonly) => IsReadonly = isReadonly;

        #endregion
    }
}
