/*
 * Adds a group id to the authentication context. The base constructor checks the token and email
 * first, then the group id gets the same blank check.
 */
using System;

namespace BraviNor.Model.Authentication
{
    public class ResourceAuthenticationContext : AuthenticationContext
    {
        public ResourceAuthenticationContext(string token, string userEmail, string groupId) : base(token, userEmail)
        {
            if (string.IsNullOrWhiteSpace(groupId))
            {
                throw new ArgumentNullException(nameof(groupId));
            }
            GroupId = groupId;
        }

        public string GroupId { get; private set; }
    }
}
