/*
 * Holds one participant phone number with its id and phone type.
 */
namespace SCMS.Api.Models
{
    public class PhoneModel
    {
        public int ParticipantPhoneId { get; set; }

        public string PhoneNumber { get; set; }

        public PhoneTypeModel PhoneType { get; set; }
    }
}
