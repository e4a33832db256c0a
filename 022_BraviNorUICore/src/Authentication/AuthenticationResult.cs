using BraviNor.UI.Core.Interfaces;

namespace BraviNor.UI.Core.Authentication
{
    /// <summary>
    /// The signed-in user's values, filled by the authentication handler.
    /// </summary>
    public class AuthenticationResult : IAuthenticationResult
    {
        public string AccessToken { get; set; }

        public string EmailAddress { get; set; }

        public string UniqueId { get; set; }
    }
}
