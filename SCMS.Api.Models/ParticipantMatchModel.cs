/*
 * Pairs a raw participant or SyneRex id string with the participant it matched.
 */
namespace SCMS.Api.Models
{
    public class ParticipantMatchModel
    {
        public string ParticipantOrSyneRexId { get; set; }

        public ParticipantModel Participant { get; set; }
    }
}
