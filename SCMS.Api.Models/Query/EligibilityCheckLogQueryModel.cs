using System;

namespace SCMS.Api.Models.Query
{
    /// <summary>
    /// Check logs from StartDate through the whole day of EndDate; a null date leaves that end
    /// open.
    /// </summary>
    public class EligibilityCheckLogQueryModel : QueryModel
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
    }
}
