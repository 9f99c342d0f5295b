/*
 * Holds an optional page number, page size and sort text for list queries.
 */
namespace SCMS.Api.Models.Query
{
    public class QueryModel
    {
        public int? Page { get; set; }

        public int? ItemsPerPage { get; set; }

        public string Sort { get; set; }
    }
}
