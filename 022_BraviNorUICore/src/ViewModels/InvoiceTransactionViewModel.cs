/*
 * Adds a paid flag and a pay-value switch to the ledger transaction view model for invoice-style
 * transactions. `Paid` reads and writes `TransactionViewModel.IsPaid`, and a change re-runs the
 * mandatory-field validation. Each navigation turns the pay value off before the base handling
 * runs. `RetrieveData` re-announces `Paid` once the base has loaded data, so the view picks up the
 * loaded state.
 */
using Prism.Navigation;
using Prism.Services;
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Services;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public abstract class InvoiceTransactionViewModel<T> : LedgerTransactionViewModel<T> where T : LedgerTransaction
    {
        private bool _isPayValueEnabled = true;
        public bool IsPayValueEnabled {
            get {
                return _isPayValueEnabled;
            }
            set {
                SetProperty(ref _isPayValueEnabled, value);
            }
        }

        protected InvoiceTransactionViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService, pageDialogService)
        { }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // This is set before `base.OnNavigatedTo`, so the pay value starts disabled while the
            // base processes the parameters.
            IsPayValueEnabled = false;
            base.OnNavigatedTo(parameters);
        }

        public bool Paid
        {
            get
            {
                // Both a missing `TransactionViewModel` and a null `IsPaid` read as false.
                return TransactionViewModel?.IsPaid != null ? TransactionViewModel.IsPaid.Value : false;
            }
            set
            {
                // The comparison is against a nullable bool, so with `IsPaid` null even false
                // counts as a change: false is stored and validation runs.
                if (value != TransactionViewModel.IsPaid)
                {
                    TransactionViewModel.IsPaid = value;
                    // The change is raised for `TransactionViewModel`, not for `Paid`, so bindings
                    // through the transaction view model refresh.
                    RaisePropertyChanged(nameof(TransactionViewModel));
                    ValidationBehavior.ValidateMandatory(false);
                }
            }
        }

        protected override void RetrieveData()
        {
            base.RetrieveData();

            // This is raised after `base.RetrieveData()` so the view re-reads `Paid` from the
            // freshly loaded `IsPaid`.
            RaisePropertyChanged(nameof(Paid));
        }
    }
}
