/*
 * Handles expense transactions on top of the ledger base: a new ExpenseTransaction is created from
 * captured image bytes through the transaction service, the title comes from the bank account and
 * the description from the translated Expense key, and the analytics events mark the start and
 * posting of an expense.
 */
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using Prism.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class PaymentPageViewModel : LedgerTransactionViewModel<ExpenseTransaction>
    {
        public PaymentPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Delegates creation entirely to the transaction service, passing the image bytes
        /// unchanged.
        /// </summary>
        protected override async Task<ExpenseTransaction> CreateTransaction(byte[] imageBytes)
        {
            return await _transactionService.CreateNewTransactionAsync<ExpenseTransaction>(imageBytes);
        }

        /// <summary>
        /// Yields null rather than a name when either the component or its bank account is missing.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel?.BankAccount?.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Expense);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// No extra bindings need refreshing once an expense transaction is loaded.
        /// </summary>
        protected override void OnTransactionLoaded()
        {
        }

        /// <summary>
        /// Start and post events are reported under the expense names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartExpenseTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostExpenseTransaction;
    }
}
