/*
 * Gives a participant's eligibility status and, when there is one, the related test id.
 */
namespace SCMS.Api.Models
{
    public class ParticipantEligibilityModel
    {
        public int ParticipantId { get; set; }

        public int? TestId { get; set; }

        public EligibilityStatus Status { get; set; }
    }
}
