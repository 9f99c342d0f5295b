/*
 * Reads and updates the user schedule of a report identified by ReportId.
 */
using System.Threading.Tasks;
using SCMS.Api.Models.Reports;

namespace SCMS.Api.Client.Abstractions
{
    public interface IReportClient
    {
        Task UpdateReportScheduleAsync(ReportId reportId, UpdateUserScheduleModel model);
        Task<UserReportScheduleModel> GetReportScheduleAsync(ReportId reportId);
    }
}
