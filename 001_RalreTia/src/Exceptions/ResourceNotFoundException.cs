using System;

namespace RalreTia.Exceptions
{
    /// <summary>
    /// The service answered that the requested resource does not exist.
    /// </summary>
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException()
        {
        }

        public ResourceNotFoundException(string message) : base(message)
        {
        }
    }
}
