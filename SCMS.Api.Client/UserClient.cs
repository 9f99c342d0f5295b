/*
 * Builds each call with ClientBase.Request, so every call goes below users/ under the base URL and
 * carries the current bearer token. The two sign-in posts differ only in the extra apikey segment
 * and their request model. The other calls put the numeric user id as the second segment, for
 * example users/12/password for ChangePasswordAsync.
 */
using System.Net;
using System.Threading.Tasks;
using Flurl.Http;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using SCMS.Api.Models.Query;
using SCMS.Api.Models.Update;

namespace SCMS.Api.Client
{
    /// <summary>
    /// Sign-in and the calls scoped to one user. Refused credentials give null, not an exception.
    /// </summary>
    public class UserClient : ClientBase, IUserClient
    {
        public UserClient(IApiClientSettings settings) : base(settings)
        {
        }

        public Task<AuthTokenModel> AuthenticateAsync(AuthTokenRequestModel authRequest)
        {
            return Request("users", "authenticate").AllowHttpStatus(HttpStatusCode.Unauthorized)
                .PostJsonAsync(authRequest).ReceiveJson<AuthTokenModel>();
        }

        public Task<AuthTokenModel> AuthenticateUserWithApiKeyAsync(ApplicationUserAuthTokenRequestModel authRequest)
        {
            return Request("users", "authenticate", "apikey").AllowHttpStatus(HttpStatusCode.Unauthorized)
                .PostJsonAsync(authRequest).ReceiveJson<AuthTokenModel>();
        }

        public Task<QueryResultModel<RecentProjectCodeModel>> QueryRecentProjectCodesAsync(int userId, RecentProjectCodeQueryModel queryModel = null)
        {
            // With the default null model, Flurl adds no query parameters; otherwise the model's
            // properties become query parameters.
            return Request("users", userId, "recentprojectcodes").SetQueryParams(queryModel)
                .GetJsonAsync<QueryResultModel<RecentProjectCodeModel>>();
        }

        public Task<bool> ChangePasswordAsync(int userId, UpdateUserPassword model)
        {
            return Request("users", userId, "password").PutJsonAsync(model).ReceiveJson<bool>();
        }

        public Task<CompanyContactModel> GetCompanyContactForUserAsync(int userId)
        {
            // Allowing 404 means a missing contact does not throw; the response body is
            // deserialized instead.
            return Request("users", userId, "companycontact").AllowHttpStatus(HttpStatusCode.NotFound)
                .GetJsonAsync<CompanyContactModel>();
        }
    }
}
