/*
 * Carries the old and the new password for a password change.
 */
namespace SCMS.Api.Models.Update
{
    public class UpdateUserPassword
    {
        public string OldPassword { get; set; }

        public string NewPassword { get; set; }
    }
}
