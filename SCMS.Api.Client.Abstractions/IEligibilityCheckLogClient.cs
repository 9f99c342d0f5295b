/*
 * Creates eligibility check log entries and queries them, returning a QueryResultModel of log
 * models.
 */
using System.Threading.Tasks;
using SCMS.Api.Models;
using SCMS.Api.Models.Create;
using SCMS.Api.Models.Query;

namespace SCMS.Api.Client.Abstractions
{
    public interface IEligibilityCheckLogClient
    {
        Task CreateAsync(CreateEligibilityCheckLog model);
        /// <summary>
        /// The params array lets callers pass any number of Expansions values, including none.
        /// </summary>
        Task<QueryResultModel<EligibilityCheckLogModel>> QueryAsync(EligibilityCheckLogQueryModel queryModel, params EligibilityCheckLogModel.Expansions[] expand);
    }
}
