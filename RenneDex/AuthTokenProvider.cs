/*
 * Keeps one auth token in a static field, so every instance returns whichever token was assigned
 * last.
 */
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;

namespace RenneDex
{
    public class AuthTokenProvider: IAuthTokenProvider
    {
        private static AuthTokenModel _token;
        public AuthTokenModel GetAuthToken()
        {
            return _token;
        }

        public void AssignAuthToken(AuthTokenModel authToken)
        {
            _token = authToken;
        }
    }
}
