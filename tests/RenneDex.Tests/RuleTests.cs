/*
 * Checks the rules the jobs rest on one at a time: reading the participant id from a card URL,
 * which single outcome a scan result shows, repeat detection in history and in today's scan cache,
 * keeping the project code, the validators, the week and month helpers, and the alert chosen for a
 * failed call. Tests that need the container build a Harness without starting the app and then
 * call IoCContainer.InitIoC themselves. Where exact server answers matter, Flurl's HttpTest
 * intercepts the app's HTTP calls and hands out the queued responses in call order.
 */
using System.Globalization;
using Flurl.Http;
using Flurl.Http.Testing;
using RenneDex.Abstractions;
using RenneDex.Models;
using RenneDex.PageModels;
using RenneDex.Validation.Abstractions;
using SCMS.Api.Models;
using Xunit;

namespace RenneDex.Tests
{
    /// <summary>The rules the jobs rest on, each through the app's own classes from its container.</summary>
    public class RuleTests
    {
        /// <summary>
        /// The parameter name is matched without regard to case and may sit among other parameters;
        /// a uid in the path, an empty value or a number above the int maximum of 2147483647 gives
        /// null.
        /// </summary>
        [Theory]
        [InlineData("https://card.example/c?uid=1001", 1001)]
        [InlineData("https://card.example/c?a=1&UID=42", 42)]
        [InlineData("https://card.example/c?id=7", null)]
        [InlineData("https://card.example/c/uid=7", null)]
        [InlineData("https://card.example/c?uid=", null)]
        [InlineData("https://card.example/c?uid=99999999999", null)]
        public void Qr_code_url_gives_the_digits_after_uid(string url, int? participantId)
        {
            Assert.Equal(participantId, new QrCodeUrlParser().ParseParticipantIdFromUrl(url));
        }

        /// <summary>
        /// Each row pairs a status with the one outcome flag expected to be true and whether an OK
        /// is needed; the flag names also serve as the full list of flags the theory reads.
        /// </summary>
        public static TheoryData<WorkerStatus, string, bool> Outcomes => new TheoryData<WorkerStatus, string, bool>
        {
            { null, nameof(ScanResultModel.ScanUnknown), true },
            { new WorkerStatus { Valid = false }, nameof(ScanResultModel.ScanFailed), true },
            { new WorkerStatus { Valid = true }, nameof(ScanResultModel.ScanPassed), false },
            { new WorkerStatus { Valid = true, ExpiringSoon = true }, nameof(ScanResultModel.ScanPassedButExpiringSoon), false },
            { new WorkerStatus { Valid = true, ExpiringSoon = true, HasAlreadyBeenScannedToday = true }, nameof(ScanResultModel.ScanPassedButAlreadyScanned), true },
        };

        [Theory]
        [MemberData(nameof(Outcomes))]
        public void Scan_result_shows_one_outcome_at_a_time(WorkerStatus status, string outcome, bool needsAcknowledgement)
        {
            var model = new ScanResultModel();
            // A repeat is loaded first so that the second load must clear stale flags; otherwise
            // two outcomes would show.
            model.LoadFromWorkStatus(new WorkerStatus { Valid = true, HasAlreadyBeenScannedToday = true });
            model.LoadFromWorkStatus(status);
            // Reads every outcome flag by reflection and keeps the names of those that are true.
            var shown = Outcomes.Select(x => (string)x[1]).Where(x => (bool)typeof(ScanResultModel).GetProperty(x).GetValue(model));
            Assert.Equal(new[] { outcome }, shown);
            Assert.Equal(needsAcknowledgement, model.RequiresAcknowledgement);
        }

        private static EligibilityCheckLogModel Log(string id, EligibilityStatus? status, DateTime when) =>
            new EligibilityCheckLogModel { PartipantIdOrSyneRexId = id, ResolvedStatus = status, LogDate = when };

        [Fact]
        public async Task History_flags_repeats_per_day_and_gives_unresolved_checks_no_status()
        {
            using var h = new Harness(start: false);
            IoCContainer.InitIoC();
            using var http = new HttpTest();
            var today = DateTime.Today;
            // HttpTest answers the single history query with these six logs.
            http.RespondWithJson(new QueryResultModel<EligibilityCheckLogModel>
            {
                Items = new List<EligibilityCheckLogModel>
                {
                    Log("SMITH1234", EligibilityStatus.Eligible, today.AddDays(-1).AddHours(9)),
                    Log("smith1234", EligibilityStatus.Eligible, today.AddDays(-1).AddHours(10)),
                    Log("SMITH1234", EligibilityStatus.Eligible, today.AddHours(9)),
                    Log("JONES5678", EligibilityStatus.EligibleExpiringSoon, today.AddHours(10)),
                    Log("NOBODY1", null, today.AddHours(11)),
                    Log("NOBODY1", null, today.AddHours(12)),
                }
            });
            var items = await IoCContainer.Resolve<IWorkerStatusService>().GetHistoryItemsAsync(today.AddDays(-1), today);
            // Within each day the same worker is flagged from the second check on, with case
            // ignored; today's first check is not flagged, even though the same worker was checked
            // yesterday.
            Assert.Equal(new[] { false, true, false, false }, items.Take(4).Select(x => x.Status.HasAlreadyBeenScannedToday));
            // EligibleExpiringSoon maps to a valid status that is also expiring soon.
            Assert.True(items[3].Status.Valid && items[3].Status.ExpiringSoon);
            // Checks with no resolved status get no status object at all.
            Assert.All(items.Skip(4), x => Assert.Null(x.Status));
        }

        [Theory]
        [InlineData("1001", true)]
        [InlineData("smith1234", true)]
        [InlineData("1002", false)]
        public async Task An_eligible_worker_checked_earlier_today_by_either_id_is_flagged(string earlierId, bool flagged)
        {
            using var h = new Harness(start: false);
            IoCContainer.InitIoC();
            using var http = new HttpTest();
            // Responses are handed out in call order: the first answers the cache's query for
            // today's logs, the second the participant lookup made while validating.
            http.RespondWithJson(new QueryResultModel<EligibilityCheckLogModel> { Items = new List<EligibilityCheckLogModel> { Log(earlierId, EligibilityStatus.Eligible, DateTime.Now) } })
                .RespondWithJson(new ParticipantModel { ParticipantId = 1001, SyneRexId = "SMITH1234", Eligibility = new ParticipantEligibilityModel { Status = EligibilityStatus.Eligible } });
            var service = IoCContainer.Resolve<IWorkerStatusService>();
            // The cache has to be loaded before validating, or there is nothing to compare
            // against.
            await service.InitTodaysScanCache();
            // The participant carries both ids, so an earlier log under either one (in any letter
            // case) flags it, and an earlier log for another id does not.
            Assert.Equal(flagged, (await service.ValidateWorkerAsync("SMITH1234", "P-1")).HasAlreadyBeenScannedToday);
        }

        [Fact]
        public void Project_code_comes_back_from_the_settings_only_when_preserved()
        {
            using var h = new Harness(start: false);
            IoCContainer.InitIoC();
            var settings = IoCContainer.Resolve<IUserAppSettings>();
            settings.LastUsedProjectCode = "P-4";
            settings.PreserveProjectCode = false;
            // With preservation off the stored code is ignored; that null is not kept, since the
            // next call sees the change.
            Assert.Null(IoCContainer.Resolve<IProjectCodeService>().GetCurrentProjectCode());
            settings.PreserveProjectCode = true;
            Assert.Equal("P-4", IoCContainer.Resolve<IProjectCodeService>().GetCurrentProjectCode());
        }

        [Fact]
        public void Validators_name_each_empty_field_and_a_differing_confirmation()
        {
            using var h = new Harness(start: false);
            IoCContainer.InitIoC();
            var login = IoCContainer.Resolve<LoginPageModel>();
            login.Email = "supervisor@example.com";
            // With the email filled in, only the password is named.
            Assert.Equal(new[] { "Password" }, IoCContainer.Resolve<IModelValidator<LoginPageModel>>().Validate(login).Errors.Select(x => x.PropertyName));
            var manual = IoCContainer.Resolve<ManualLookupPageModel>();
            // A new model has an empty id, reported under the property name SyneRexId.
            Assert.Equal(new[] { "SyneRexId" }, IoCContainer.Resolve<IModelValidator<ManualLookupPageModel>>().Validate(manual).Errors.Select(x => x.PropertyName));
            var change = IoCContainer.Resolve<ChangePasswordPageModel>();
            change.CurrentPassword = "Supervisor1!";
            change.NewPassword = "Next2!";
            change.NewPasswordConfirmed = "Next3!";
            // All fields are filled, so the one error is the mismatch.
            var error = Assert.Single(IoCContainer.Resolve<IModelValidator<ChangePasswordPageModel>>().Validate(change).Errors);
            Assert.Equal(("NewPasswordConfirmed", "Passwords differ"), (error.PropertyName, error.ErrorMessage));
        }

        [Theory]
        [InlineData(DayOfWeek.Sunday, "2026-12-13", "2026-12-19", "2026-12-06", "2026-12-12")]
        [InlineData(DayOfWeek.Monday, "2026-12-07", "2026-12-13", "2026-11-30", "2026-12-06")]
        public void Week_bounds_follow_the_culture_first_day(DayOfWeek firstDay, string first, string last, string previousFirst, string previousLast)
        {
            // The invariant culture is read-only, so a clone is made to set the first day.
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.DateTimeFormat.FirstDayOfWeek = firstDay;
            var saved = CultureInfo.CurrentCulture;
            // The helpers read the current culture; it is restored in finally so other tests keep
            // theirs.
            CultureInfo.CurrentCulture = culture;
            try
            {
                var sunday = new DateTime(2026, 12, 13, 15, 30, 0);
                // Dropping " 00:00" only works if every result is at midnight, so the 15:30 time
                // must be removed. With Sunday first, a Sunday begins its own week, which ends six
                // days later; with Monday first, the same Sunday ends a week that began six days
                // earlier.
                Assert.Equal(new[] { first, last, previousFirst, previousLast },
                    new[] { sunday.FirstDayOfWeek(), sunday.LastDayOfWeek(), sunday.FirstDayOfPreviousWeek(), sunday.LastDayOfPreviousWeek() }
                        .Select(x => x.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture).Replace(" 00:00", "")));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void Month_bounds_take_the_month_length()
        {
            // 2024 is a leap year, so the previous month ends on the 29th and March on the 31st.
            var day = new DateTime(2024, 3, 15);
            Assert.Equal(new[] { new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), new DateTime(2024, 2, 1), new DateTime(2024, 2, 29) },
                new[] { day.FirstDayOfMonth(), day.LastDayOfMonth(), day.FirstDayOfPreviousMonth(), day.LastDayOfPreviousMonth() });
        }

        /// <summary>
        /// A 401 gets its own alert; other statuses get the generic one, and only the 400 has its
        /// response body logged.
        /// </summary>
        [Theory]
        [InlineData(401, "Session expired or you do not have access.  Try logging in again", false)]
        [InlineData(400, "An unexpecte error occured, please try again.  If the error persists, please contact your adminstrator", true)]
        [InlineData(500, "An unexpecte error occured, please try again.  If the error persists, please contact your adminstrator", false)]
        public async Task A_failed_call_tells_the_user_by_its_status(int status, string alert, bool bodyLogged)
        {
            using var h = new Harness(start: false);
            IoCContainer.InitIoC();
            using var http = new HttpTest();
            // Every request in this test gets this body with the given status.
            http.RespondWith("the reason", status);
            // The failure is returned in the result, not thrown.
            var result = await IoCContainer.Resolve<IUserNoticeFaultlessExecutionService>().TryExecuteAsync(() => "http://127.0.0.1/x".GetAsync());
            Assert.IsType<FlurlHttpException>(result.Exception);
            // Exactly one alert line is printed and nothing else.
            Assert.Equal($"[alert] {alert}{Environment.NewLine}", h.Said);
            // Gives logging of the body time to finish before the log is read.
            await Task.Delay(200);
            Assert.Equal(bodyLogged, h.Logged.Contains("the reason"));
        }

        [Fact]
        public void A_second_scan_while_one_is_checked_is_ignored()
        {
            using var h = new Harness();
            h.SignIn();
            h.Do("tab Scanner");
            var scanner = h.Model<ScannerPageModel>();
            h.Phone.Ui.Invoke(() =>
            {
                // Both commands run in one UI call, so the second arrives while the first is still
                // being checked.
                scanner.CodeScannedCommand.Execute("https://card.example/c?uid=1003");
                scanner.CodeScannedCommand.Execute("https://card.example/c?uid=1001");
            });
            // Waits for the first check to finish before the logs are read.
            h.Phone.Settle();
            // Only the first card is checked and logged; the second is dropped with a log line.
            Assert.Equal("1003", Assert.Single(h.Logs()).PartipantIdOrSyneRexId);
            Assert.Contains("double scan", h.Logged);
        }
    }
}
