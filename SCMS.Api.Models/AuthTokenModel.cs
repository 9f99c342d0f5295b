namespace SCMS.Api.Models
{
    /// <summary>
    /// Token handed out at sign-in and the user it was issued for.
    /// </summary>
    public class AuthTokenModel
    {
        public string Token { get; set; }

        public int UserId { get; set; }
    }
}
