/*
 * Adds nothing to QueryModel, so only paging and sort apply.
 */
namespace SCMS.Api.Models.Query
{
    public class RecentProjectCodeQueryModel : QueryModel
    {
    }
}
