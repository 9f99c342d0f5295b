/*
 * Worker checks and scan history: InitTodaysScanCache prepares a cache of today's scans, a worker
 * is validated by QR code URL or by id within a project code, and history items are fetched
 * between nullable begin and end dates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneDex.Abstractions
{
    public interface IWorkerStatusService
    {
        Task InitTodaysScanCache();
        Task<WorkerStatus> ValidateWorkerByQrCodeUrlAsync(string url, string projectCode);
        Task<WorkerStatus> ValidateWorkerAsync(
           string syneRexId,
           string projectCode);
        Task<List<HistoryItem>> GetHistoryItemsAsync(
            DateTime? beginDate,
            DateTime? endDate);
    }
}
