namespace RalreTia.Components.Validation.Exceptions
{
    /// <summary>
    ///     Thrown when a validation is attempted with a null schema.
    /// </summary>
    public class NullSchemaException : System.Exception
    {
        #region Constructors
        /// <summary>
        ///     Constructs a new instance of <see cref="NullSchemaException"/>.
        /// </summary>
        public NullSchemaException()
        {
        }

        /// <summary>
        ///     Constructs a new instance of <see cref="NullSchemaException"/>.
        /// </summary>
        /// <param name="message">Message for the exception.</param>
        public NullSchemaException(string message)
            : base(message)
        {
        }

        /// <summary>
        ///     Constructs a new instance of <see cref="NullSchemaException"/>.
        /// </summary>
        /// <param name="message">Message for the exception.</param>
        /// <param name="innerException">Inner exception for the exception.</param>
        public NullSchemaException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        ///     Constructs a new instance of <see cref="NullSchemaException"/> for serialization.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        protected NullSchemaException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
