/*
 * Holds a user's schedule for one report, with its frequency and optional next and last run dates,
 * and declares the frequency and report enums.
 */
using System;

namespace SCMS.Api.Models.Reports
{
    public class UserReportScheduleModel
    {
        public ReportId ReportId { get; set; }

        public ReportFrequency Frequency { get; set; }

        public DateTime? NextRunDate { get; set; }

        public DateTime? LastRunDate { get; set; }
    }

    public enum ReportFrequency
    {
        /// <summary>
        /// Zero is the enum's default, so an unset Frequency reads as None.
        /// </summary>
        None = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3
    }

    public enum ReportId
    {
        ContractorEligibilityScanLog = 1,
        ContractorEligibilityScanLogGroup = 2
        
    }
}
