using System;
using RenneDex.Abstractions;

namespace RenneDex
{
    /// <summary>
    /// Every value but ScmsApiUrl is fixed at compile time, so changing one means shipping a new
    /// build; the SCMS_API_URL environment variable, when set, points the app at another server.
    /// </summary>
    public class AppSettings : IAppSettings
    {
        public string AppCenterSecret => "<APP_CENTER_SECRET>";

        public string ScmsApiUrl => Environment.GetEnvironmentVariable("SCMS_API_URL") ?? "https://api.service.example/api";

        public int ScmsApplicationId => 2; 

        public TimeSpan TimeDelayBetweenScans => TimeSpan.FromMilliseconds(3000);
    }
}
