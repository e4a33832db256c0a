/*
 * Lists the companies available to the user and, once one is picked, syncs that company's
 * resources before moving on to the camera page. Each arrival reloads the list through
 * RefreshDataAsync. That method clears CompanySource, prepares an authentication context, fetches
 * the companies and reports failures with localized alerts. Picking a company sets
 * IsSynchingCompany and DownloadText for the UI, stores the choice through
 * SetSelectedCompanyAndRefreshResourcesAsync, then navigates to CameraPage on the main thread.
 * While either busy flag, IsRefreshingCompanyList or IsSynchingCompany, is set, a manual refresh
 * is refused.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using RalreTia.Async;
using BraviNor.Core.Interfaces;
using BraviNor.Core.Model;
using BraviNor.Localization.Interfaces;
using BraviNor.Model.Exception;
using BraviNor.Model.Language;
using BraviNor.UI.Core.Constants;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class CompanySelectPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IResourceService _resourceService;
        private readonly ITranslationService _translationService;
        private readonly IAuthenticationHandler _authenticator;

        private ObservableCollection<CompanySelection> _companySource;
        private CompanySelection _selectedCompany;
        private ICommand _navigateCommand;
        private ICommand _refreshCommand;
        private string _downloadText;
        private bool _isSynchingCompany;
        private bool _isRefreshingCompanyList;

        public CompanySelectPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _translationService = DependencyService.Get<ITranslationService>();
            _resourceService = DependencyService.Get<IResourceService>();
            _authenticator = DependencyService.Get<IAuthenticationHandler>();
        }

        public IPlatformParameters PlatformParameters { get; set; }

        public ObservableCollection<CompanySelection> CompanySource
        {
            get { return _companySource; }
            set { SetProperty(ref _companySource, value); }
        }

        public CompanySelection SelectedCompany
        {
            get { return _selectedCompany; }
            set { SetProperty(ref _selectedCompany, value); }
        }

        public ICommand NavigateCommand => _navigateCommand ?? (_navigateCommand =
                                               new DelegateCommand(SelectCompanyAndNavigateToCamera));

        /// <summary>
        /// The canExecute delegate and RefreshAsync test the same two busy flags, so a refresh is
        /// turned away while a list load or a company sync is running.
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new DelegateCommand(
                                              async () => { await RefreshAsync(); },
                                              () => !(IsRefreshingCompanyList || IsSynchingCompany)));

        public string DownloadText
        {
            get { return _downloadText; }
            set { SetProperty(ref _downloadText, value); }
        }

        public bool IsSynchingCompany
        {
            get { return _isSynchingCompany; }
            set
            {
                SetProperty(ref _isSynchingCompany, value);
                RaisePropertyChanged(nameof(IsSynchingCompany));
            }
        }

        public bool IsRefreshingCompanyList
        {
            get { return _isRefreshingCompanyList; }
            set
            {
                // Compared by hand, so a change is raised only when the value actually differs.
                if (_isRefreshingCompanyList == value)
                    return;

                _isRefreshingCompanyList = value;
                RaisePropertyChanged(nameof(IsRefreshingCompanyList));
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Starts RefreshDataAsync through an AsyncLazy and takes its awaiter's result
            // synchronously inside this non-async override.
            new AsyncLazy<Task>(async () => await RefreshDataAsync()).GetAwaiter().GetResult();
        }

        public bool OnHardwareBackPressed()
        {
            // Returns true with no other action, unlike the pages that call SuspendApplication.
            return true;
        }

        private void SelectCompanyAndNavigateToCamera()
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                // The busy state is set before any await, so the progress text shows and
                // RefreshAsync refuses to run while the sync is in progress.
                IsSynchingCompany = true;
                DownloadText = _translationService.ToCurrentLanguage(TranslationKey.DownloadingCompanyData);

                try
                {
                    var authenticationContext = await _authenticator.PrepareCaptureAuthenticationContextAsync();
                    // Reads the backing field, which holds whatever the list binding last assigned
                    // to SelectedCompany.
                    await _resourceService.SetSelectedCompanyAndRefreshResourcesAsync(authenticationContext, _selectedCompany);
                }
                catch (BraviNor.Model.CompanySelectionExpiredException)
                {
                    // An expired selection reloads the list and stays on this page.
                    // IsSynchingCompany is still true during that reload, because the finally
                    // block runs only after the return.
                    await RefreshDataAsync(true);
                    return;
                }
                catch (Exception exception)
                {
                    // Any other failure shows a generic alert and returns, so the page moves to
                    // the camera only after a successful sync.
                    Device.BeginInvokeOnMainThread(async () => { await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error), _translationService.ToCurrentLanguage(TranslationKey.Failed_to_set_company), _translationService.ToCurrentLanguage(TranslationKey.OK)); });
                    return;
                }
                finally
                {
                    // Runs on every path, including both early returns, so the progress text and
                    // the busy flag are cleared after a failed sync too.
                    DownloadText = string.Empty;
                    IsSynchingCompany = false;
                }

                // Navigation is posted to the main thread only after the finally block has cleared
                // the busy state.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var parameters = new NavigationParameters { { "select", nameof(ViewModelUri.CameraPage) } };

                    await _navigationService.NavigateAsync(ViewModelUri.CameraPage, parameters);
                });
            });
        }

        private async Task RefreshAsync()
        {
            if (!(IsRefreshingCompanyList || IsSynchingCompany))
            {
                await RefreshDataAsync();
            }
        }

        private async Task RefreshDataAsync(bool listExpired = false)
        {
            try
            {
                IsRefreshingCompanyList = true;

                // The list is cleared first, so no old companies show during the load. It stays
                // empty if the fetch fails or returns null.
                CompanySource = null;

                var authenticationContext = await _authenticator.PrepareCaptureAuthenticationContextAsync();

                var companies = await _resourceService.GetCompaniesAsync(authenticationContext);

                if (companies != null)
                {
                    CompanySource = new ObservableCollection<CompanySelection>(companies);
                }
            }
            catch (NoCompaniesFoundException)
            {
                // With no companies, the user is alerted and then sent to the sign-in page through
                // an absolute navigation URI, which Prism treats as a new navigation stack.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.NoCompaniesTitle),
                        _translationService.ToCurrentLanguage(TranslationKey.NoCompaniesMessage),
                        _translationService.ToCurrentLanguage(TranslationKey.OK));

                    await _navigationService.NavigateAsync("http://myapp.com/SignInPage");
                });
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory and every other error show the same download-problem alert and
                // leave the list empty.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error),
                        _translationService.ToCurrentLanguage(TranslationKey.ProblemDownloadingDataError),
                        _translationService.ToCurrentLanguage(TranslationKey.OK));
                });
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _pageDialogService.DisplayAlertAsync(_translationService.ToCurrentLanguage(TranslationKey.Error),
                        _translationService.ToCurrentLanguage(TranslationKey.ProblemDownloadingDataError),
                        _translationService.ToCurrentLanguage(TranslationKey.OK));
                });
            }
            finally
            {
                // Cleared in finally, so RefreshAsync can run again after success or any failure.
                IsRefreshingCompanyList = false;
            }
        }
    }
}
