using System;
using System.ComponentModel;
using System.Linq;
using Flurl;
using Flurl.Http;
using SCMS.Api.Client.Abstractions;

namespace SCMS.Api.Client
{
    /// <summary>
    /// Request building shared by the clients: every request goes below the settings' BaseUrl and
    /// carries the current token, when there is one, as a bearer token.
    /// </summary>
    public abstract class ClientBase
    {
        private readonly IApiClientSettings _settings;

        protected ClientBase(IApiClientSettings settings)
        {
            _settings = settings;
        }

        protected IFlurlRequest Request(params object[] pathSegments)
        {
            var request = new FlurlRequest(_settings.BaseUrl.AppendPathSegments(pathSegments));
            var token = _settings.AuthTokenProvider?.GetAuthToken()?.Token;
            return token == null ? request : request.WithOAuthBearerToken(token);
        }

        /// <summary>
        /// Adds one "expand" query value per expansion, each sent by its Description text.
        /// </summary>
        protected static IFlurlRequest Expand<T>(IFlurlRequest request, T[] expand) where T : Enum
        {
            var names = (expand ?? new T[0]).Select(x => typeof(T).GetField(x.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .Cast<DescriptionAttribute>().FirstOrDefault()?.Description ?? x.ToString());
            return request.SetQueryParam("expand", names.ToList());
        }
    }
}
