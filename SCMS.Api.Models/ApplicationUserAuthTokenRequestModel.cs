/*
 * Holds an application API key and a user id for an auth-token request.
 */
namespace SCMS.Api.Models
{
    public class ApplicationUserAuthTokenRequestModel
    {
        public string ApplicationApiKey { get; set; }

        public int UserId { get; set; }
    }
}
