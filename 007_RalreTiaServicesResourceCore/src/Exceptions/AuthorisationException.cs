using System;

namespace RalreTia.Services.Resource.Core.Exceptions
{
    /// <summary>
    /// The caller may not reach the entity type.
    /// </summary>
    public class AuthorisationException : Exception
    {
    }
}
