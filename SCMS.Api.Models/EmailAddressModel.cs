/*
 * Holds one participant email address with its id and email type.
 */
namespace SCMS.Api.Models
{
    public class EmailAddressModel
    {
        public int ParticipantEmailId { get; set; }

        public string EmailAddress { get; set; }

        public EmailTypeModel EmailType { get; set; }
    }
}
