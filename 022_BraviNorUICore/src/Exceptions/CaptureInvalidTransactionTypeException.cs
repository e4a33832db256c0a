/*
 * Defines an exception for an invalid transaction type during capture, exposing a fixed numeric
 * code through IBraviNorException alongside the usual three exception constructors.
 */
using System;

namespace BraviNor.UI.Core.Exceptions
{
    /// <summary>
    /// ErrorCode is always 1002, exposed through IBraviNorException whichever constructor is used.
    /// </summary>
    public class CaptureInvalidTransactionTypeException : Exception, IBraviNorException
    {
        /// <summary>
        /// Assigned by the field initializer before any constructor body runs and never reassigned
        /// afterwards.
        /// </summary>
        private int errorCode = 1002;

        public CaptureInvalidTransactionTypeException()
        {
        }

        public CaptureInvalidTransactionTypeException(string message)
            : base(message)
        {
        }

        public CaptureInvalidTransactionTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}
