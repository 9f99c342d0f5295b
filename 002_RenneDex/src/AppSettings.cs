using System;
using RenneDex.Abstractions;

namespace RenneDex
{
    /// <summary>
    /// Every value is fixed at compile time, so changing one means shipping a new build.
    /// </summary>
    public class AppSettings : IAppSettings
    {
        public string AppCenterSecret => "<APP_CENTER_SECRET>";

        public string ScmsApiUrl => "https://api.service.example/api";

        public int ScmsApplicationId => 2; 

        public TimeSpan TimeDelayBetweenScans => TimeSpan.FromMilliseconds(3000);
    }
}
