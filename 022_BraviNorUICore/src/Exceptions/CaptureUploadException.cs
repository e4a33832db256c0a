/*
 * Defines an exception for capture upload failures with fixed error code 1003; its constructors
 * pass the message and inner exception straight to Exception.
 */
using System;

namespace BraviNor.UI.Core.Exceptions
{
    public class CaptureUploadException : Exception, IBraviNorException
    {
        private int errorCode = 1003;

        public CaptureUploadException()
        {
        }

        public CaptureUploadException(string message) : base(message)
        {
        }

        public CaptureUploadException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}
