/*
 * Handles supplier payment transactions on the ledger base: a new SupplierPaymentTransaction is
 * created from captured image bytes, the title is the bank account's display value, the
 * description is the translated Supplier_Payment key, and the analytics events mark the start and
 * posting of a supplier payment.
 */
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using Prism.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class PurchasePaymentPageViewModel : LedgerTransactionViewModel<SupplierPaymentTransaction>
    {
        public PurchasePaymentPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Passes the image bytes unchanged to the transaction service and returns what it creates.
        /// </summary>
        protected override async Task<SupplierPaymentTransaction> CreateTransaction(byte[] imageBytes)
        {
            return await _transactionService.CreateNewTransactionAsync<SupplierPaymentTransaction>(imageBytes);
        }

        /// <summary>
        /// Dereferences the component and its bank account directly, so both must be present.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel.BankAccount.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Supplier_Payment);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// Loading needs no extra property refresh for supplier payments.
        /// </summary>
        protected override void OnTransactionLoaded()
        {
        }

        /// <summary>
        /// Start and post events are reported under the supplier payment names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartSupplierPaymentTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostSupplierPaymentTransaction;
    }
}
