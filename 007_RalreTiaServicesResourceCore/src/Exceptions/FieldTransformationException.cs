using System;

namespace RalreTia.Services.Resource.Core.Exceptions
{
    /// <summary>
    /// A field value that could not be converted to its property's type.
    /// </summary>
    public class FieldTransformationException : Exception
    {
        public FieldTransformationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
