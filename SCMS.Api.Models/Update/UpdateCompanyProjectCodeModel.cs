/*
 * Carries a project code's new active flag and its parent code as text.
 */
namespace SCMS.Api.Models.Update
{
    public class UpdateCompanyProjectCodeModel
    {
        public bool IsActive { get; set; }

        public string ParentProjectCode { get; set; }
    }
}
