/*
 * Holds a company's project code under a Guid id, with an active flag and a parent code of the
 * same type that may be null.
 */
using System;

namespace SCMS.Api.Models
{
    public class CompanyProjectCodeModel
    {
        public Guid CompanyProjectCodeId { get; set; }

        public string ProjectCode { get; set; }

        public CompanyProjectCodeModel ParentProjectCode { get; set; }

        public int CompanyId { get; set; }

        public bool IsActive { get; set; }
    }
}
