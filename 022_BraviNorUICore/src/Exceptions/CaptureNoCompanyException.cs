/*
 * Defines an exception for capture without a company, exposing error code 1001 through
 * IBraviNorException.
 */
using System;

namespace BraviNor.UI.Core.Exceptions
{
    public class CaptureNoCompanyException : Exception, IBraviNorException
    {
        private int errorCode = 1001;

        /// <summary>
        /// Chains through the one-argument constructor to the two-argument one, so every path ends
        /// in base(message, innerException), with null filled in for the omitted values.
        /// </summary>
        public CaptureNoCompanyException()
            : this(null)
        {
        }

        public CaptureNoCompanyException(string message)
            : this(message, null)
        {
        }

        public CaptureNoCompanyException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}
