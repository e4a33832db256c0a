/*
 * Provides the shared base for page view models that edit one ledger transaction through a
 * LedgerTransactionViewComponent held in TransactionViewModel. On navigation it either wraps a
 * transaction passed in the parameters as a read-only view, or builds a new editable one from
 * image bytes, and then loads tax codes. The properties forward reads and writes to that component
 * and raise change notifications, so the page binds to this class rather than to the component.
 * RetrieveData pushes the component's values back through those setters and refreshes every
 * dependent binding.
 */
using BraviNor.Model.Transaction;
using BraviNor.UI.Core.Constants;
using Prism.Navigation;
using System;
using Prism.Services;
using BraviNor.Model.Resource;
using BraviNor.UI.Core.Services;

namespace BraviNor.UI.Core.ViewModels
{
    /// <summary>
    /// T fixes both the transaction type and the component type, so each subclass only supplies
    /// creation, titles and analytics events.
    /// </summary>
    public abstract class LedgerTransactionViewModel<T> : TransactionViewModelBase<T, LedgerTransactionViewComponent<T>>
        where T : LedgerTransaction
    {
        /// <summary>
        /// Backing field for SelectedTaxCode; it stays null until a tax code is assigned.
        /// </summary>
        private TaxCode _selectedTaxCode;
        /// <summary>
        /// Holds the Code of the tax code selected before the latest change, or an empty string
        /// when none was selected.
        /// </summary>
        protected string _previousTaxCode = string.Empty;

        protected LedgerTransactionViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService, pageDialogService)
        {
        }

        /// <summary>
        /// Picks the read-only or editable path from IsReadonly after the base has handled the
        /// parameters, and leaves TransactionViewModel set whenever a transaction could be found or
        /// created.
        /// </summary>
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            T transaction = null;
            if (IsReadonly)
            {
                // With no transaction in the parameters, the earlier component, if any, is kept,
                // but the page is still disabled below.
                if (TryGetTransactionFromParams(parameters, out transaction))
                {
                    TransactionViewModel = new LedgerTransactionViewComponent<T>(transaction);
                    TransactionViewModel.SetReadonlyStatus(true);

                    ResolveTask(() => TransactionViewModel.SetTaxCodes());
                }

                // Read-only pages are disabled even when no transaction was found.
                IsEnabled = false;
            }
            else
            {
                // Without image bytes no new component is built, so an existing component is
                // reused when the page is shown again.
                if (parameters.TryGetValue(NavigationParametersConstants.Keys.ImageByteArray, out byte[] imageBytes))
                {
                    // The value ResolveTask returns for CreateTransaction becomes the new
                    // transaction, which is wrapped in a fresh editable component.
                    transaction = ResolveTask(() => CreateTransaction(imageBytes));
                    TransactionViewModel = new LedgerTransactionViewComponent<T>(transaction);
                    TransactionViewModel.SetReadonlyStatus(false);
                }
                // && binds tighter than ||, so tax codes reload when the tax code was cleared
                // since the last visit or its Id changed. Example: TaxCode Id "A" with
                // PreviousTaxCode null gives string.Equals("A", null) false, so it reloads; both
                // null gives Equals(null, null) true, so it does not. With no component every Id
                // is null, so SetTaxCodes is never called on a null component.
                if (TransactionViewModel?.TaxCode == null && TransactionViewModel?.PreviousTaxCode != null
                    || !string.Equals(TransactionViewModel?.TaxCode?.Id, TransactionViewModel?.PreviousTaxCode?.Id))
                {
                    ResolveTask(() => TransactionViewModel.SetTaxCodes());
                }

                if (TransactionViewModel != null)
                {
                    // Records the current tax code so the check above only reloads after a change.
                    TransactionViewModel.PreviousTaxCode = TransactionViewModel.TaxCode;
                }
            }
        }

        /// <summary>
        /// ShowTaxAdd1 to ShowTaxAdd5 are true only when the matching ChildTaxCode is not null or
        /// whitespace, and false when there is no component.
        /// </summary>
        public bool ShowTaxAdd1
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TransactionViewModel?.ChildTaxCode1);
            }
        }

        public bool ShowTaxAdd2
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TransactionViewModel?.ChildTaxCode2);
            }
        }

        public bool ShowTaxAdd3
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TransactionViewModel?.ChildTaxCode3);
            }
        }

        public bool ShowTaxAdd4
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TransactionViewModel?.ChildTaxCode4);
            }
        }

        public bool ShowTaxAdd5
        {
            get
            {
                return !string.IsNullOrWhiteSpace(TransactionViewModel?.ChildTaxCode5);
            }
        }

        /// <summary>
        /// Requires a non-null TransactionViewModel, because every setter used here writes to it
        /// directly.
        /// </summary>
        protected override void RetrieveData()
        {
            base.RetrieveData();

            // Each value is read straight from the component and written back through this class's
            // setter, so the data is unchanged and only the setters' notifications fire.
            this.Date = TransactionViewModel.Date;
            this.DatePaid = TransactionViewModel.DatePaid;
            this.Details = TransactionViewModel.Details;
            this.DateDue = TransactionViewModel.DateDue;
            this.Net = TransactionViewModel.Net;
            this.PayRef = TransactionViewModel.PayRef;
            this.IsPaid = TransactionViewModel.IsPaid;
            this.Prefix = TransactionViewModel.Prefix;
            this.Ref = TransactionViewModel.Ref;

            // The Net and TaxAmount setters raise only Gross, and the ShowTaxAdd flags have no
            // setter, so their notifications are raised here explicitly.
            RaisePropertyChanged(nameof(ShowTaxAdd1));
            RaisePropertyChanged(nameof(ShowTaxAdd2));
            RaisePropertyChanged(nameof(ShowTaxAdd3));
            RaisePropertyChanged(nameof(ShowTaxAdd4));
            RaisePropertyChanged(nameof(ShowTaxAdd5));
            RaisePropertyChanged(nameof(TaxAmount1));
            RaisePropertyChanged(nameof(TaxAmount2));
            RaisePropertyChanged(nameof(TaxAmount3));
            RaisePropertyChanged(nameof(TaxAmount4));
            RaisePropertyChanged(nameof(TaxAmount5));
            RaisePropertyChanged(nameof(Net));
            RaisePropertyChanged(nameof(IsPaid));
            RaisePropertyChanged(nameof(TransactionViewModel));
        }

        public string SelectedCompanyName
        {
            get
            {
                return TransactionViewModel?.CompanyName;
            }
        }

        /// <summary>
        /// TaxAmount1 to TaxAmount5 share one pattern: the setter writes to the component and
        /// raises Gross, not its own name, since Gross is read back from the component.
        /// </summary>
        public string TaxAmount1
        {
            get
            {
                return TransactionViewModel?.TaxAmount1;
            }
            set
            {
                TransactionViewModel.TaxAmount1 = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        public string TaxAmount2
        {
            get
            {
                return TransactionViewModel?.TaxAmount2;
            }
            set
            {
                TransactionViewModel.TaxAmount2 = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        public string TaxAmount3
        {
            get
            {
                return TransactionViewModel?.TaxAmount3;
            }
            set
            {
                TransactionViewModel.TaxAmount3 = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        public string TaxAmount4
        {
            get
            {
                return TransactionViewModel?.TaxAmount4;
            }
            set
            {
                TransactionViewModel.TaxAmount4 = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        public string TaxAmount5
        {
            get
            {
                return TransactionViewModel?.TaxAmount5;
            }
            set
            {
                TransactionViewModel.TaxAmount5 = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        /// <summary>
        /// A null component or date shows the current local time, but that fallback is never stored
        /// in the component.
        /// </summary>
        public DateTime? Date
        {
            get
            {
                return TransactionViewModel?.Date ?? DateTime.UtcNow.ToLocalTime();
            }
            set
            {
                TransactionViewModel.Date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// Reads and writes the same component Date as the Date property, yet raises only
        /// InvoiceDate, so a page bound to both sees Date refresh only through RetrieveData.
        /// </summary>
        public DateTime? InvoiceDate
        {
            get
            {
                return TransactionViewModel?.Date ?? DateTime.UtcNow.ToLocalTime();
            }
            set
            {
                TransactionViewModel.Date = value;
                RaisePropertyChanged(nameof(InvoiceDate));
            }
        }

        /// <summary>
        /// Like Date, a missing paid date displays as the current local time without being saved.
        /// </summary>
        public DateTime? DatePaid
        {
            get
            {
                return TransactionViewModel?.DatePaid ?? DateTime.UtcNow.ToLocalTime();
            }
            set
            {
                TransactionViewModel.DatePaid = value;
                RaisePropertyChanged(nameof(DatePaid));
            }
        }

        public DateTime? DateDue
        {
            get
            {
                return TransactionViewModel?.DateDue ?? DateTime.UtcNow.ToLocalTime();
            }
            set
            {
                TransactionViewModel.DateDue = value;
                RaisePropertyChanged(nameof(DateDue));
            }
        }

        public string Details
        {
            get
            {
                return TransactionViewModel?.Details;
            }
            set
            {
                TransactionViewModel.Details = value;
                RaisePropertyChanged(nameof(Details));
            }
        }

        public string Gross
        {
            get
            {
                return TransactionViewModel?.Gross;
            }
        }

        public float? GrossTax
        {
            get
            {
                return TransactionViewModel?.GrossTax;
            }
        }

        /// <summary>
        /// Raises Gross rather than Net, so a binding on Net refreshes only through RetrieveData.
        /// </summary>
        public string Net
        {
            get
            {
                return TransactionViewModel?.Net;
            }
            set
            {
                TransactionViewModel.Net = value;
                RaisePropertyChanged(nameof(Gross));
            }
        }

        public string Ref
        {
            get
            {
                return TransactionViewModel?.Ref;
            }
            set
            {
                TransactionViewModel.Ref = value;
                RaisePropertyChanged(nameof(Ref));
            }
        }

        public string PayRef
        {
            get
            {
                return TransactionViewModel?.PayRef;
            }
            set
            {
                TransactionViewModel.PayRef = value;
                RaisePropertyChanged(nameof(PayRef));
            }
        }

        public bool? IsPaid
        {
            get
            {
                return TransactionViewModel?.IsPaid;
            }
            set
            {
                TransactionViewModel.IsPaid = value;
                RaisePropertyChanged(nameof(IsPaid));
            }
        }

        public string Prefix
        {
            get
            {
                return TransactionViewModel?.Prefix;
            }
            set
            {
                TransactionViewModel.Prefix = value;
                RaisePropertyChanged(nameof(Prefix));
            }
        }

        public string ChequeNo
        {
            get
            {
                return TransactionViewModel?.ChequeNo;
            }
            set
            {
                TransactionViewModel.ChequeNo = value;
                RaisePropertyChanged(nameof(ChequeNo));
            }
        }

        public TaxCode SelectedTaxCode
        {
            get { return _selectedTaxCode; }
            set
            {
                // Captured before SetProperty and even when the value is unchanged. Example:
                // moving from a code "X" to another code stores "X"; moving from null stores an
                // empty string.
                _previousTaxCode = _selectedTaxCode != null ? _selectedTaxCode.Code : string.Empty;
                SetProperty(ref _selectedTaxCode, value);
            }
        }

        /// <summary>
        /// Exposes the component's BankAccount under the name Account.
        /// </summary>
        public Account Account
        {
            get
            {
                return TransactionViewModel?.BankAccount;
            }
        }

        public Division Department
        {
            get
            {
                return TransactionViewModel?.Department;
            }
        }

        public Project Project
        {
            get
            {
                return TransactionViewModel?.Project;
            }
        }
    }
}
