/*
 * Handles customer receipt transactions on the ledger base: a new CustomerReceiptTransaction is
 * created from captured image bytes, the title is the customer's display value, the description is
 * the translated Customer_Receipt key, and the analytics events mark the start and posting of a
 * customer receipt.
 */
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using Prism.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class SalesReceiptPageViewModel : LedgerTransactionViewModel<CustomerReceiptTransaction>
    {
        public SalesReceiptPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Passes the image bytes unchanged to the transaction service and returns what it creates.
        /// </summary>
        protected override async Task<CustomerReceiptTransaction> CreateTransaction(byte[] imageBytes)
        {
            return await _transactionService.CreateNewTransactionAsync<CustomerReceiptTransaction>(imageBytes);
        }

        /// <summary>
        /// Takes the title from the customer rather than the bank account, and needs both the
        /// component and the customer to be set.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel.Customer.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Customer_Receipt);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// Loading needs no extra property refresh for customer receipts.
        /// </summary>
        protected override void OnTransactionLoaded()
        {
        }

        /// <summary>
        /// Start and post events are reported under the customer receipt names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartCustomerReceiptTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostCustomerReceiptTransaction;
    }
}
