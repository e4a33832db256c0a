/*
 * Runs a picker page that chooses one coded resource for a single field of a transaction. The
 * list, the transaction, the field key, the mandatory flag and the title all arrive as navigation
 * parameters. The list is filtered by the search text and sorted each time it is read. Picking an
 * item, or clearing, writes the value into the transaction under the key and then navigates back.
 * Both back buttons also navigate back with the same query, but write nothing.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BraviNor.Core.Interfaces;
using BraviNor.Localization.Interfaces;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Headers;
using System.Net.Http;
using BraviNor.Model;
using BraviNor.Model.Authentication;
using BraviNor.Model.Transaction;
using BraviNor.Model.Resource;

namespace BraviNor.UI.Core.ViewModels
{
    public class ListViewPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        /// <summary>
        /// This query is attached to every back navigation from this page, whether or not a value
        /// was written.
        /// </summary>
        private const string QUERY = "?skipit=true";

        private readonly IPageDialogService _pageDialogService;

        private string _title = string.Empty;

        private TransactionBase _transaction;
        private string _key;

        private string _searchText = string.Empty;

        private IEnumerable<CodedResourceBase> _data;
        public IEnumerable<CodedResourceBase> Data {
            get {
                if(_data != null) {
                    // The filter is a case-insensitive substring match, and it is recomputed on
                    // each read. An empty search text matches every item, because any string
                    // contains "". For example, a search of "AB" keeps "Cab".
                    return _data.Where(a => a.DisplayValue.ToLowerInvariant().Contains(_searchText.ToLowerInvariant())).OrderBy(a => a.DisplayValue);
				}
				// When no data has been supplied, the view gets null rather than an empty list.
				return null;
            }
            set {
                SetProperty(ref _data, value);
            }
        }

        private object _selectedItem;
        public object SelectedItem {
            get {
                return _selectedItem;
            }
            // The setter does not store the item in `_selectedItem`. Selecting an item writes it
            // straight into the transaction and leaves the page.
            set {
                SetTransactionValue(value);
            }
        }

        public ListViewPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // `Data` is replaced only when the parameter is present, so a navigation without it
            // keeps the previous list.
            if (parameters.TryGetValue(NavigationParametersConstants.Keys.Data, out IEnumerable<CodedResourceBase> data))
            {
                Data = data;
            }

            if(parameters.TryGetValue(NavigationParametersConstants.Keys.Transaction, out TransactionBase transaction))
            {
                // An `ImageOnlyTransaction` is kept as is. Any other type goes through an `as
                // LedgerTransaction` cast and becomes null if it is not a ledger transaction, and
                // with a null transaction a selection does nothing.
                _transaction = transaction is ImageOnlyTransaction ? (TransactionBase)(transaction as ImageOnlyTransaction) : transaction as LedgerTransaction;
            }

            // These three values are read with the indexer and cast directly, unlike the two
            // above, so each must be present with the expected type.
            _key = (string)parameters[NavigationParametersConstants.Keys.Key];
            // A mandatory field cannot be cleared, so clearing is offered only for optional ones.
            CanClear = !((bool)parameters[NavigationParametersConstants.Keys.IsMandatory]);
            Title = (string)parameters[NavigationParametersConstants.Keys.DisplayName];

            RaisePropertyChanged(nameof(_transaction));
        }

        private ICommand _clearSelection;
        public ICommand ClearSelection =>
            _clearSelection ?? (_clearSelection = new DelegateCommand(() =>
                {
                    // Clearing writes null under the key and leaves the page, just as a selection
                    // does.
                    SetTransactionValue(null);
                }));

        private bool _canClear;
        public bool CanClear {
            get {
                return _canClear;
            }
            set {
                SetProperty(ref _canClear, value);
            }
        }

        public string Title {
            get {
                return _title;
            }
            set {
                SetProperty(ref _title, value);
            }
        }

        public string SearchText {
            get {
                return _searchText;
            }
            set {
                // `Data` is re-raised only when the text actually changed, which makes the view
                // re-run the filter.
                if (SetProperty(ref _searchText, value))
                    RaisePropertyChanged(nameof(Data));
            }
        }

        public override void OnSoftBackButtonPressed()
        {
			base.OnSoftBackButtonPressed();
			_navigationService.GoBackAsync(new NavigationParameters(QUERY));
        }

        public bool OnHardwareBackPressed()
        {
			_navigationService.GoBackAsync(new NavigationParameters(QUERY));
            // Returning true reports the hardware back press as handled, so only this navigation
            // takes place.
            return true;
        }

        private void SetTransactionValue(object value)
        {
            // Without a transaction there is nothing to write into, so the page stays open.
            if(_transaction != null)
            {
                _transaction.SetValue(_key, value);
                _navigationService.GoBackAsync(new NavigationParameters(QUERY));
            }
        }
    }
}
