/*
 * Abstract base view model for a transaction entry page: it wraps a transaction component of type
 * U built around a transaction of type T, and it exposes that component's fields, selections,
 * validation flags and commands to the view. Prism navigation drives it: OnNavigatingTo decides
 * read-only mode from the parameters, then OnNavigatedTo loads state from TransactionViewModel
 * through RetrieveData. IsEnabled, IsMandatoryValid and Posting together gate PostCommand, the
 * IsRunning flag keeps PickerCommand from starting a second list navigation, and EditCommand turns
 * a read-only transaction back into an editable one. Posting authenticates, upserts and uploads
 * the transaction on a worker thread and logs any failure, then navigates to the activity page
 * whatever the outcome. Subclasses supply the title, description, reference, analytics events,
 * transaction creation and the load hook.
 */
using Microsoft.Graph;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using BraviNor.Core.Interfaces;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Language;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;
using static BraviNor.Model.Resource.VerbResponse;
using BraviNor.Model.Schema;
using static BraviNor.Model.Schema.RegionalSchema;
using TransactionFieldName = BraviNor.Model.Transaction.TransactionFieldName;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Exceptions;
using BraviNor.UI.Core.ExtensionMethods;
using BraviNor.UI.Core.Extensions.Behaviors;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    /// <summary>
    /// T is the transaction model and U is the component wrapping it. Nearly every member reads
    /// through TransactionViewModel, so a subclass must assign it before navigation reaches
    /// OnNavigatedTo.
    /// </summary>
    public abstract class TransactionViewModelBase<T, U> : ViewModelBase, ITransactionInputModel
        where T : TransactionBase
        where U : TransactionViewComponent<T>
    {
        protected readonly ITranslationService _translationService;
        protected readonly IResourceService _resourceService;
        protected readonly ISecureDataRepository _secureDataRepository;
        protected readonly IAuthenticationHandler _authenticationHandler;
        protected readonly ITransactionService _transactionService;
        protected readonly IPageDialogService _pageDialogService;

        protected ICommand _postCommand;
        protected ICommand _pickerCommand;
        protected ICommand _deleteCommand;
        protected ICommand _editCommand;
        protected ICommand _dateChangedCommand;

        private bool _isChequeVisible;
        protected Customer _selectedCustomer;
        /// <summary>
        /// Each _previous* field holds the value that the matching Selected* setter replaced. When
        /// nothing had been selected yet, it holds a new empty instance instead of null.
        /// </summary>
        protected Customer _previousCustomer;
        protected Supplier _selectedSupplier;
        protected Supplier _previousSupplier;
        protected BankAccount _selectedBankAccount;
        protected BankAccount _previousBankAccount;
        private bool _isMandatoryValid;
        private bool _isValid;
        /// <summary>
        /// Guards PickerCommand through LockWrapper. Unlike Posting, it raises no property change
        /// when set.
        /// </summary>
        private bool isRunning;
        private bool _canDelete;
        private bool _canEdit;
        private bool _hasErrors;
        private bool _showOptions;
        private ImageSource _image;
        /// <summary>
        /// True from the start of a post until navigation to the activity page has been queued. It
        /// is read both by PostCommand's CanExecute and by the guard in
        /// PostTransactionCommandAsync.
        /// </summary>
        private bool _posting;

        protected abstract string GetTitle();

        protected abstract string GetDescription();

        protected abstract string GetRef();

        protected abstract AnalyticsEvent TransactionStartEvent { get; }

        protected abstract AnalyticsEvent TransactionPostEvent { get; }

        protected abstract Task<T> CreateTransaction(byte[] imageBytes);

        protected abstract void OnTransactionLoaded();

        /// <summary>
        /// Resolves the services through the Xamarin DependencyService and forwards them to the
        /// full constructor. Any service that resolves to null makes construction throw
        /// ArgumentNullException.
        /// </summary>
        protected TransactionViewModelBase(INavigationService navigationService, IPageDialogService pageDialogService)
            : this(
                  navigationService,
                  pageDialogService,
                  DependencyService.Get<ITranslationService>(),
                  DependencyService.Get<ITransactionService>(),
                  DependencyService.Get<IResourceService>(),
                  DependencyService.Get<ISecureDataRepository>(),
                  DependencyService.Get<IAuthenticationHandler>())
        { }

        /// <summary>
        /// Shared by the Posting and IsRunning accessors, so that both flags are read and written
        /// under one lock.
        /// </summary>
        private readonly object _lockObject = new object();

        public U TransactionViewModel { get; set; }

        private string _errorMessage = string.Empty;
        private string _netFieldLabel = string.Empty;
        private string _refFieldLabel = string.Empty;
        private bool _isEnabled = true;

        protected TransactionViewModelBase(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            ITranslationService translationService,
            ITransactionService transactionService,
            IResourceService resourceService,
            ISecureDataRepository secureDataRepository,
            IAuthenticationHandler authenticationHandler)
            : base(navigationService)
        {
            _pageDialogService = pageDialogService ?? throw new ArgumentNullException(nameof(pageDialogService));
            _translationService = translationService ?? throw new ArgumentNullException(nameof(translationService));
            _transactionService = transactionService ?? throw new ArgumentNullException(nameof(transactionService));
            _resourceService = resourceService ?? throw new ArgumentNullException(nameof(resourceService));
            _secureDataRepository = secureDataRepository ?? throw new ArgumentNullException(nameof(secureDataRepository));
            _authenticationHandler = authenticationHandler ?? throw new ArgumentNullException(nameof(authenticationHandler));
        }

        public bool IsChequeVisible
        {
            get => _isChequeVisible;
            set => SetProperty(ref _isChequeVisible, value);
        }
        public ITransactionSchema Schema => TransactionViewModel?.Schema;

        public TransactionBase GetBoundTransaction() => TransactionViewModel?.GetTransaction;

        public Customer Customer => TransactionViewModel?.Customer;

        public Supplier Supplier => TransactionViewModel?.Supplier;

        public BankAccount BankAccount => TransactionViewModel?.BankAccount;

        public Customer SelectedCustomer
        {
            get => _selectedCustomer;
            set
            {
                // The previous value is captured before SetProperty runs, so it is overwritten
                // even when the new value equals the current one. For example, setting A, then B,
                // then B again leaves _previousCustomer as B, not A.
                _previousCustomer = _selectedCustomer ?? new Customer();

                if (SetProperty(ref _selectedCustomer, value))
                {
                    if(TransactionViewModel != null)
                    {
                        // Notifies on the whole component rather than on this property alone, so
                        // bindings that go through TransactionViewModel re-read the transaction
                        // after a selection changes.
                        RaisePropertyChanged(nameof(TransactionViewModel));
                    }
                }
            }
        }

        public Supplier SelectedSupplier
        {
            get => _selectedSupplier;
            set
            {
                _previousSupplier = _selectedSupplier ?? new Supplier();

                if (SetProperty(ref _selectedSupplier, value))
                {
                    if (TransactionViewModel != null)
                    {
                        RaisePropertyChanged(nameof(TransactionViewModel));
                    }
                }
            }
        }

        public BankAccount SelectedBankAccount
        {
            get => _selectedBankAccount;
            set
            {
                _previousBankAccount = _selectedBankAccount ?? new BankAccount();

                if (SetProperty(ref _selectedBankAccount, value))
                {
                    if (TransactionViewModel != null)
                    {
                        RaisePropertyChanged(nameof(TransactionViewModel));
                    }
                }
            }
        }

        public ImageSource BindingImage
        {
            get
            {
                _image = TransactionViewModel?.BindingImage;

                return _image;
            }
            set
            {
                if(_image != null)
                {
                    SetProperty(ref _image, value);
                }
                RaisePropertyChanged();
            }
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        /// <summary>
        /// Set once the transaction is loaded, after the view has bound DeleteCommand, so the command's
        /// CanExecute is re-evaluated here.
        /// </summary>
        public bool CanDelete
        {
            get => _canDelete;
            set
            {
                // The cast works because DeleteCommand is always built as a DelegateCommand.
                // Reading DeleteCommand here also creates it lazily if the view has not bound it
                // yet.
                SetProperty(ref _canDelete, value);
                ((DelegateCommandBase)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Set once the transaction is loaded, after the view has bound EditCommand, so the command's
        /// CanExecute is re-evaluated here.
        /// </summary>
        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                SetProperty(ref _canEdit, value);
                ((DelegateCommandBase)EditCommand).RaiseCanExecuteChanged();
            }
        }

        public bool HasErrors
        {
            get => _hasErrors;
            set => SetProperty(ref _hasErrors, value);
        }

        public bool ShowOptions
        {
            get => _showOptions;
            set => SetProperty(ref _showOptions, value);
        }

        public bool IsValid
        {
            get => _isValid;
            set => SetProperty(ref _isValid, value);
        }

        protected bool IsReadonly { get; set; }

        public bool Posting
        {
            get
            {
                lock (_lockObject)
                {
                    return _posting;
                }
            }

            set
            {
                lock (_lockObject)
                {
                    SetProperty(ref _posting, value);
                }
            }
        }

        public bool IsRunning
        {
            get
            {
                lock (_lockObject)
                {
                    return isRunning;
                }
            }

            set
            {
                lock (_lockObject)
                {
                    isRunning = value;
                }
            }
        }

        public string NetFieldLabel
        {
            get
            {
                // Every read recomputes the label from the current language and overwrites the
                // backing field, so a value assigned through the setter lasts only until the next
                // read.
                _netFieldLabel = _translationService.ToCurrentLanguage(TranslationKey.Net);
                return _netFieldLabel;
            }
            set => SetProperty(ref _netFieldLabel, value);
        }

        public string RefFieldLabel
        {
            get
            {
                _refFieldLabel = _translationService.ToCurrentLanguage(TranslationKey.Ref);
                return _refFieldLabel;
            }
            set => SetProperty(ref _refFieldLabel, value);
        }

        public virtual bool IsMandatoryValid
        {
            get => _isMandatoryValid;
            set
            {
                SetProperty(ref _isMandatoryValid, value);
                ((DelegateCommandBase)PostCommand).RaiseCanExecuteChanged();
            }
        }

        public InputBoxValidatorBehavior ValidationBehavior { get; set; }

        /// <summary>
        /// Post is available only while the page is enabled, the mandatory fields are valid and no
        /// post is running. PostTransactionCommandAsync checks Posting again in case the command is
        /// executed anyway.
        /// </summary>
        public virtual ICommand PostCommand => _postCommand ?? (_postCommand = new DelegateCommand(
                   async () => await PostTransactionCommandAsync(),
                   () => IsEnabled && IsMandatoryValid && !Posting));

        public virtual ICommand PickerCommand => _pickerCommand ?? (_pickerCommand = new DelegateCommand<string>(
                   async v => await LockWrapper(async () => await NavigateToListView(v)),
                   arg => true));

        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new DelegateCommand(
                   DeleteTransaction,
                   () => CanDelete));

        /// <summary>
        /// A date change has no state of its own here. It only re-notifies the component so that
        /// dependent bindings refresh.
        /// </summary>
        public ICommand DateChangedCommand => _dateChangedCommand ?? (_dateChangedCommand = new DelegateCommand(
                   () => RaisePropertyChanged(nameof(TransactionViewModel))));

        public ICommand EditCommand => _editCommand ?? (_editCommand = new DelegateCommand(
                EditCommandTrigger,
                () => CanEdit));

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            // Runs before OnNavigatedTo, so RetrieveData already sees the correct read-only mode.
            IsReadonly = IsReadonlyMode(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            AnalyticsService.LogEvent(TransactionStartEvent);

            // On a skipped step or a back navigation, the subclass hook runs first, then the data
            // is reloaded and mandatory validation is forced. ValidationBehavior must already be
            // assigned by then. A fresh navigation only reloads the data.
            if (parameters.ContainsKey(NavigationParametersConstants.Keys.Skipit) || parameters.HaveNavigatedBack())
            {
                OnTransactionLoaded();
                RetrieveData();
                ValidationBehavior.ValidateMandatory(true);
            }
            else
            {
                RetrieveData();
            }  
        }

        protected virtual void RetrieveData()
        {
            // The CanEdit and CanDelete setters re-raise CanExecuteChanged, so the Edit and Delete
            // buttons follow the flags the component reports.
            CanEdit = TransactionViewModel.CanBeEdited;
            CanDelete = TransactionViewModel.CanBeDeleted;
            // The options are shown only in read-only mode, that is, when viewing an existing
            // transaction rather than entering a new one.
            ShowOptions = IsReadonly;
            RefreshErrors();
            if (IsReadonly)
            {
                BindingImage = TransactionViewModel.BindingImage;
            }
            // Going through the Selected* setters also records the prior selections into the
            // _previous* fields.
            SelectedCustomer = TransactionViewModel.Customer;
            SelectedSupplier = TransactionViewModel.Supplier;
            SelectedBankAccount = TransactionViewModel.BankAccount;
        }

        protected void RefreshErrors()
        {
            var errorCheck = GetErrorMessage();
            HasErrors = !string.IsNullOrWhiteSpace(errorCheck);
            if (HasErrors)
            {
                // ErrorMessage is replaced only when there is an error. When there is none,
                // HasErrors becomes false and ErrorMessage keeps its last value.
                ErrorMessage = errorCheck;
            }
        }

        private string GetErrorMessage()
        {
            var ledgerTransaction = GetBoundTransaction() as LedgerTransaction;
            string msg = ledgerTransaction?.Messages?.FirstOrDefault()?.Message;
            // A message is returned only when the bound transaction is a LedgerTransaction in the
            // Rejected state whose first message is non-blank. Any other transaction type, state
            // or empty message list yields null.
            if (string.IsNullOrWhiteSpace(msg) ||
                ledgerTransaction.State != TransactionState.Rejected)
            {
                return null;
            }
            else
            {
                return msg;
            }
        }

        protected virtual async Task<TransactionBase> PostTransactionAsync()
        {
            // The capture authentication context is obtained first and then passed to the service,
            // which both upserts the bound transaction and uploads it.
            var ctx = await _authenticationHandler.PrepareCaptureAuthenticationContextAsync();
            return await _transactionService.UpsertAndUploadTransactionAsync(ctx, TransactionViewModel.GetTransaction);
        }

        /// <summary>
        /// Runs the async delegate on the thread pool and blocks the caller until it finishes.
        /// GetResult rethrows the task's own exception instead of wrapping it in an
        /// AggregateException.
        /// </summary>
        protected TModel ResolveTask<TModel>(Func<Task<TModel>> task) => Task.Run(async () => await task.Invoke()).GetAwaiter().GetResult();

        protected void ResolveTask(Func<Task> task) => Task.Run(async () => await task.Invoke()).GetAwaiter().GetResult();

        protected bool IsReadonlyMode(INavigationParameters parameters)
        {
            // Once read-only mode is set, it stays set across later navigations, whatever the
            // parameters say. Only EditCommandTrigger clears it.
            if (IsReadonly)
            {
                return true;
            }
            else if (parameters.TryGetValue(NavigationParametersConstants.Keys.IsViewReadonly, out bool result))
            {
                return result;
            }

            return false;
        }

        protected bool TryGetTransactionFromParams(INavigationParameters parameters, out T transaction)
        {
            transaction = null;

            try
            {
                // TryGetValue looks for the activity entry as type T. Any exception during the
                // lookup is treated the same as a missing entry, and the out value stays null.
                if (parameters.TryGetValue(NavigationParametersConstants.Keys.Activity, out T activity))
                {
                    transaction = activity;
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected async Task<IEnumerable<CodedResourceBase>> GetResourceData(TransactionFieldName fieldName)
        {
            switch (fieldName)
            {
                // Bank accounts and accounts are filtered by the transaction's type, while the
                // other lists are fetched unfiltered.
                case TransactionFieldName.BankAccount:
                    return await _resourceService.GetBankAccountsAsync(TransactionViewModel.Type);
                case TransactionFieldName.Customer:
                    return await _resourceService.GetCustomersAsync();
                case TransactionFieldName.Supplier:
                    return await _resourceService.GetSuppliersAsync();
                case TransactionFieldName.Account:
                    return await _resourceService.GetAccountsAsync(TransactionViewModel.Type);
                case TransactionFieldName.Department:
                    return await _resourceService.GetDivisionsAsync();
                case TransactionFieldName.TaxCode:
                    var taxCodes = await _resourceService.GetTaxCodesAsync();
                    // Tax codes are flattened to top-level codes before they are offered in the
                    // list.
                    return taxCodes.RemoveChildCodes();
                case TransactionFieldName.Project:
                    return await _resourceService.GetProjectsAsync();
                // A field with no backing list gets an empty list rather than null, so the list
                // page always receives data.
                default:
                    return await Task.FromResult(new List<CodedResourceBase>());
            }
        }

        private async Task NavigateToListView(string value)
        {
            // The picker's parameter is parsed case-insensitively. A string that names no
            // TransactionFieldName makes Enum.Parse throw an ArgumentException.
            TransactionFieldName fieldName = (TransactionFieldName)Enum.Parse(typeof(TransactionFieldName), value, true);
            var scheme = (TransactionSchema)TransactionViewModel.Schema;
            IFieldMetadata fieldInfo = scheme.GetFieldByName(fieldName);

            // Data is fetched by the schema field's own Name, not by the parsed value, so it is
            // the schema's metadata that decides which list is loaded.
            IEnumerable<CodedResourceBase> data = await GetResourceData(fieldInfo.Name);

            bool isMandatory = fieldInfo.IsRequired;
            string header = _translationService.ToCurrentLanguage(fieldInfo.DisplayNameKey.Value);

            var navigationParameters = new NavigationParameters
            {
                { NavigationParametersConstants.Keys.Key, value },
                { NavigationParametersConstants.Keys.Data, data },
                { NavigationParametersConstants.Keys.Transaction, TransactionViewModel.GetTransaction },
                { NavigationParametersConstants.Keys.IsMandatory, isMandatory },
                { NavigationParametersConstants.Keys.DisplayName, header }
            };

            await _navigationService.NavigateAsync("ListViewPage", navigationParameters, false, true);
        }

        private void DeleteTransaction()
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                // The order is delete first, then log the event, then go back, so the page is left
                // only after the deletion call completes.
                await _transactionService.DeleteTransactionAsync(TransactionViewModel.Id);
                AnalyticsService.LogEvent(AnalyticsEvent.DeleteActivity);
                await _navigationService.GoBackAsync();
            });
        }

        private void EditCommandTrigger()
        {
            // Switching to edit mode enables input, turns Edit off and Post on, and pushes the
            // writable state down to the component.
            AnalyticsService.LogEvent(AnalyticsEvent.EditActivity);
            IsEnabled = true;
            CanEdit = false;
            IsMandatoryValid = true;
            IsReadonly = false;
            TransactionViewModel?.SetReadonlyStatus(IsReadonly);
            ShowOptions = false;
            // The transaction's state is reset before RefreshErrors runs, so HasErrors is
            // recomputed from the state after the reset.
            GetBoundTransaction()?.ResetStateForReSubmission();
            RefreshErrors();
        }

        /// <summary>
        /// This is a best-effort single-entry guard. The check and the set are two separate locked
        /// steps, so they are not atomic together. IsRunning is cleared even if taskToRun throws.
        /// </summary>
        private async Task LockWrapper(Func<Task> taskToRun)
        {
            if (!IsRunning)
            {
                IsRunning = true;
                try
                {
                    await taskToRun.Invoke();
                }
                finally
                {
                    IsRunning = false;
                }
            }
        }

        private async Task NavigateToActivity()
        {
            var navigationParams = new NavigationParameters
            {
                { NavigationParametersConstants.Keys.Select, "ActivityPage" }
            };

            // The Select parameter names the activity page as the entry to select once navigation
            // arrives there.
            await _navigationService.NavigateAsync(ViewModelUri.ActivityPage, navigationParams, false, false);
        }

        private async Task PostTransactionCommandAsync()
        {
            // The command does nothing while a post is running or when either the behavior's
            // validation or the component's validation fails.
            if (Posting || !ValidationBehavior.Validate() || !TransactionViewModel.IsValid) { return; }

            Posting = true;
            IsEnabled = false;
            ((DelegateCommandBase)PostCommand).RaiseCanExecuteChanged();
            try
            {
                // The post runs on the thread pool, and the post analytics event is logged only
                // when it completes without throwing.
                await Task.Run(async () => await PostTransactionAsync());

                AnalyticsService.LogEvent(TransactionPostEvent);
            }
            catch (CaptureUploadException ex)
            {
                DiagnosticsService.LogMessage($"Timeout uploading : {ex}");
            }
            catch (HttpRequestException ex)
            {
                DiagnosticsService.LogMessage($"Unable to send request : {ex}");
            }
            catch (ServiceException ex)
            {
                DiagnosticsService.LogMessage($"Unknown upload error : {ex}");
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"Unknown upload error : {ex}");
            }

            // Navigation is queued on the main thread whether the post succeeded or failed.
            // Posting is then cleared, while IsEnabled is left false.
            Device.BeginInvokeOnMainThread(async () => await NavigateToActivity());
            Posting = false;
        }
    }
}
