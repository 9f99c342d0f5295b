/*
 * Looks up one participant by either a participant id or a synerex id.
 */
using System.Threading.Tasks;
using SCMS.Api.Models;

namespace SCMS.Api.Client.Abstractions
{
    public interface IParticipantClient
    {
        Task<ParticipantModel> FindByIdAsync(ParticipantOrSyneRexId id, params ParticipantModel.Expansions[] expand);
    }
}
