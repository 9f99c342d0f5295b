/*
 * Pairs a project code with the date and time it was last used.
 */
using System;

namespace SCMS.Api.Models
{
    public class RecentProjectCodeModel
    {
        public string ProjectCode { get; set; }

        public DateTime LastUsedDate { get; set; }
    }
}
