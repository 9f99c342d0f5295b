using System.Collections.Generic;

namespace SCMS.Api.Models
{
    /// <summary>
    /// The items a query returned.
    /// </summary>
    public class QueryResultModel<T>
    {
        public List<T> Items { get; set; }
    }
}
