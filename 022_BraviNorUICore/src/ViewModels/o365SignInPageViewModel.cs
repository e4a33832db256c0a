/*
 * Signs the user in through the authentication handler on arrival. If there is no web connection,
 * a modal "unavailable" page is shown. Otherwise the authentication state is reset, the user is
 * authenticated with `PlatformParameters`, and the returned email address is stored. The page then
 * opens the passcode page modally or goes back. Failures are logged, and navigation errors are
 * logged twice: once where they occur and once in `OnNavigatedTo`.
 */
using Prism.Navigation;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraviNor.Model;
using System;
using BraviNor.UI.Core.Services;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Constants;
using BraviNor.DataAccess.Interfaces;
using System.Linq;

namespace BraviNor.UI.Core.ViewModels
{
    public class o365SignInPageViewModel : ViewModelBase
    {
        private readonly IAuthenticationHandler _authenticationHandler;
        private readonly ISecureDataRepository _secureRepo;

        /// <summary>
        /// These platform parameters are passed unchanged to the authentication handler, which
        /// receives them through this settable property.
        /// </summary>
        public IPlatformParameters PlatformParameters { get; set; }

        public o365SignInPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            _authenticationHandler = DependencyService.Get<IAuthenticationHandler>();
            _secureRepo = DependencyService.Get<ISecureDataRepository>();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            EnsureNavigationActionIsInvokedOnlyOnce(async () =>
            {
              try
              {
                
                // The connectivity check runs inside the base's once-only guard, before any
                // authentication is attempted.
                if (! await _authenticationHandler.IsWebConnectionAvailable())
			{
                    await _navigationService.NavigateAsync("WebPageUnavailable", useModalNavigation: true, animated: true);
                }
                else
			{
					await NavigateToPasscodeScreenAsync(parameters);
				}
              }
              catch (Exception ex)
              {
                // This also catches the exception rethrown by `NavigateToPasscodeScreenAsync`, so
                // such errors end here after being logged.
                DiagnosticsService.LogMessage($"Sign-in navigation failed : {ex}");
              }
            });
		}

        public async Task<bool> AuthenticateUser()
        {
            try
            {
                var authenticationResult = await _authenticationHandler.Authenticate(PlatformParameters);

                // The email address stored here is what the side menu later shows.
                _secureRepo.UpsertValue(BraviNor.DataAccess.SecureDataKey.emailaddress, authenticationResult.EmailAddress);
                
                return true;                
            }
            catch (Exception ex)
            {
                DiagnosticsService.LogMessage($"User authentication failed : {ex}");
            }
            // Any exception from authentication or storage is logged and reported as false rather
            // than propagated.
            return false;
        }

        private async Task NavigateToPasscodeScreenAsync(INavigationParameters parameters)
        {
            try
            {
                // The previous authentication state is reset before every attempt.
                _authenticationHandler.ResetAuthentication();

                var isAuthenticated = await AuthenticateUser();

                // All three conditions must hold. The comparison with `Boolean.TrueString` is
                // exact and case-sensitive, so a value of "true" sends the user back instead.
                if (parameters.ContainsKey(NavigationParametersConstants.Keys.Passcode)
                    && isAuthenticated
                    && (string)parameters[NavigationParametersConstants.Keys.Passcode] == Boolean.TrueString)
                {
                    // Only the "create" entry is forwarded. Its key is found by comparing key
                    // strings, so the incoming parameters are expected to contain it.
                    NavigationParameters np = new NavigationParameters
                    {
                        { parameters.Keys.FirstOrDefault(x => x.ToString() == "create"), (string)parameters["create"] }
                    };

                    // The "firstLaunch" property is added and persisted only once; later sign-ins
                    // leave it untouched.
                    if (!Application.Current.Properties.ContainsKey("firstLaunch"))
                    {
                        Application.Current.Properties.Add("firstLaunch", true);

                        await Application.Current.SavePropertiesAsync();
                    }

                    await _navigationService.NavigateAsync("PasscodePage", np, useModalNavigation: true, animated: true);
                }
                else
                    await _navigationService.GoBackAsync();
            }
            catch(Exception ex)
            {
                DiagnosticsService.LogMessage($"Navigation exception : {ex}");

                // The exception is rethrown after logging so that the caller's catch block records
                // it as well.
                throw;
            }
        }
    }
}
