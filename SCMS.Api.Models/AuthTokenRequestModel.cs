/*
 * Holds the application id, username and password sent to request an auth token.
 */
namespace SCMS.Api.Models
{
    public class AuthTokenRequestModel
    {
        public int ScmsApplicationId { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
