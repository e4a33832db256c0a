/*
 * Signs users in and out through ADAL for a Graph resource, checks whether the internet is
 * reachable, and stores key-value pairs in one Xamarin.Auth account per app name. Authenticate
 * gets a token interactively and GetToken gets one silently. Both rebuild the context on the
 * authority of the first cached token, delete the sign-in site's cookies afterwards, and map the
 * ADAL result to an AuthenticationResult. PrepareCaptureAuthenticationContextAsync pairs the
 * silent token with an email address read from the secure data repository. The connectivity probe
 * keeps a static timestamp of its last success, so repeated checks within five seconds skip the
 * network.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BraviNor.DataAccess;
using BraviNor.DataAccess.Interfaces;
using BraviNor.Model.Authentication;
using BraviNor.UI.Core.Interfaces;
using BraviNor.UI.Core.Services;
using ADALAuthenticationContext = Microsoft.IdentityModel.Clients.ActiveDirectory.AuthenticationContext;
using ADALPlatformParameters = Microsoft.IdentityModel.Clients.ActiveDirectory.IPlatformParameters;
using DependencyService = Xamarin.Forms.DependencyService;
using AccountStore = Xamarin.Auth.AccountStore;

namespace BraviNor.UI.Core.Authentication
{
    public class AuthenticationHandler : IAuthenticationHandler
    {
        #region variable

        /// <summary>
        /// Authority for every new context; once the token cache holds items, the first item's
        /// authority replaces it for the token calls.
        /// </summary>
        public static string _authority = "https://login.windows.net/common";
        /// <summary>
        /// Site whose cookies are deleted after each successful token acquisition.
        /// </summary>
        public static string _authoritycookieurl = "https://login.microsoftonline.com/";
        public static string _returnUri = "https://localhost";
        public static string _graphResourceUri = "https://graph.microsoft.com/";
        /// <summary>
        /// Time of the last successful probe, shared by all instances; it stays null until the
        /// first success, so the first call always goes to the network.
        /// </summary>
        private static DateTime? _webConnectionLastVerified;
        private const string ClientId = "YOUR_AAD_CLIENT_ID";
        #endregion

        /// <summary>
        /// A context built this way uses ADAL's default shared token cache, so clearing it drops
        /// the cached tokens for every context using that cache.
        /// </summary>
        public void ResetAuthentication()
        {
            ADALAuthenticationContext authenticationContext = new ADALAuthenticationContext(_authority);
            authenticationContext.TokenCache.Clear();
        }

        /// <summary>
        /// Uses a strict comparison. Verified at t and asked with 5, a call at t+4s returns true
        /// and a call at t+5s returns false; with no timestamp it returns false.
        /// </summary>
        private bool WasWebConnectionVerifiedRecently(int elapsedSeconds)
        {
            if (_webConnectionLastVerified.HasValue)
                return _webConnectionLastVerified.Value.AddSeconds(elapsedSeconds) > DateTime.Now;
            return false;
        }

        /// <summary>
        /// Any exception, such as the 10-second timeout, is logged and reported as false; a
        /// non-success status returns false and leaves the timestamp unchanged.
        /// </summary>
        public async Task<bool> IsWebConnectionAvailable()
        {
            try
            {
                if (WasWebConnectionVerifiedRecently(5))
                    return true;

                using (var httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(10);
                    // The probe URL comes from CONNECTIVITY_PROBE_URL when that variable is set,
                    // otherwise from a fixed public site.
                    using (var response = await httpClient.GetAsync(Environment.GetEnvironmentVariable("CONNECTIVITY_PROBE_URL") ?? "https://google.com"))
                    {
                        var success = response.IsSuccessStatusCode;
                        if (success)
                            _webConnectionLastVerified = DateTime.Now;
                        return success;
                    }    
                }
            }
            catch (Exception e)
            {
                DiagnosticsService.LogMessage(string.Format("Failed to determine if web connection available : {0}", e));
            }
            
            return false;
        }

        /// <summary>
        /// Like ResetAuthentication, but it also clears platform cookies through the registered
        /// IClearCookies service.
        /// </summary>
        public void ADALSignOut()
        {
            ADALAuthenticationContext authContext = new ADALAuthenticationContext(_authority);
            authContext.TokenCache.Clear();
            DependencyService.Get<IClearCookies>().Clear();
        }

        public async Task<IAuthenticationResult> Authenticate(IPlatformParameters pp)
        {
            ADALAuthenticationContext authContext = new ADALAuthenticationContext(_authority);

            // Reusing the cached item's authority makes the request run under the authority the
            // cached token was issued for.
            if (authContext.TokenCache.ReadItems().Any())
                authContext = new ADALAuthenticationContext(authContext.TokenCache.ReadItems().First().Authority);

            var parameters = pp.GetParameter<ADALPlatformParameters>();

            var authResult = await authContext.AcquireTokenAsync(_graphResourceUri, ClientId,
                new Uri(_returnUri), parameters);

            // DependencyService returns null when no cookie store is registered, and the
            // null-conditional call then skips the deletion.
            var platformCookieStore = DependencyService.Get<IPlatformCookieStore>();
            platformCookieStore?.DeleteAllCookiesForSite(_authoritycookieurl);

            return new AuthenticationResult
            {
                EmailAddress = authResult.UserInfo.DisplayableId,
                AccessToken =  authResult.AccessToken,
                UniqueId = authResult.UserInfo.UniqueId
            };
        }

        public async Task<IAuthenticationResult> GetToken()
        {
            ADALAuthenticationContext authContext = new ADALAuthenticationContext(_authority);

            if (authContext.TokenCache.ReadItems().Any())
                authContext = new ADALAuthenticationContext(authContext.TokenCache.ReadItems().First().Authority);

            // Silent acquisition needs a usable cached token; when user interaction is required,
            // ADAL throws, and the exception reaches the caller.
            var authResult = await authContext.AcquireTokenSilentAsync(_graphResourceUri, ClientId);

            var platformCookieStore = DependencyService.Get<IPlatformCookieStore>();
            platformCookieStore?.DeleteAllCookiesForSite(_authoritycookieurl);

            return new AuthenticationResult
            {
                EmailAddress = authResult.UserInfo.DisplayableId,
                AccessToken = authResult.AccessToken,
                UniqueId = authResult.UserInfo.UniqueId
            };
        }

        /// <summary>
        /// Fails in the same way as GetToken when no silent token is available; the stored email
        /// address is passed as the endpoint.
        /// </summary>
        public async Task<AuthenticationContext> PrepareCaptureAuthenticationContextAsync()
        {
            var secureRepo = Xamarin.Forms.DependencyService.Get<ISecureDataRepository>();
            var adalAuthResult = await this.GetToken();
            var endPoint = secureRepo.RetrieveValue(SecureDataKey.emailaddress);
            return new AuthenticationContext(adalAuthResult.AccessToken, endPoint);
        }

        /// <summary>
        ///     Deletes a given value by a given key.
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <param name="key">The key corresponding to the value that is to be deleted.</param>
        public void DeleteValue(string appName, string key)
        {
            // Only the first account stored under appName is looked at; a missing account or key
            // leaves storage untouched.
            var account = AccountStore.Create().FindAccountsForService(appName).FirstOrDefault();
            if (account == null)
            {
                return;
            }

            if (account.Properties.ContainsKey(key))
            {
                account.Properties.Remove(key);
                AccountStore.Create().Save(account, appName);
            }
        }
        /// <inheritdoc />
        public void SaveValue(string appName, string key, string value)
        {
            var account = AccountStore.Create().FindAccountsForService(appName).FirstOrDefault();
            if (account == null)
            {
                // The username is a fixed value, since accounts are found by service name and not
                // by user.
                account = new Xamarin.Auth.Account
                {
                    Username = "not_needed"
                };
            }

            // Adds the key or overwrites it, then saves the whole account under appName, which
            // also creates the account on its first save.
            if (!account.Properties.ContainsKey(key))
            {
                account.Properties.Add(key, value);
            }
            else
            {
                account.Properties[key] = value;
            }
            AccountStore.Create().Save(account, appName);
        }

        /// <inheritdoc />
        public string RetrieveValue(string appName, string key)
        {
            // Returns null both for a missing account and for a missing key, so callers cannot
            // tell the two apart.
            var account = AccountStore.Create().FindAccountsForService(appName).FirstOrDefault();
            if (account is null)
            {
                return null;
            }

            return !account.Properties.ContainsKey(key) ? null : account.Properties[key];
        }
    }
}
