/*
 * Adds nothing to QueryModel, so job queries take only paging and sort.
 */
namespace SCMS.Api.Models.Query
{
    public class JobQueryModel : QueryModel
    {
    }
}
