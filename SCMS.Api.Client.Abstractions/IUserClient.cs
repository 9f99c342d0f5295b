/*
 * User calls: getting auth tokens from credentials or an API key, querying recent project codes,
 * changing passwords and finding a user's company contact.
 */
using System.Threading.Tasks;
using SCMS.Api.Models;
using SCMS.Api.Models.Query;
using SCMS.Api.Models.Update;

namespace SCMS.Api.Client.Abstractions
{
    public interface IUserClient
    {
        Task<AuthTokenModel> AuthenticateAsync(AuthTokenRequestModel authRequest);
        Task<AuthTokenModel> AuthenticateUserWithApiKeyAsync(ApplicationUserAuthTokenRequestModel authRequest);
        /// <summary>
        /// The query model defaults to null, so callers may leave it out.
        /// </summary>
        Task<QueryResultModel<RecentProjectCodeModel>> QueryRecentProjectCodesAsync(int userId, RecentProjectCodeQueryModel queryModel = null);
        Task<bool> ChangePasswordAsync(int userId, UpdateUserPassword model);
        Task<CompanyContactModel> GetCompanyContactForUserAsync(int userId);
    }
}
