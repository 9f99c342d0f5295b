// Stand-in for the Microsoft.AppCenter packages (crash and analytics service), which NuGet does not
// serve here: each call writes one line to standard error instead of sending it to the service.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine($"[appcenter] started {string.Join(", ", services.Select(x => x.Name))}");
        }
    }

    public static class AppCenterLog
    {
        public static void Info(string tag, string message)
        {
            Console.Error.WriteLine($"[info] {tag}: {message}");
        }
    }

    internal static class Properties
    {
        public static string Format(IDictionary<string, string> properties)
        {
            return properties == null ? "" : string.Join(", ", properties.Select(x => $"{x.Key}={x.Value}"));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"[event] {name}: {Properties.Format(properties)}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Console.Error.WriteLine($"[error] {exception?.GetType().Name}: {exception?.Message} ({Properties.Format(properties)})");
        }
    }
}

namespace Microsoft.AppCenter.Distribute
{
    /// <summary>In-app updates; only named as a service to start.</summary>
    public static class Distribute
    {
    }
}
