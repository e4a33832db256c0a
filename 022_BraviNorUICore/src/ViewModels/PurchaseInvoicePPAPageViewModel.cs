/*
 * Handles supplier invoice transactions on the invoice base: a new SupplierInvoiceTransaction is
 * created from image bytes and stamped with a paid date, the title is the supplier's display
 * value, the description is the translated Supplier_Invoice key, and loading refreshes the amount
 * bindings. The start and post analytics events use the supplier invoice names.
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
    public class PurchaseInvoicePPAPageViewModel : InvoiceTransactionViewModel<SupplierInvoiceTransaction>
    {
        private const string INVOICE_TITLE = "Supplier Invoice";
        private const string PAID_INVOICE_TITLE = "Paid Supplier Invoice";

        /// <summary>
        /// Starts as the unpaid invoice title and can be replaced by a binding or caller.
        /// </summary>
        public string TitleProperty { get; set; } = INVOICE_TITLE;

        public PurchaseInvoicePPAPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Reads the supplier straight from the component, so a supplier must be set before the
        /// title is requested.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel.Supplier.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Supplier_Invoice);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// After the service creates the invoice, its DatePaid is set to the current UTC time,
        /// overwriting whatever the service returned.
        /// </summary>
        protected override async Task<SupplierInvoiceTransaction> CreateTransaction(byte[] imageBytes)
        {
            var transaction = await _transactionService.CreateNewTransactionAsync<SupplierInvoiceTransaction>(imageBytes);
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
        /// Start and post events are reported under the supplier invoice names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartSupplierInvoiceTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostSupplierInvoiceTransaction;
    }
}
