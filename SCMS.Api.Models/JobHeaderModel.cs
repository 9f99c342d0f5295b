/*
 * Holds a job's id and name with its company id and an optional company header, which the
 * CompanyHeader expansion names.
 */
using System.ComponentModel;

namespace SCMS.Api.Models
{
    public class JobHeaderModel
    {
        public int CompanyId { get; set; }

        public int JobId { get; set; }

        public string Name { get; set; }

        public CompanyHeaderModel CompanyHeader { get; set; }

        public enum Expansions
        {
            [Description("CompanyHeader")]
            CompanyHeader = 1
        }
    }
}
