using System.Text.RegularExpressions;
using Plugin.Settings;
using RenneDex.Abstractions;
using RenneDex.PageModels;
using RenneDex.ThemeResources;
using RenneDex.Views;
using SCMS.Api.Client;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using SCMS.Api.Models.Create;
using SCMS.Api.Models.Query;
using SCMS.Api.Models.Update;
using Xamarin.Forms;
using Xunit;

namespace RenneDex.Tests
{
    /// <summary>One test for each job of the app, driven through the phone stand-in as a user would.</summary>
    public class JobTests
    {
        /// <summary>
        /// Compared character for character with the dialog output, so it must match the app's text
        /// exactly, including the two spaces; the failing-call test expects it to be absent for a
        /// refused token and present once the server is stopped.
        /// </summary>
        private const string Generic = "An unexpecte error occured, please try again.  If the error persists, please contact your adminstrator";

        [Fact]
        public void Start_loads_the_theme_builds_the_container_and_shows_login_with_the_remembered_user()
        {
            // Not starting yet lets the remembered user name be written to this harness's settings
            // folder before Start creates the app that reads it.
            using var h = new Harness(start: false);
            new UserAppSettings(CrossSettings.Current).LastSuccessfulUserName = "supervisor@example.com";
            h.Start();
            h.Phone.Ui.Invoke(() =>
            {
                // Single fails if start-up merges any other dictionary besides the theme.
                Assert.IsType<GreenLightTheme>(Application.Current.Resources.MergedDictionaries.Single());
                Assert.IsType<LoginPage>(Application.Current.MainPage);
            });
            // Proves start-up registered the real HTTP client for the interface, not some other
            // implementation.
            Assert.IsType<UserClient>(IoCContainer.Resolve<IUserClient>());
            // Screen lines read as entry "label": value, so this is the remembered name prefilled
            // in the E-Mail Address field.
            Assert.Contains("entry \"E-Mail Address\": supervisor@example.com", h.Screen);
            // Off a phone there is no secure storage, so no stored password signs in by itself.
            Assert.DoesNotContain("Authenticating", h.Said);
        }

        [Fact]
        public void Sign_in_marks_empty_fields_refuses_wrong_credentials_and_opens_the_tabs()
        {
            using var h = new Harness();
            // With both fields empty, each entry gets a red underline (#FFFF0000 is opaque red in
            // ARGB) and the command stops before the Authenticating notice is printed.
            var screen = h.Do("tap Login");
            Assert.Contains("entry \"E-Mail Address\":  (line #FFFF0000)", screen);
            Assert.Contains("entry \"Password\":  (line #FFFF0000)", screen);
            Assert.DoesNotContain("Authenticating", h.Said);

            // Both fields are filled now, so no entry is marked; the refusal shows as an alert
            // instead.
            Assert.DoesNotContain("(line", h.SignIn(password: "wrong"));
            Assert.Contains("[alert] Login attempt invalid", h.Said);

            // The bracketed name is the selected tab, so a successful sign-in lands on Project.
            Assert.Contains("== tabs: [Project] Scanner Manual History Settings ==", h.SignIn());
            // Written only here, after the good sign-in; it is the value the start-up test reads
            // back into the login page.
            Assert.Equal("supervisor@example.com", IoCContainer.Resolve<IUserAppSettings>().LastSuccessfulUserName);
        }

        [Fact]
        public void Forgot_password_asks_the_phone_for_its_mail_composer()
        {
            using var h = new Harness();
            h.Do("tap Forgot Password");
            // Xamarin.Essentials has no mail composer off a phone; the app's own catch block answers.
            Assert.Contains("Error opening email in forgotpassword", h.Logged);
            // The log line and the alert are checked separately, so both must remain in the catch
            // block.
            Assert.Contains("[alert] Email experienced an unexpected error.", h.Said);
        }

        [Fact]
        public void Project_code_is_picked_from_the_recent_codes_typed_or_skipped()
        {
            using var h = new Harness();
            h.SignIn();
            var logs = IoCContainer.Resolve<IEligibilityCheckLogClient>();
            // Logs created through the app's client put project codes on the server's recent list
            // for this user.
            logs.CreateAsync(new CreateEligibilityCheckLog { ProjectCode = "OLD-1" }).Wait();
            logs.CreateAsync(new CreateEligibilityCheckLog { ProjectCode = "NEW-2" }).Wait();
            // Leaving and returning to Project makes the page show logs created after sign-in; the
            // list has NEW-2, created last, above OLD-1.
            var screen = h.Do("tab Scanner", "tab Project");
            Assert.Contains("(1) item: NEW-2\n(2) item: OLD-1\n", screen);
            // The button stays disabled while the code entry is empty.
            Assert.Contains("button: Use Project Code (disabled)", screen);

            // Tapping a recent code selects it and switches straight to the Scanner tab, which
            // shows the code as a label.
            Assert.Contains("[Scanner]", h.Do("tap OLD-1"));
            Assert.Contains("label: OLD-1", h.Screen);
            Assert.Contains("label: P-9", h.Do("tab Project", "type Project Code P-9", "tap Use Project Code"));
            Assert.Contains("label: - no project code selected -", h.Do("tab Project", "tap Skip"));
        }

        [Fact]
        public void Scanned_cards_are_checked_and_logged_with_the_project_code()
        {
            using var h = new Harness();
            h.SignIn();
            // Every check below is logged with this code, which the log assertions rely on.
            h.Do("type Project Code P-5", "tap Use Project Code");
            // Off a phone the page model still reports camera permission, so the scan commands can
            // reach it.
            Assert.True(h.Model<ScannerPageModel>().HasCameraPermission);
            string Scan(string query) => h.Do("scan https://card.example/c" + query);

            // uid=1003 resolves to an ineligible participant; that result shows an OK button, and
            // the next scan waits until it is tapped.
            Assert.Contains("label: Peter Brown\nlabel: Not Eligible\n(1) button: OK", Scan("?uid=1003"));
            // The parameter is id, not uid, so no number is parsed and the check is Unrecognized;
            // it is still logged, with a null id and the whole URL in OtherData.
            Assert.Contains("label: Unrecognized", h.Do("tap OK", "scan https://card.example/c?id=1001"));
            // A number is parsed here but the server knows no such participant, which also shows
            // as Unrecognized.
            Assert.Contains("label: Unrecognized", h.Do("tap OK", "scan https://card.example/c?uid=1004"));
            var screen = h.Do("tap OK", "scan https://card.example/c?uid=1001");
            Assert.Contains("label: John Smith\nlabel: Eligible\n", screen);
            // The first check of this worker today carries no repeat note.
            Assert.DoesNotContain("scanned today", screen);
            // An eligible result shows no OK button, yet right afterwards the camera is not on
            // screen, so a scan is refused with the phone's message rather than null.
            Assert.Equal("no camera on this screen", h.Phone.Do("scan https://card.example/c?uid=1001"));
            // After the wait the camera is back in scanning state without any tap.
            Assert.Contains("camera: scanning", h.Do("wait 3.2"));
            // The same card a second time today is still Eligible, but it is flagged as a repeat
            // and now needs acknowledgement.
            Assert.Contains("label: Eligible\nlabel: Has been scanned today\n(1) button: OK", Scan("?uid=1001"));
            Assert.Contains("label: Mary Jones\nlabel: Eligible -  Expiring Soon", h.Do("tap OK", "scan https://card.example/c?uid=1002"));

            var logs = h.Logs();
            // Every check is logged in scan order, repeats and unrecognized cards included; the id
            // is the parsed number, or null when parsing failed.
            Assert.Equal(new[] { "1003", null, "1004", "1001", "1001", "1002" }, logs.Select(x => x.PartipantIdOrSyneRexId));
            Assert.All(logs, x => Assert.Equal(("P-5", EligibilityCheckTypes.QrCodeScan), (x.ProjectCode, x.CheckType)));
            Assert.Equal("https://card.example/c?id=1001", logs[1].OtherData);

            // A check that fails on the server is reported, and the next card is checked again.
            var tokens = IoCContainer.Resolve<IAuthTokenProvider>();
            // The working token is kept so it can be put back after the failed check.
            var token = tokens.GetAuthToken();
            tokens.AssignAuthToken(new AuthTokenModel { Token = "1-unknown", UserId = 1 });
            // The wait lets the camera return after the previous eligible result; after the failed
            // check the camera is scanning again, with no result to acknowledge.
            Assert.Contains("camera: scanning", h.Do("wait 3.2", "scan https://card.example/c?uid=1003"));
            Assert.Contains("[alert] Session expired", h.Said);
            tokens.AssignAuthToken(token);
            // With the real token back, the same card is checked and shown normally, so the
            // failure left no scan stuck in progress.
            Assert.Contains("label: Peter Brown", Scan("?uid=1003"));
        }

        [Fact]
        public void Manual_lookup_checks_the_typed_id_without_spaces_and_logs_it()
        {
            using var h = new Harness();
            h.SignIn();
            // Manual is a separate tab; the project code picked here is logged with its checks.
            h.Do("type Project Code P-6", "tap Use Project Code", "tab Manual");
            // The ID entry has no label, so it prints as an empty name; an empty lookup marks it
            // red and never prints the Verifying notice.
            Assert.Contains("(1) entry \"\":  (line #FFFF0000)", h.Do("tap Lookup"));
            Assert.DoesNotContain("Verifying", h.Said);

            // The typed id has its spaces removed before the lookup; "1" names the first entry on
            // the screen.
            Assert.Contains("label: John Smith\nlabel: Eligible", h.Do("type 1 smith 12 34", "tap Lookup"));
            // No OK is tapped between the two lookups because an eligible result does not block
            // the page.
            Assert.Contains("label: Peter Brown\nlabel: Not Eligible", h.Do("type 1 BROWN4321", "tap Lookup"));
            // Logs come back oldest first, so First is the spaced lookup, stored as smith1234 with
            // spaces removed and letter case unchanged.
            var log = h.Logs().First();
            Assert.Equal(("smith1234", EligibilityCheckTypes.MobileManual, EligibilityStatus.Eligible, "P-6"),
                (log.PartipantIdOrSyneRexId, log.CheckType, log.ResolvedStatus, log.ProjectCode));
            // After acknowledging, tapping the project label returns to the Project tab to pick
            // another code.
            Assert.Contains("[Project]", h.Do("tap OK", "tap tap to change"));
        }

        [Fact]
        public void History_counts_unique_and_total_checks_and_lists_each_one()
        {
            using var h = new Harness();
            h.SignIn();
            // Only the second lookup onward is acknowledged: the numeric id finds the same worker
            // again (a repeat today), then come an ineligible worker and an unknown id.
            h.Do("tab Manual", "type 1 SMITH1234", "tap Lookup", "type 1 1001", "tap Lookup", "tap OK",
                "type 1 BROWN4321", "tap Lookup", "tap OK", "type 1 NOBODY1", "tap Lookup", "tap OK");
            // Total counts all 4 checks, while Unique counts 3 workers because both ids resolve to
            // one participant; the three status counts add up to the unique count (1+1+1=3), not
            // to the total.
            Assert.Contains("label: Total\nlabel: 4\nlabel: # Unique Scans\nlabel: 3\nlabel: Eligible\nlabel: 1\n"
                + "label: Unrecognized\nlabel: 1\nlabel: Ineligible\nlabel: 1\n", h.Do("tab History"));
            // Details lists every check, repeats included, in the order made; an unknown id has an
            // empty name.
            Assert.Matches("row: Time \\| Name \\| Status\nrow: .+ \\| John Smith \\| Eligible\nrow: .+ \\| John Smith \\| Eligible\n"
                + "row: .+ \\| Peter Brown \\| Ineligible\nrow: .+ \\|  \\| Unrecognized\n", h.Do("tap Details"));
            // Choosing the last-week range leaves out today's checks, so the total drops to 0.
            Assert.Contains("label: Total\nlabel: 0\n", h.Do("tap Back to Summary", "pick Today Last Week"));
        }

        [Fact]
        public void Settings_are_kept_after_a_restart_with_the_preserved_project_code()
        {
            using var h = new Harness();
            h.SignIn();
            // Toggling flips both switches away from their defaults; Preserve Project Code is not
            // toggled and so stays on.
            h.Do("type Project Code P-8", "tap Use Project Code", "tab Settings", "toggle Use GeoLocation", "toggle Stay Signed In");
            // Restart keeps the settings folder and server, so only what the app stored in its
            // settings can survive.
            h.Restart();
            h.SignIn();
            var screen = h.Do("tab Settings");
            Assert.Contains("switch Preserve Project Code: on", screen);
            Assert.Contains("switch Use GeoLocation: off", screen);
            Assert.Contains("switch Stay Signed In: off", screen);
            // Preservation is on, so the last used code is restored after the restart.
            Assert.Contains("label: P-8", h.Do("tab Scanner"));

            // Turning preservation off means the stored code is no longer read back after the next
            // restart.
            h.Do("tab Settings", "toggle Preserve Project Code");
            h.Restart();
            h.SignIn();
            Assert.Contains("label: - no project code selected -", h.Do("tab Scanner"));
        }

        [Fact]
        public void Change_password_validates_the_fields_and_changes_it_on_the_server()
        {
            using var h = new Harness();
            h.SignIn();
            // All three empty entries are marked at once.
            Assert.Equal(3, Regex.Matches(h.Do("tab Settings", "tap Change Password", "tap Update"), "line #FFFF0000").Count);
            var screen = h.Do("type Current Password nope", "type New Password Next2!", "type Confirm New Password Next3!", "tap Update");
            // Only the confirmation differs, so the first marked entry is that one; the
            // six-character value shows as six asterisks.
            Assert.Equal("entry \"Confirm New Password\": ****** (line #FFFF0000)", Regex.Match(screen, "entry .*line.*").Value);

            h.Do("type Confirm New Password Next2!", "tap Update");
            // The form passes validation, so the server's refusal of the wrong current password
            // comes back as an alert.
            Assert.Contains("[alert] Your current password did not match.", h.Said);
            // A successful change shows the Change Password label first, the same as when the form
            // was opened.
            Assert.Contains("(1) label: Change Password", h.Do("type Current Password Supervisor1!", "tap Update"));
            Assert.Contains("[toast] Password changed!", h.Said);
            // The form fields are cleared after success.
            Assert.Null(h.Model<SettingsPageModel>().ChangePasswordModel.NewPassword);
            h.Restart();
            // The same server is kept across Restart, so only the new password now signs in.
            Assert.Contains("[Project]", h.SignIn(password: "Next2!"));
        }

        [Fact]
        public void A_failing_server_call_in_a_tab_command_shows_the_app_alerts()
        {
            using var h = new Harness();
            h.SignIn();
            // A token the server refuses makes the next lookup come back unauthorised.
            IoCContainer.Resolve<IAuthTokenProvider>().AssignAuthToken(new AuthTokenModel { Token = "1-unknown", UserId = 1 });
            h.Do("tab Manual", "type 1 SMITH1234", "tap Lookup");
            Assert.Contains("[alert] Session expired or you do not have access.  Try logging in again", h.Said);
            // The unauthorised case has its own alert and must not also show the generic one.
            Assert.DoesNotContain(Generic, h.Said);

            // With the server gone the call cannot connect, which is answered with the generic
            // alert.
            h.Server.StopAsync().Wait();
            h.Do("tap Lookup");
            Assert.Contains("[alert] " + Generic, h.Said);
        }

        [Fact]
        public void Api_clients_registered_by_the_bootstrapper_call_the_server_for_every_member()
        {
            // The harness starts the app, whose bootstrapper fills the container these clients
            // come from.
            using var h = new Harness();
            var users = IoCContainer.Resolve<IUserClient>();
            var participants = IoCContainer.Resolve<IParticipantClient>();
            var logs = IoCContainer.Resolve<IEligibilityCheckLogClient>();
            Assert.Equal(new[] { typeof(UserClient), typeof(ParticipantClient), typeof(EligibilityCheckLogClient) },
                new object[] { users, participants, logs }.Select(x => x.GetType()));

            // Wrong credentials give a null result rather than an exception.
            Assert.Null(users.AuthenticateAsync(new AuthTokenRequestModel { ScmsApplicationId = 2, Username = "supervisor@example.com", Password = "x" }).Result);
            Assert.Null(users.AuthenticateUserWithApiKeyAsync(new ApplicationUserAuthTokenRequestModel { ApplicationApiKey = "x", UserId = 1 }).Result);
            // A token from a valid key makes the following calls authorised as user 1.
            IoCContainer.Resolve<IAuthTokenProvider>().AssignAuthToken(users.AuthenticateUserWithApiKeyAsync(
                new ApplicationUserAuthTokenRequestModel { ApplicationApiKey = "website-key-7f3c9a", UserId = 1 }).Result);
            Assert.Equal("Sam Supervisor", users.GetCompanyContactForUserAsync(1).Result.ContactName);

            // Only the requested expansions are filled in; email addresses were not requested and
            // stay null.
            var smith = participants.FindByIdAsync(new ParticipantOrSyneRexId("smith1234"), ParticipantModel.Expansions.Eligibility, ParticipantModel.Expansions.Phones).Result;
            Assert.Equal((EligibilityStatus.Eligible, 1), (smith.Eligibility.Status, smith.Phones.Count));
            Assert.Null(smith.EmailAddresses);
            // Without the eligibility expansion the participant comes back without it.
            Assert.Null(participants.FindByIdAsync(new ParticipantOrSyneRexId(1003)).Result.Eligibility);
            // An unknown id returns null instead of throwing.
            Assert.Null(participants.FindByIdAsync(new ParticipantOrSyneRexId(9999)).Result);

            logs.CreateAsync(new CreateEligibilityCheckLog { ProjectCode = "P-11", PartipantIdOrSyneRexId = "1003", ResolvedParticipantId = 1003 }).Wait();
            var log = logs.QueryAsync(new EligibilityCheckLogQueryModel { StartDate = DateTime.Today, EndDate = DateTime.Today }, EligibilityCheckLogModel.Expansions.Participant).Result.Items.Single();
            // The server stamps the application id and the checking user from the token; neither
            // is set in the create model.
            Assert.Equal(("Peter Brown", 2, 1), (log.Participant.DisplayName, log.ApplicationId, log.CheckedByUserId));
            // A range ending yesterday excludes the log written today.
            Assert.Empty(logs.QueryAsync(new EligibilityCheckLogQueryModel { EndDate = DateTime.Today.AddDays(-1) }).Result.Items);
            Assert.Equal("P-11", users.QueryRecentProjectCodesAsync(1).Result.Items.Single().ProjectCode);

            // A wrong old password gives false; the right one changes it, which the next sign-in
            // proves.
            Assert.False(users.ChangePasswordAsync(1, new UpdateUserPassword { OldPassword = "x", NewPassword = "y" }).Result);
            Assert.True(users.ChangePasswordAsync(1, new UpdateUserPassword { OldPassword = "Supervisor1!", NewPassword = "y" }).Result);
            Assert.NotNull(users.AuthenticateAsync(new AuthTokenRequestModel { ScmsApplicationId = 2, Username = "supervisor@example.com", Password = "y" }).Result.Token);
        }
    }
}
