/*
 * Logging contract with separate entry points for messages, arbitrary objects and exceptions.
 */
using System;

namespace BraviNor.UI.Core.Interfaces
{
    public interface IDebugHandler
    {
        void LogMessage(string message);
        void LogDebug(object obj);
        void LogError(Exception err);
    }
}
