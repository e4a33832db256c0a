/*
 * Holds the bearer token and user email for an authenticated call. The constructor rejects null,
 * empty or whitespace values, so both are always set once an instance exists.
 */
using System;

namespace BraviNor.Model.Authentication
{
    public class AuthenticationContext
    {
        public AuthenticationContext(string token, string userEmail)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                throw new ArgumentNullException(nameof(token));
            }
            Token = token;

            if (string.IsNullOrWhiteSpace(userEmail))
            {
                throw new ArgumentNullException(nameof(userEmail));
            }
            UserEmail = userEmail;
        }

        public string Token { get; private set; }
        public string UserEmail { get; private set; }
        /// <summary>
        /// Read from a shared constant, so every instance reports the same client id.
        /// </summary>
        public string ClientId => BraviNor.Common.Constants.Authentication.CaptureClientId;
    }
}
