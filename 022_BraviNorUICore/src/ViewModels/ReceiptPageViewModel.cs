/*
 * Handles income transactions on the ledger base: a new IncomeTransaction is created from captured
 * image bytes, the title is the bank account's display value, the description is the translated
 * Income key, and the analytics events mark the start and posting of an income entry.
 */
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Services;
using Prism.Navigation;
using System.Threading.Tasks;
using Prism.Services;

namespace BraviNor.UI.Core.ViewModels
{
    public class ReceiptPageViewModel : LedgerTransactionViewModel<IncomeTransaction>
    {
        public ReceiptPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Passes the image bytes unchanged to the transaction service and returns the result.
        /// </summary>
        protected override async Task<IncomeTransaction> CreateTransaction(byte[] imageBytes)
        {
            return await _transactionService.CreateNewTransactionAsync<IncomeTransaction>(imageBytes);
        }

        /// <summary>
        /// Needs both the component and its bank account to be set.
        /// </summary>
        protected override string GetTitle()
        {
            return TransactionViewModel.BankAccount.DisplayValue;
        }

        protected override string GetDescription()
        {
            return _translationService.ToCurrentLanguage(TranslationKey.Income);
        }

        protected override string GetRef()
        {
            return TransactionViewModel.Ref;
        }

        /// <summary>
        /// Loading needs no extra property refresh for income transactions.
        /// </summary>
        protected override void OnTransactionLoaded()
        {
        }

        /// <summary>
        /// Start and post events are reported under the income names.
        /// </summary>
        protected override AnalyticsEvent TransactionStartEvent => AnalyticsEvent.StartIncomeTransaction;

        protected override AnalyticsEvent TransactionPostEvent => AnalyticsEvent.PostIncomeTransaction;
    }
}
