/*
 * Fetches all job headers asynchronously, taking optional Expansions values as params.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SCMS.Api.Models;

namespace SCMS.Api.Client.Abstractions
{
    public interface IJobClient
    {
        Task<IEnumerable<JobHeaderModel>> GetAllJobHeadersAsync(params JobHeaderModel.Expansions[] expand);
    }
}
