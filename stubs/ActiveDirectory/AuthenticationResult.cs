// Stands in for ADAL's results and errors: AuthenticationResult, UserInfo, AdalException,
// AdalSilentTokenAcquisitionException.
using System;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    /// <summary>
    /// A token acquired and the account it was issued to.
    /// </summary>
    public class AuthenticationResult
    {
        internal AuthenticationResult(TokenCacheItem item)
        {
            AccessToken = item.AccessToken;
            ExpiresOn = item.ExpiresOn;
            TenantId = item.TenantId;
            UserInfo = new UserInfo { DisplayableId = item.DisplayableId, UniqueId = item.UniqueId };
        }

        /// <summary>The bearer token to send as "Authorization: Bearer ...".</summary>
        public string AccessToken { get; }

        public DateTimeOffset ExpiresOn { get; }

        public string TenantId { get; }

        public UserInfo UserInfo { get; }
    }

    /// <summary>
    /// The signed-in account.
    /// </summary>
    public class UserInfo
    {
        /// <summary>The account's sign-in name (its email address).</summary>
        public string DisplayableId { get; internal set; }

        /// <summary>The account's identifier in its directory.</summary>
        public string UniqueId { get; internal set; }
    }

    /// <summary>
    /// A failed token acquisition, with the sign-in service's error code.
    /// </summary>
    public class AdalException : Exception
    {
        public AdalException(string errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; }
    }

    /// <summary>
    /// Silent acquisition found no token to use; the user has to sign in.
    /// </summary>
    public class AdalSilentTokenAcquisitionException : AdalException
    {
        public AdalSilentTokenAcquisitionException()
            : base("failed_to_acquire_token_silently", "Failed to acquire token silently as no token was found in the cache. Call method AcquireToken")
        {
        }
    }
}
