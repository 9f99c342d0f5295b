/*
 * Holds a user id with an optional company id and company contact.
 */
namespace SCMS.Api.Models
{
    public class UserHeaderModel
    {
        public int UserId { get; set; }

        public int? CompanyId { get; set; }

        public CompanyContactModel CompanyContact { get; set; }
    }
}
