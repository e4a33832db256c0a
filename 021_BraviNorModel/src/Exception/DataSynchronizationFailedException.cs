/*
 * Wraps the underlying synchronization error under a fixed message and keeps the original as the
 * inner exception.
 */
using System;

namespace BraviNor.Model.Exception
{
    public class DataSynchronizationFailedException : System.Exception
    {
        public DataSynchronizationFailedException(System.Exception innerException) : base("Data synchronization failed", innerException)
        {
        }
    }
}
