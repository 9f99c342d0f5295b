/*
 * Declares info, debug and error logging; the error message is optional and defaults to null.
 */
using System;

namespace RenneDex.Abstractions
{
    public partial interface ILogger
    {
        void LogInfo(string message);
        void LogDebug(string message);
        void LogError(Exception exception, string message = null);
    }
}
