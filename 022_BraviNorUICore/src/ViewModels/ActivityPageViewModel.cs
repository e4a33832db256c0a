/*
 * Drives an activity list page. Transactions are loaded from the transaction service into
 * `_transactionList`, and each one is wrapped with
 * `TransactionSummaryViewComponent.FromTransactionSummary`. The `TransactionSource` getter
 * rebuilds a filtered, searched, newest-first collection on every read, so raising
 * `PropertyChanged` for `TransactionSource` is how every part of the class refreshes the view.
 * Reloads happen on arrival at the page, on any `DataRefreshEvent`, after a delete, and through
 * `LoadActivityCommand`, which synchronises with the service first. The filter is edited on
 * `ActivityFilterPage` and comes back through the `ActivityFilter` navigation parameter.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.Helpers;
using BraviNor.UI.Core.ViewModels.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using BraviNor.Model.Transaction;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core.Interfaces;
using BraviNor.DataAccess.Models;
using BraviNor.Core.Interfaces;
using BraviNor.Common;

namespace BraviNor.UI.Core.ViewModels
{

    public class ActivityPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        #region Constructor
        private IEventAggregator _eventAggregator;
        /// <summary>
        /// Set the first time a non-blank search runs and never reset here, so `SearchActivities`
        /// is logged at most once per view model instance.
        /// </summary>
        private bool _searchAnalyticsRecorded;
        private readonly ITransactionService _transactionService;
        private readonly ITranslationService _translationService;
        private readonly IAuthenticationHandler _authenticationHandler;

        public IPlatformParameters PlatformParameters { get; set; }

        public ActivityPageViewModel(INavigationService navigationService, IEventAggregator eventAggregator) : base(navigationService)
        {
            _transactionService = DependencyService.Get<ITransactionService>();
            _translationService = DependencyService.Get<ITranslationService>();
            _authenticationHandler = DependencyService.Get<IAuthenticationHandler>();
            _searchAnalyticsRecorded = false;

            _eventAggregator = eventAggregator;
            // Any published `DataRefreshEvent` reloads the local list; the event payload is
            // ignored.
            _eventAggregator.GetEvent<Extensions.DataRefreshEvent>().Subscribe(async (obj) =>
            {
                await LoadTransactionsFromLocalStorageAsync();
            });

            NeedOverrideSoftBackButton = true;
            UsesSoftButtonIcon = false;
        }
        #endregion

        #region Navigating To/From

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A null parameter set, or one without the filter key, keeps the current `Filter`. The
            // `as` cast yields null for a value of another type, and the getter then rebuilds the
            // default filter.
            if (parameters != null)
            {
                if (parameters.ContainsKey(Constants.NavigationParametersConstants.Keys.ActivityFilter))
                {
                    Filter = parameters[Constants.NavigationParametersConstants.Keys.ActivityFilter] as ActivityFilter;
                }
            }

            // Rebinds the list at once with the filter just received, using the transactions
            // already held, before the reload below finishes.
            RefreshFilterState();

            // Starts the local load without blocking; the list fills when it finishes, and
            // a failed load leaves the earlier list in place.
            Device.BeginInvokeOnMainThread(async () => { await LoadTransactionsFromLocalStorageAsync(); });

            SelectedTransaction = null;
        }
        #endregion

        #region filter
        /// <summary>
        /// The getter never returns null: a missing filter, including one set to null, is replaced
        /// by the default on the next read.
        /// </summary>
        public ActivityFilter Filter
        {
            get
            {
                if (_filter == null) InitialiseFilter();
                return _filter;
            }
            set { SetProperty(ref _filter, value); }
        }
        private void InitialiseFilter()
        {
            // With `IsActive` false, `TransactionSource` skips both the state test and the
            // today-to-today date range until a filter is applied.
            _filter = new ActivityFilter
            {
                ActivityStateFilter = ActivityStateFilter.All,
                StartDate = DateTime.Today,
                EndDate = DateTime.Today,
                IsActive = false,
            };

            // Raised here because `InitialiseFilter` can be reached from the getter as well as
            // from `ClearFilterCommand`.
            RaisePropertyChanged("Filter");
        }
        private ActivityFilter _filter;
        #endregion

        #region collection management
        /// <summary>
        /// Returns true after storing the mapped list and raising both bound properties. Any
        /// exception returns false and leaves `_transactionList` as it was. `Select` is deferred,
        /// so the mapping runs again each time `_transactionList` is enumerated, for example on
        /// each `TransactionSource` read.
        /// </summary>
        private async Task<bool> LoadTransactionsFromLocalStorageAsync()
        {
            try
            {
                var activity = await _transactionService.GetAllTransactionsAsync();
                // A null or empty result becomes an empty list, so `TransactionSource` then yields
                // an empty collection.
                _transactionList = activity == null || !activity.Any() ? new List<TransactionSummaryViewComponent>() : activity.Select(txn => TransactionSummaryViewComponent.FromTransactionSummary(_translationService, txn));
                RaisePropertyChanged("Filter");
                RaisePropertyChanged("TransactionSource");
                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// `_transactionList` is the unfiltered source kept between reads. `_TransactionSource` is
        /// rebuilt from it on every read of `TransactionSource`.
        /// </summary>
        private IEnumerable<TransactionSummaryViewComponent> _transactionList = new List<TransactionSummaryViewComponent>();
        private ObservableCollection<TransactionSummaryViewComponent> _TransactionSource = new ObservableCollection<TransactionSummaryViewComponent>();

        public ObservableCollection<TransactionSummaryViewComponent> TransactionSource
        {
            get
            {
                // Starts empty so that no source transactions, or none surviving the filters,
                // gives an empty list rather than the previous result.
                _TransactionSource = new ObservableCollection<TransactionSummaryViewComponent>();

                if (_transactionList?.Any() ?? false)
                {
                    var transactions = _transactionList.ToList();

                    // filter transactions according to filter state
                    if (Filter.IsActive)
                    {
                        // The state test applies only when a specific state is chosen; the date
                        // range below applies whenever the filter is active.
                        if (Filter.ActivityStateFilter != ActivityStateFilter.All)
                        {
                            transactions = transactions
                                .Where(txn => txn.MatchesFilterState(Filter.ActivityStateFilter))
                                .ToList();
                        }
                        // The range comes from the filter's `StartDate` and `EndDate`. After
                        // `InitialiseFilter` both are today.
                        transactions = transactions
                            .Where(txn => txn.FallsWithinDateRange(new UtcDateRange(Filter.StartDate, Filter.EndDate)))
                            .ToList();
                    }

                    // filter transactions according to search text
                    if (!string.IsNullOrWhiteSpace(_searchText))
                    {
                        // The search text applies whether or not the filter is active; blank or
                        // whitespace-only text removes nothing.
                        transactions = transactions
                            .Where(txn => txn.MatchesSearchText(_searchText))
                            .ToList();
                    }

                    if (transactions != null && transactions.Any())
                    {
                        // Sorted newest first by `Created`.
                        _TransactionSource = new ObservableCollection<TransactionSummaryViewComponent>(transactions.OrderByDescending(txn => txn.Created));
                    }
                }

                return _TransactionSource;
            }
            set { SetProperty(ref _TransactionSource, value); }
        }

        private string _searchText = string.Empty;

        #endregion

        #region Commands

        /// <summary>
        /// A new command is built on each read. It can execute only for a non-null item whose
        /// `IsDeletable` is true.
        /// </summary>
        public Command DeleteActivity
        {
            get { return new Command<TransactionSummaryViewComponent>(async (obj) => await DoDeleteCommand(obj), CanExecuteDeleteCommand);
            }
        }

        /// <summary>
        /// Deletes by `Id`, logs `DeleteActivity` and reloads the list, then returns the service's
        /// result. Analytics and the reload run even when that result is false. Any exception,
        /// including one from a null argument, returns false without reloading.
        /// </summary>
        private async Task<bool> DoDeleteCommand(TransactionSummaryViewComponent transaction)
        {
            try
            {
                var result = await _transactionService.DeleteTransactionAsync(transaction.Id);

                AnalyticsService.LogEvent(AnalyticsEvent.DeleteActivity);

                await LoadTransactionsFromLocalStorageAsync();
                return result;
            }
            catch
            {
                return false;
            }
        }
        private bool CanExecuteDeleteActivity(TransactionSummaryViewComponent transaction) { return transaction?.IsDeletable ?? false; }
        private bool CanExecuteDeleteCommand(TransactionSummaryViewComponent transaction) { return transaction?.IsDeletable ?? false; }

        public ICommand NavigateCommand
        {
            get
            {
                // Built once and cached. The tapped row holds only a summary, so the full
                // transaction is fetched by `Id`, and `NavigationHelper` picks the page path from
                // it. Exceptions are swallowed, so a failed lookup simply means no navigation.
                return _navigateCommand ?? (_navigateCommand = new DelegateCommand<TransactionSummaryViewComponent>((txn) =>
                {
                    EnsureNavigationActionIsInvokedOnlyOnce(async () =>
                    {
                        try
                        {
                            var transaction = await _transactionService.GetTransactionByIdAsync(txn.Id);

                            var path = NavigationHelper.GetNavigationPathForTransaction(transaction);

                            // Pass the transaction as a parameter so that the Capture page knows which transaction to display
                            var navparams = new NavigationParameters();
                            // Added with a null value, so a receiving page can only test whether
                            // the key is present.
                            navparams.Add(NavigationParametersConstants.Keys.NavigatedFromActivityList, null);
                            navparams.Add(NavigationParametersConstants.Keys.Activity, transaction);
                            navparams.Add(NavigationParametersConstants.Keys.IsViewReadonly, true);

                            var np = navparams;
                            // The navigation is posted to the main thread, after the awaited
                            // lookup above.
                            Device.BeginInvokeOnMainThread(async () => { await _navigationService.NavigateAsync(path, np); });
                        }
                        catch
                        {
                        }
                    });
                }));
            }
        }
        private ICommand _navigateCommand;

        public string SearchText
        {
            get { return _searchText; }
            // The refresh and analytics below run only when the text actually changes.
            set
            {
                if (_searchText != value)
                {
                    SetProperty(ref _searchText, value);
                    RaisePropertyChanged("SearchText");

                    // `CanExecuteSearchCommand` always returns true, so every change refreshes
                    // `TransactionSource`.
                    if (SearchCommand.CanExecute(null))
                    {
                        if (!string.IsNullOrWhiteSpace(_searchText) && !_searchAnalyticsRecorded)
                        {
                            _searchAnalyticsRecorded = true;

                            AnalyticsService.LogEvent(AnalyticsEvent.SearchActivities);
                        }

                        SearchCommand.Execute(null);
                    }
                }
            }
        }

        public ICommand ClearFilterCommand
        {
            get
            {
                // Resets the filter to its defaults, logs `FilterActivities` and rebinds the list.
                // `SearchText` is left unchanged, so a search still applies.
                return _clearFilterCommand ?? (_clearFilterCommand = new DelegateCommand(() =>
                {
                    InitialiseFilter();

                    AnalyticsService.LogEvent(AnalyticsEvent.FilterActivities);

                    RaisePropertyChanged("TransactionSource");
                }));
            }
        }
        private ICommand _clearFilterCommand;

        public ICommand SearchCommand
        {
            get
            {
                // Created on first read and cached.
                _searchCommand = _searchCommand ?? new Command(DoSearchCommand, CanExecuteSearchCommand);
                return _searchCommand;
            }
        }
        private ICommand _searchCommand;

        void DoSearchCommand()
        {
            RefreshFilterState();
        }

        bool CanExecuteSearchCommand()
        {
            return true;
        }

        /// <summary>
        /// Only raises the notification; the filtering itself happens in the `TransactionSource`
        /// getter when the view reads it again.
        /// </summary>
        private void RefreshFilterState()
        {
            //This causes a binding refresh of TransactionSource!!!
            RaisePropertyChanged("TransactionSource");
        }
        #endregion

        #region IsBusy/IsRefreshing
        public bool IsBusy
        {
            get { return _isBusy; }
            // Raises `PropertyChanged` only on an actual change of value.
            set
            {
                if (_isBusy == value)
                    return;

                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        private bool _isBusy;
        #endregion

        #region LoadActivityCommand
        public Command LoadActivityCommand
        {
            get
            {
                // Created on first read and cached.
                return _loadActivityCommand ?? (_loadActivityCommand = new Command(async () => await ExecuteLoadActivityCommand()));
            }
        }
        private Command _loadActivityCommand;

        /// <summary>
        /// `IsBusy` blocks a second run while one is in progress. The list is reloaded only when
        /// synchronisation succeeds, so a failed sync keeps the current list. The `finally` block
        /// resets `IsBusy` on every path.
        /// </summary>
        private async Task ExecuteLoadActivityCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            LoadActivityCommand.ChangeCanExecute();

            try
            {
                var success = await SynchronizeTransactionData();

                if (success)
                {
                    await LoadTransactionsFromLocalStorageAsync();
                }
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage(ex.Message);
            }
            finally
            {
                IsBusy = false;

                LoadActivityCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Prepares an authentication context and then synchronises with it. A failure in either
        /// step returns false instead of throwing.
        /// </summary>
        private async Task<bool> SynchronizeTransactionData()
        {
            try
            {
                var authContext = await _authenticationHandler.PrepareCaptureAuthenticationContextAsync();

                await _transactionService.SynchronizeTransactionsAsync(authContext);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region IHardwareBackOverrideHandler

        /// <summary>
        /// Returns false when no `MasterDetailViewModel` instance exists; otherwise returns the
        /// result of `SelectCameraPageMenuItem`.
        /// </summary>
        public bool OnHardwareBackPressed()
        {
            return (MasterDetailViewModel.Instance != null) ? (MasterDetailViewModel.Instance.SelectCameraPageMenuItem()) : false;
        }

        #endregion

        #region selectedtransaction
        //This is a work-around for a bug in the Xamarin.Forms ListView

        public TransactionSummaryViewComponent SelectedTransaction
        {
            get { return _selectedTransaction; }
            set { SetProperty(ref _selectedTransaction, value); }
        }
        private TransactionSummaryViewComponent _selectedTransaction;
        #endregion

        #region FilterCommand

        public ICommand FilterCommand
        {
            get
            {
               // Passes `Filter.Clone()` rather than `Filter` itself. The edited filter returns
               // through the `ActivityFilter` key that `OnNavigatedTo` reads.
               return _filterCommand ?? (_filterCommand = new DelegateCommand(async () =>
                {
                    // navigate to Activity Filter page and pass in Filter as parameter
                    var navParameters = new NavigationParameters
                    {
                        {
                            NavigationParametersConstants.Keys.ActivityFilter,
                            Filter.Clone()
                        }
                    };

                    await _navigationService.NavigateAsync("ActivityFilterPage", navParameters, false);
                }));
            }
        }
        private ICommand _filterCommand;

        public override void OnSoftBackButtonPressed()
        {
            base.OnSoftBackButtonPressed();
            // After the base handling, opens the master menu when a `MasterDetail` page exists.
            if (BraviNor.UI.Core.Views.MasterDetail.ThisPage != null)
            {
                BraviNor.UI.Core.Views.MasterDetail.ThisPage.IsPresented = true;
            }
        }
        #endregion
    }
}
