/*
 * Drives the page for an ImageOnlyTransaction on top of the generic transaction base class. On
 * navigation it either shows an existing transaction read-only, taken from the parameters, or
 * creates a new one from the image bytes sent by the confirmation page. The form counts as
 * complete once a bank account, a customer or a supplier is selected. The title comes from
 * whichever of those the transaction holds.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class ImageOnlyPageViewModel : TransactionViewModelBase<ImageOnlyTransaction, TransactionViewComponent<ImageOnlyTransaction>>
    {
        public ImageOnlyPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            ImageOnlyTransaction transaction = null;

            // In read-only mode the view model is built only if the parameters yield a
            // transaction, but IsEnabled is cleared either way.
            if (IsReadonly)
            {
                if (TryGetTransactionFromParams(parameters, out transaction))
                {
                    TransactionViewModel = new TransactionViewComponent<ImageOnlyTransaction>(transaction);
                    TransactionViewModel.SetReadonlyStatus(true);
                }

                IsEnabled = false;
            }
            else if (parameters.TryGetValue<byte[]>(NavigationParametersConstants.Keys.ImageByteArray, out var imageBytes))
            {
                // The async CreateTransaction call is passed to ResolveTask, and its result
                // becomes the transaction used just below.
                transaction = ResolveTask(() => CreateTransaction(imageBytes));

                TransactionViewModel = new TransactionViewComponent<ImageOnlyTransaction>(transaction);
                TransactionViewModel.SetReadonlyStatus(false);
            }

            // Raised once at the end, so bindings refresh whichever branch ran, including when
            // neither branch set a view model.
            RaisePropertyChanged(nameof(TransactionViewModel));
        }

        public override bool IsMandatoryValid
        {
            get
            {
                // Any one of the three selections is enough. With only a supplier chosen the form
                // is valid, with none of them it is not. The getter ignores the value stored
                // through the setter.
                return SelectedBankAccount != null ||
                       SelectedCustomer != null ||
                       SelectedSupplier != null;
            }
            set
            {
                base.IsMandatoryValid = value;
            }
        }

        protected override async Task<ImageOnlyTransaction> CreateTransaction(byte[] imageBytes)
        {
            return await _transactionService.CreateNewTransactionAsync<ImageOnlyTransaction>(imageBytes);
        }

        protected override string GetTitle()
        {
            // Tries the bank account, then the customer, then the supplier. If none is set, the
            // title is null.
            return TransactionViewModel.BankAccount?.Description ?? TransactionViewModel.Customer?.Description ??
                   TransactionViewModel.Supplier?.Description;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(Model.Language.TranslationKey.No_Selection);
        }

        protected override string GetRef()
        {
            // Returns an empty reference rather than null.
            return string.Empty;
        }

        protected override void OnTransactionLoaded()
        {
            // IsMandatoryValid is raised again once a transaction has loaded, so the validity
            // binding is re-read.
            RefreshViewState();
        }

        private void RefreshViewState()
        {
            RaisePropertyChanged(nameof(IsMandatoryValid));
        }

        /// <summary>
        /// Analytics events the base class logs when this transaction type starts and when it is
        /// posted.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartImageOnlyTransaction;
        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostImageOnlyTransaction;
    }
}
