using System.Net;
using System.Threading.Tasks;
using Flurl.Http;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;

namespace SCMS.Api.Client
{
    /// <summary>
    /// Finds a participant by either key form; one the server doesn't know gives null.
    /// </summary>
    public class ParticipantClient : ClientBase, IParticipantClient
    {
        public ParticipantClient(IApiClientSettings settings) : base(settings)
        {
        }

        public Task<ParticipantModel> FindByIdAsync(ParticipantOrSyneRexId id, params ParticipantModel.Expansions[] expand)
        {
            return Expand(Request("participants", id.ToString()), expand).AllowHttpStatus(HttpStatusCode.NotFound)
                .GetJsonAsync<ParticipantModel>();
        }
    }
}
