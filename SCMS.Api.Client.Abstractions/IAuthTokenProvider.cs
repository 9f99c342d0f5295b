/*
 * Contract for reading and replacing the current auth token.
 */
using SCMS.Api.Models;

namespace SCMS.Api.Client.Abstractions
{
    public interface IAuthTokenProvider
    {
        AuthTokenModel GetAuthToken();
        void AssignAuthToken(AuthTokenModel authToken);
    }
}
