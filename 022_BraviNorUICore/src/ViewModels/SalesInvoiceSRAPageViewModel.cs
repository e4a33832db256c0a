/*
 * Handles customer invoice transactions on the invoice base: a new CustomerInvoiceTransaction is
 * created from image bytes and stamped with a paid date, the title is the customer's display
 * value, the description is the translated Customer_Invoice key, and loading refreshes the amount
 * bindings. The start and post analytics events use the customer invoice names.
 */
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Services;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Prism.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class SalesInvoiceSRAPageViewModel : InvoiceTransactionViewModel<CustomerInvoiceTransaction>
    {
        private const string INVOICE_TITLE = "Customer Invoice";
        private const string PAID_INVOICE_TITLE = "Paid Customer Invoice";

        /// <summary>
        /// Starts as the unpaid invoice title and can be replaced by a binding or caller.
        /// </summary>
        public string TitleProperty { get; set; } = INVOICE_TITLE;

        public SalesInvoiceSRAPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Reads the customer straight from the component, so a customer must be set before the
        /// title is requested.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel.Customer.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Customer_Invoice);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// After the service creates the invoice, its DatePaid is set to the current UTC time,
        /// overwriting whatever the service returned.
        /// </summary>
        protected override async Task<CustomerInvoiceTransaction> CreateTransaction(byte[] imageBytes)
        {
            var transaction = await _transactionService.CreateNewTransactionAsync<CustomerInvoiceTransaction>(imageBytes);
            transaction.DatePaid = DateTime.UtcNow;
            return transaction;
        }

        /// <summary>
        /// Refreshes Gross, Net and Paid together so the page shows the loaded amounts at once.
        /// </summary>
        protected override void OnTransactionLoaded()
        {
            RaisePropertyChanged(nameof(Gross));
            RaisePropertyChanged(nameof(Net));
            RaisePropertyChanged(nameof(Paid));
        }

        /// <summary>
        /// Start and post events are reported under the customer invoice names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartCustomerInvoiceTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostCustomerInvoiceTransaction;
    }
}
