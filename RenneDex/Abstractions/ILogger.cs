using System;

namespace RenneDex.Abstractions
{
    /// <summary>
    /// Logger contract that takes exception and a message
    /// </summary>
    public partial interface ILogger
    {
        /// <summary>
        /// Log with exception and message
        /// </summary>
        /// <param name="exception">Exception to log</param>
        /// <param name="message">Message to log</param>
        /// <param name="filePath">Where did the exception occur</param>
        /// <param name="member">Method/function that threw the exception</param>
        /// <param name="line">Line number of the method/function</param>
        /// <param name="console">To indicate if you want to diplay the error in console.</param>
        void LogException(Exception exception, string message, string filePath,
                            string member, int line, bool console = false);
    }
}
