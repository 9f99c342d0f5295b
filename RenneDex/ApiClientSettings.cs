/*
 * Adapts the application's settings and an auth token provider to the API client's settings
 * contract, exposing the configured SCMS API URL as the base URL.
 */
using RenneDex.Abstractions;
using SCMS.Api.Client.Abstractions;

namespace RenneDex
{
    public class ApiClientSettings : IApiClientSettings
    {
        private readonly IAppSettings _appSettings;

        private readonly IAuthTokenProvider _authTokenProvider;

        public ApiClientSettings(IAuthTokenProvider authTokenProvider, IAppSettings appSettings)
        {
            _authTokenProvider = authTokenProvider;
            _appSettings = appSettings;
        }

        /// <summary>
        /// Read from the app settings on every access rather than cached at construction.
        /// </summary>
        public string BaseUrl => _appSettings.ScmsApiUrl;


        public IAuthTokenProvider AuthTokenProvider => _authTokenProvider;
    }
}
