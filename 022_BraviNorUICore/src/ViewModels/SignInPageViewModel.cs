/*
 * Runs the sign-in screen. The user must tick a terms checkbox before the sign-in button is
 * enabled. Pressing it checks for a web connection, then opens o365SignInPage, or shows
 * WebPageUnavailable modally when there is no connection. Before opening the sign-in page it wipes
 * the secure data store and the remembered company, then records the current app version as the
 * agreed terms version. TermsAccepted and SigningIn together decide SignInButtonEnabled, and
 * SigningIn also blocks the checkbox toggle during a sign-in. The checkbox image name depends on
 * the runtime platform.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Navigation;
using BraviNor.Core.Model;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Model.Authentication;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using Xamarin.Forms;

namespace BraviNor.UI.Core.ViewModels
{
    public class SignInPageViewModel : ViewModelBase, IHardwareBackOverrideHandler
    {
        private readonly ISecureDataRepository _secureDataRepo;

        private bool _termsAccepted;
        private bool _signingIn;
        private string _checkboxImage;

        public SignInPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            SignInCommand = new Command(Navigate);
            TapCommand = new Command(OnTapped);
            TandCCommand = new Command<string>(OnTermsAndConditions);
            AcceptTermsCommand = new Command(OnToggleAcceptTerms);
            
            _secureDataRepo = DependencyService.Get<ISecureDataRepository>();

            // Called here so the checkbox has an image before any toggle.
            RefreshTermsAgreedCheckboxImage();
        }

        public IPlatformParameters PlatformParameters { get; set; }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Cleared on every arrival, so the button is enabled again when the user comes back to
            // this page.
            SigningIn = false;
        }

        public bool TermsAccepted
        {
            get { return _termsAccepted; }
            set
            {
                // SignInButtonEnabled is derived, so its change is raised by hand whenever either
                // of its inputs changes.
                SetProperty(ref _termsAccepted, value);
                RaisePropertyChanged(nameof(SignInButtonEnabled));
                RefreshTermsAgreedCheckboxImage();
            }
        }

        public bool SignInButtonEnabled => TermsAccepted && !SigningIn;

        public bool SigningIn
        {
            get { return _signingIn; }
            set
            {
                // No equality check here: every assignment raises a change for
                // SignInButtonEnabled.
                _signingIn = value;
                RaisePropertyChanged(nameof(SignInButtonEnabled));
            }
        }

        public string CheckBoxImage
        {
            get { return _checkboxImage; }

            set { SetProperty(ref _checkboxImage, value); }
        }

        public ICommand SignInCommand { get; private set; }
        public ICommand AcceptTermsCommand { get; private set; }
        public ICommand TapCommand { get; private set; }
        public ICommand TandCCommand { get; private set; }

        private void OnTapped()
        {

        }

        private void OnTermsAndConditions(string link)
        {
            // The command parameter has to be an absolute URI string, or the Uri constructor
            // throws.
            Device.OpenUri(new Uri(link));
        }

        private void OnToggleAcceptTerms()
        {
            // Ignored during a sign-in, so the terms state cannot change while one is running.
            if (!SigningIn)
                TermsAccepted = !TermsAccepted;
        }

        private void Navigate()
        {
            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
                try
                {
                    SigningIn = true;

                    // IsInternetConnectionAvailable returns false on any error, which leads to the
                    // unavailable page.
                    if (await IsInternetConnectionAvailable())
                    {
                        // Clearing runs before SetTermsAgreedVersion, so DeleteAllValues does not
                        // remove the terms version written just after it.
                        await ClearCachedValues();

                        SetTermsAgreedVersion();

                        AnalyticsService.LogEvent(AnalyticsEvent.O365SignIn);

                        // Both flags are sent as strings: "True" from bool.TrueString and "true".
                        await _navigationService.NavigateAsync("o365SignInPage",
                            new NavigationParameters
                            {
                                { Constants.NavigationParametersConstants.Keys.Passcode, bool.TrueString},
                                { "create", "true" }
                            });
                    }
                    else
                    {
                        await _navigationService.NavigateAsync("WebPageUnavailable", null, useModalNavigation: true);
                    }
                }
                catch (Exception ex)
                {
                    DiagnosticsService.LogMessage($"SignIn navigation exception : {ex}");
                }
                finally
                {
                    // Resets SigningIn on the success, offline and error paths alike.
                    SigningIn = false;
                }
            });
        }

        private async Task ClearCachedValues()
        {
            // Removes every secure value and the LastSelectedCompany application property.
            // SavePropertiesAsync then persists that removal.
            _secureDataRepo.DeleteAllValues();

            Application.Current.Properties.Remove("LastSelectedCompany");
            await Application.Current.SavePropertiesAsync();
        }

        private void SetTermsAgreedVersion()
        {
            try
            {
                // A failure to read or store the version is only logged, and sign-in goes on.
                var currentVersion = DependencyService.Get<IApplicationPropertyHandler>().VersionNumber();
                _secureDataRepo.UpsertValue(SecureDataKey.termsagreedversion, currentVersion);
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"{nameof(SetTermsAgreedVersion)} failed : {ex}");
            }
        }

        public bool OnHardwareBackPressed()
        {
            return SuspendApplication();
        }

        private void RefreshTermsAgreedCheckboxImage()
        {
            // Only iOS and Android set an image. On any other platform CheckBoxImage keeps its old
            // value, and the change is still raised.
            if (Device.RuntimePlatform == Device.iOS)
            {
                CheckBoxImage = TermsAccepted ? "Images/checkbox-checked" : "Images/checkbox-unchecked";
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                CheckBoxImage = TermsAccepted ? "checkboxchecked" : "checkboxunchecked";
            }

            RaisePropertyChanged(nameof(CheckBoxImage));
        }

        private async Task<bool> IsInternetConnectionAvailable()
        {
            try
            {
                return await DependencyService.Get<IAuthenticationHandler>().IsWebConnectionAvailable();
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"Failed to determine internet connection state : {ex}");
            }

            return false;
        }
    }
}
