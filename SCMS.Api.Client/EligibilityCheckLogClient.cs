/*
 * Sends both calls through ClientBase.Request, so each goes below the base URL with the bearer
 * token. CreateAsync posts the new log as JSON and reads no response body. QueryAsync posts the
 * filter to the query sub-path, after Expand has added the expand values, and deserializes the
 * result page.
 */
using System.Threading.Tasks;
using Flurl.Http;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using SCMS.Api.Models.Create;
using SCMS.Api.Models.Query;

namespace SCMS.Api.Client
{
    /// <summary>
    /// Logs eligibility checks and reads the signed-in user's logs back.
    /// </summary>
    public class EligibilityCheckLogClient : ClientBase, IEligibilityCheckLogClient
    {
        public EligibilityCheckLogClient(IApiClientSettings settings) : base(settings)
        {
        }

        public Task CreateAsync(CreateEligibilityCheckLog model)
        {
            return Request("eligibilitychecklogs").PostJsonAsync(model);
        }

        public Task<QueryResultModel<EligibilityCheckLogModel>> QueryAsync(EligibilityCheckLogQueryModel queryModel, params EligibilityCheckLogModel.Expansions[] expand)
        {
            return Expand(Request("eligibilitychecklogs", "query"), expand).PostJsonAsync(queryModel)
                .ReceiveJson<QueryResultModel<EligibilityCheckLogModel>>();
        }
    }
}
