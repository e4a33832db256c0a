// Stands in for ADAL's AuthenticationContext and the sign-in service behind it: the account named by the
// setting SIGNIN_USER signs in (no network), and a random bearer token is issued and cached.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    /// <summary>
    /// Acquires tokens from one authority, keeping them in <see cref="TokenCache"/>.
    /// </summary>
    public class AuthenticationContext
    {
        /// <summary>How long an issued access token is valid.</summary>
        private static readonly TimeSpan _tokenLifetime = TimeSpan.FromHours(1);

        public AuthenticationContext(string authority)
        {
            if (string.IsNullOrWhiteSpace(authority))
                throw new ArgumentNullException(nameof(authority));

            Authority = authority.EndsWith("/") ? authority : authority + "/";
            TokenCache = TokenCache.DefaultShared;
        }

        public string Authority { get; }

        public TokenCache TokenCache { get; }

        /// <summary>
        /// Signs in the account named by SIGNIN_USER and issues a token for the resource. The token is cached
        /// under the account's tenant authority (replacing "common"). Without an account to sign in the
        /// sign-in counts as cancelled by the user.
        /// </summary>
        public Task<AuthenticationResult> AcquireTokenAsync(string resource, string clientId, Uri redirectUri, IPlatformParameters parameters)
        {
            if (string.IsNullOrWhiteSpace(resource))
                throw new ArgumentNullException(nameof(resource));
            if (string.IsNullOrWhiteSpace(clientId))
                throw new ArgumentNullException(nameof(clientId));
            if (redirectUri == null)
                throw new ArgumentNullException(nameof(redirectUri));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            var user = Environment.GetEnvironmentVariable("SIGNIN_USER");
            if (string.IsNullOrWhiteSpace(user))
                throw new AdalException("authentication_canceled", "User canceled authentication.");

            user = user.Trim();
            var tenantId = StableId("tenant:" + user.Substring(user.IndexOf('@') + 1).ToLowerInvariant());
            var authority = Authority.EndsWith("/common/", StringComparison.OrdinalIgnoreCase)
                ? Authority.Substring(0, Authority.Length - "common/".Length) + tenantId + "/"
                : Authority;

            var item = new TokenCacheItem
            {
                Authority = authority,
                ClientId = clientId,
                Resource = resource,
                DisplayableId = user,
                UniqueId = StableId("user:" + user.ToLowerInvariant()),
                TenantId = tenantId
            };
            Issue(item);
            TokenCache.Store(item);
            return Task.FromResult(new AuthenticationResult(item));
        }

        /// <summary>
        /// Gives the cached token for the resource and client, renewing it when expired as a refresh would;
        /// fails with "failed_to_acquire_token_silently" when nothing matching is cached. A "common" context
        /// matches tokens of any tenant.
        /// </summary>
        public Task<AuthenticationResult> AcquireTokenSilentAsync(string resource, string clientId)
        {
            var common = Authority.EndsWith("/common/", StringComparison.OrdinalIgnoreCase);
            var item = TokenCache.ReadItems().FirstOrDefault(i =>
                (common || string.Equals(i.Authority, Authority, StringComparison.OrdinalIgnoreCase))
                && i.Resource == resource && i.ClientId == clientId);
            if (item == null)
                throw new AdalSilentTokenAcquisitionException();

            if (item.ExpiresOn <= DateTimeOffset.UtcNow)
            {
                Issue(item);
                TokenCache.Store(item);
            }
            return Task.FromResult(new AuthenticationResult(item));
        }

        private static void Issue(TokenCacheItem item)
        {
            item.AccessToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            item.ExpiresOn = DateTimeOffset.UtcNow.Add(_tokenLifetime);
        }

        /// <summary>
        /// The same identifier for the same text, as the directory keeps one per account and tenant.
        /// </summary>
        private static string StableId(string text) =>
            new Guid(SHA256.HashData(Encoding.UTF8.GetBytes(text)).Take(16).ToArray()).ToString();
    }

    /// <summary>
    /// Platform-specific sign-in settings (the window or activity that shows the sign-in).
    /// </summary>
    public interface IPlatformParameters
    {
    }
}
