/*
 * Carries only the new report frequency for a user's report schedule.
 */
namespace SCMS.Api.Models.Reports
{
    public class UpdateUserScheduleModel
    {
        public ReportFrequency Frequency { get; set; }
    }
}
