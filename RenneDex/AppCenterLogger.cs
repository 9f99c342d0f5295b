/*
 * Sends the app's logging to App Center. Info text goes to the App Center log, and debug messages
 * become analytics events named "Debug". Errors and exceptions are reported to Crashes as handled
 * errors, with their context attached as string properties.
 */
using RenneDex.Abstractions;
using Microsoft.AppCenter;
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace RenneDex
{
    public class AppCenterLogger : ILogger
    {
        public void LogInfo(string message)
        {
            AppCenterLog.Info("Infor", message);
        }

        public void LogDebug(string message)
        {
            var properties = new Dictionary<string, string> { { "message", message } };

            Analytics.TrackEvent("Debug", properties);
        }

        public void LogError(Exception exception, string message = null)
        {
            var properties = new Dictionary<string, string> { { "message", message } };

            Crashes.TrackError(exception, properties);
        }

        /// <summary>
        /// Goes to Crashes with the message and the place it came from as properties; console also
        /// writes it to the console.
        /// </summary>
        public void LogException(Exception exception, string message, string filePath,
                                 string member, int line, bool console = false)
        {
            // The line number is turned into text because the properties dictionary holds only
            // strings.
            var properties = new Dictionary<string, string>
            {
                { "message", message }, { "filePath", filePath }, { "member", member }, { "line", line.ToString() }
            };

            Crashes.TrackError(exception, properties);
            if (console)
            {
                // The console line has the form "path(line) member: message", followed by the
                // exception's ToString text.
                Console.WriteLine($"{filePath}({line}) {member}: {message} {exception}");
            }
        }
    }
}
