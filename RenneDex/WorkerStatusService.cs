/*
 * Checks a worker's eligibility from a scanned QR code URL or a typed id, logs every check to the
 * server, and flags repeat scans on the same day. Each lookup fetches the participant with
 * eligibility expanded, turns the status into a WorkerStatus, sends a check log (with an optional
 * device location) and appends the result to a static in-memory cache of today's lookups.
 * InitTodaysScanCache must run before any validation, because the cache methods throw while the
 * cache is null. GetHistoryItemsAsync rebuilds the same kind of entries from server logs, and is
 * also what seeds the cache.
 */
using RenneDex.Abstractions;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using SCMS.Api.Models.Query;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace RenneDex
{
    public class WorkerStatusService
      : IWorkerStatusService
    {
        /// <summary>
        /// Static, so every instance of the service shares one list of today's lookups. It is null
        /// until InitTodaysScanCache runs.
        /// </summary>
        private static List<HistoryItem> _todaysLookups;
        private readonly IParticipantClient _participantClient;
        private readonly IQrCodeUrlParser _qrCodeUrlParser;
        private readonly IEligibilityCheckLogClient _eligibilityCheckLogClient;
        private readonly ILogger _logger;
        private readonly IUserAppSettings _userAppSettings;

        public WorkerStatusService(
            IParticipantClient participantClient,
            IQrCodeUrlParser qrCodeUrlParser,
            IEligibilityCheckLogClient eligibilityCheckLogClient,
            ILogger logger,
            IUserAppSettings userAppSettings
            )
        {
            _participantClient = participantClient;
            _qrCodeUrlParser = qrCodeUrlParser;
            _eligibilityCheckLogClient = eligibilityCheckLogClient;
            _logger = logger;
            _userAppSettings = userAppSettings;
        }

        public async Task InitTodaysScanCache()
        {
            try
            {
                // Seeds the cache from the server's check log, using today as both the start and
                // end date of the query.
                _todaysLookups = await GetHistoryItemsAsync(DateTime.Today, DateTime.Today);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error initializing scan cache");
            }
            finally
            {
                // Runs even when the query throws, so the cache ends up at least empty and later
                // lookups do not throw.
                _todaysLookups = _todaysLookups ?? new List<HistoryItem>();
            }
        }

        /// <summary>
        /// Returns null when the URL cannot be parsed, when no participant is found, or when the
        /// eligibility status is missing or unsupported.
        /// </summary>
        public async Task<WorkerStatus> ValidateWorkerByQrCodeUrlAsync(string url, string projectCode)
        {
            // An id is extracted only when the parser recognises the URL format; otherwise
            // HasValue is false and the unrecognised branch below runs.
            var id = _qrCodeUrlParser.ParseParticipantIdFromUrl(url);
            if (id.HasValue)
            {
                var participant = await _participantClient.FindByIdAsync(
                    new ParticipantOrSyneRexId(id.Value),
                    ParticipantModel.Expansions.Eligibility
                    );

                return ValidateWorkerAndRecordLookup(id.ToString(), projectCode, participant, EligibilityCheckTypes.QrCodeScan);
            }

            _logger.LogDebug($"QR Code Url '{url}' was in an unrecognized format");
            // An unparsable URL is still logged as a QR check, with no id or status and with the
            // raw URL in the free-text data field.
            await RecordLookupAsync(null, projectCode, null, EligibilityCheckTypes.QrCodeScan, null, url, null, null);
            return null;
        }

        /// <summary>
        /// The worker is validated before this lookup is added to the cache, so the repeat-scan
        /// check only sees earlier lookups. Reversing the order would flag every first scan.
        /// </summary>
        private WorkerStatus ValidateWorkerAndRecordLookup(string participantOrSyneRexId, string projectCode, ParticipantModel p, EligibilityCheckTypes checkType)
        {
            var workerStatus = ValidateWorker(p);

            RecordLookupAsync(participantOrSyneRexId, projectCode, p?.Eligibility?.Status, checkType, workerStatus, null, p?.Eligibility?.TestId, p?.ParticipantId);
            // The cache key prefers the participant's SyneRexId so a later lookup by either id
            // form can match it in GetHasAlreadyBeenScannedToday.
            AddToTodaysLookupCache(new HistoryItem()
            {
                Timestamp = DateTime.Now,
                LookupId = p?.SyneRexId ?? participantOrSyneRexId,
                Status = workerStatus
            });

            return workerStatus;
        }

        /// <summary>
        /// Shares the validate, log and cache path with the QR flow, but logs the check as a manual
        /// mobile entry.
        /// </summary>
        public async Task<WorkerStatus> ValidateWorkerAsync(string syneRexId, string projectCode)
        {
            var p = await _participantClient.FindByIdAsync(
                new ParticipantOrSyneRexId(syneRexId),
                    ParticipantModel.Expansions.Eligibility
                );

            return ValidateWorkerAndRecordLookup(syneRexId, projectCode, p, EligibilityCheckTypes.MobileManual);
            
        }

        /// <summary>
        /// Leaves the text unchanged when geolocation is turned off in the user settings or no
        /// position is found. Location errors are logged and swallowed.
        /// </summary>
        private async Task<string> AppendLocationToOtherDataIfApplicableAsync(string otherData)
        {
            if (_userAppSettings.UseGeoLocation)
            {
                try
                {
                    var loc = await Geolocation.GetLastKnownLocationAsync();
                    // A cached fix is reused if it is at most 60 minutes old. Otherwise a new
                    // medium-accuracy fix is requested, waiting up to 5 seconds.
                    if(loc == null || (DateTime.Now.Subtract(loc.Timestamp.LocalDateTime).TotalMinutes > 60))
                        loc = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium) { Timeout = TimeSpan.FromSeconds(5) });

                    if(loc != null)
                    {
                        // Puts the coordinates on their own line after any existing text. For
                        // example, "abc" becomes "abc\r\n12.5,-3.25", while null becomes just
                        // "12.5,-3.25".
                        if (otherData == null)
                            otherData = string.Empty;
                        else otherData += "\r\n";

                        otherData += $"{loc.Latitude},{loc.Longitude}";
                    }
                }catch(Exception ex)
                {
                    _logger.LogError(ex, "error retrieving geolocation");
                }
            }

            return otherData;
        }

        /// <summary>
        /// Both stages catch and log their own exceptions, so a failed location lookup or a failed
        /// server write never reaches the validation caller.
        /// </summary>
        private async Task RecordLookupAsync(
            string id
            , string projectCode
            , EligibilityStatus? eligibilityStatus
            , EligibilityCheckTypes checkType
            , WorkerStatus result
            , string otherData
            , int? testId
            , int? resolvedParticipantId
            )
        {
            try
            {
                otherData = await AppendLocationToOtherDataIfApplicableAsync(otherData);
            }catch(Exception ex)
            {
                _logger.LogError(ex, "failed to get otherdata");
            }
            // The log is still sent when the location step failed, carrying whatever the other
            // data held before that step.
            try
            {
                var log = new SCMS.Api.Models.Create.CreateEligibilityCheckLog()
                {
                    CheckType = checkType
                    ,
                    OtherData = otherData
                    ,
                    PartipantIdOrSyneRexId = id
                    ,
                    ProjectCode = projectCode
                    ,
                    ResolvedStatus = eligibilityStatus
                    ,
                    TestId = testId
                    ,
                    ResolvedParticipantId = resolvedParticipantId
                };
                await _eligibilityCheckLogClient.CreateAsync(log);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "error recording SyneRex Lookup");
            }
        }

        /// <summary>
        /// Maps eligibility to a WorkerStatus. Returns null for a missing participant, missing
        /// eligibility, or a status outside the three handled values.
        /// </summary>
        private WorkerStatus ValidateWorker(ParticipantModel p)
        {
            if (p != null)
            {
                if (p.Eligibility == null)
                {
                    _logger.LogError(new ApplicationException($"Participant found, but Eligibility is null for workder {p.ParticipantId} in {nameof(ValidateWorkerAsync)}"), null);
                    return null;
                }
                var status = new WorkerStatus();
                status.Name = p.DisplayName;
                switch (p.Eligibility.Status)
                {
                    // Only fully eligible workers are checked for an earlier scan today.
                    // Expiring-soon and ineligible results leave HasAlreadyBeenScannedToday at its
                    // default.
                    case EligibilityStatus.Eligible:
                        status.ExpiringSoon = false;
                        status.Valid = true;
                        status.HasAlreadyBeenScannedToday = GetHasAlreadyBeenScannedToday(p);
                        break;
                    case EligibilityStatus.EligibleExpiringSoon:
                        status.ExpiringSoon = true;
                        status.Valid = true;
                        break;
                    case EligibilityStatus.NotEligible:
                        status.ExpiringSoon = false;
                        status.Valid = false;
                        break;
                    default:
                        _logger.LogError(new NotSupportedException($"{p.Eligibility.Status} is not supported by {nameof(ValidateWorkerAsync)}"), null);
                        return null;
                }

                return status;
            }

            return null;
        }

        private void AddToTodaysLookupCache(HistoryItem item)
        {
            // Throws when InitTodaysScanCache has not run yet, rather than creating the list here.
            if (_todaysLookups == null)
                throw new System.ApplicationException("Application failed to first initialize Lookup Cache");

            _todaysLookups.Add(item);
        }

        /// <summary>
        /// Matches today's cached entries against both the SyneRexId and the numeric
        /// ParticipantId, ignoring case, because lookups may have used either form.
        /// </summary>
        private bool GetHasAlreadyBeenScannedToday(ParticipantModel p)
        {
            if (p == null)
                return false;

            if (_todaysLookups == null)
                throw new System.ApplicationException("Application failed to first initialize Lookup Cache");

            // The date filter ignores entries from earlier days, for example when a cache loaded
            // yesterday is still in memory after midnight.
            return _todaysLookups.Any(x => x.Timestamp.Date == DateTime.Today && (string.Equals(x.LookupId, p.SyneRexId, StringComparison.OrdinalIgnoreCase) || string.Equals(x.LookupId, p.ParticipantId.ToString(), StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Turns each server check log into a history item, and marks later checks of the same id
        /// on the same calendar day as repeat scans.
        /// </summary>
        public async Task<List<HistoryItem>> GetHistoryItemsAsync(DateTime? beginDate, DateTime? endDate)
        {
            var query = new EligibilityCheckLogQueryModel()
            {
                StartDate = beginDate
                , EndDate = endDate
            };

            var result = await _eligibilityCheckLogClient.QueryAsync(query, EligibilityCheckLogModel.Expansions.Participant);
            var ret = new List<HistoryItem>();
            // Ids are compared as entered, ignoring case. A worker looked up once by SyneRexId
            // and once by participant id is not flagged here.
            var scannedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Days are processed independently, and entries within a day are ordered by log time,
            // so only the first check of an id each day counts as the original.
            foreach (var groupedByDay in result.Items.GroupBy(x => x.LogDate.Date))
            {
                // The set is reset for each day, so an id seen yesterday is not flagged today.
                scannedIds.Clear();
                
                foreach(var log in groupedByDay.OrderBy(x => x.LogDate))
                {
                    HistoryItem item = new HistoryItem()
                    {
                        LookupId = log.PartipantIdOrSyneRexId,
                        // A check that resolved to no status gets none, and counts as unrecognized.
                        Status = log.ResolvedStatus == null ? null : new WorkerStatus()
                        {
                            ExpiringSoon = log.ResolvedStatus == EligibilityStatus.EligibleExpiringSoon,
                            Name = log.Participant?.DisplayName ?? log.PartipantIdOrSyneRexId,
                            Valid = log.ResolvedStatus == EligibilityStatus.EligibleExpiringSoon || log.ResolvedStatus == EligibilityStatus.Eligible
                        },
                        Timestamp = log.LogDate
                    };

                    // A repeat is flagged only when the check resolved to a status. A first check
                    // with no status still records the id, so a later resolved check that day is
                    // flagged. For example, "AB12" at 9:00 then "ab12" at 10:00 flags the 10:00
                    // entry.
                    if(scannedIds.Contains(log.PartipantIdOrSyneRexId) && item.Status != null)
                    {
                        item.Status.HasAlreadyBeenScannedToday = true;
                    }
                    else scannedIds.Add(log.PartipantIdOrSyneRexId);

                    ret.Add(item);
                }
            }
            

            return ret;
        }
    }
}
