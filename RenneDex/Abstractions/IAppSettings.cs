/*
 * Read-only app settings: an ScmsApiUrl, an ScmsApplicationId and the delay between scans.
 */
using System;

namespace RenneDex.Abstractions
{
    public interface IAppSettings
    {
        string ScmsApiUrl { get; }
        int ScmsApplicationId { get; }
        TimeSpan TimeDelayBetweenScans { get; }

    }
}
