using System;

namespace RalreTia.Services.Resource.Core.Exceptions
{
    /// <summary>
    /// No entity, or no store for the entity type, was found.
    /// </summary>
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message) : base(message)
        {
        }
    }
}
