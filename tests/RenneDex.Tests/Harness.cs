using System.Reflection;
using Microsoft.AspNetCore.Builder;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using SCMS.Api.Models.Query;
using Xamarin.Forms;
using Xunit;

// The app keeps its state in statics (token, project code, scan cache, Application.Current).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenneDex.Tests
{
    /// <summary>
    /// The app started as a new process starts it: the API stand-in server on a free loopback port,
    /// an empty settings folder, the app's statics cleared, and the phone stand-in hosting new App().
    /// What the dialogs print (standard output) and the log (standard error) are captured.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        private static readonly StringWriter Out = new StringWriter();
        private static readonly StringWriter Error = new StringWriter();
        private readonly int _outStart;
        private readonly int _errorStart;

        static Harness()
        {
            Console.SetOut(TextWriter.Synchronized(Out));
            Console.SetError(TextWriter.Synchronized(Error));
        }

        public Harness(bool start = true)
        {
            SettingsDir = Directory.CreateTempSubdirectory("rennedex").FullName;
            Environment.SetEnvironmentVariable("RENNEDEX_SETTINGS_DIR", SettingsDir);
            Server = ScmsApiServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            Server.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("SCMS_API_URL", Server.Urls.First());
            _outStart = Out.GetStringBuilder().Length;
            _errorStart = Error.GetStringBuilder().Length;
            if (start)
                Start();
            else
                ClearStatics();
        }

        public string SettingsDir { get; }

        public WebApplication Server { get; }

        public Phone.Phone Phone { get; private set; }

        /// <summary>What the dialogs printed since this harness began.</summary>
        public string Said => Out.ToString().Substring(_outStart);

        public string Logged => Error.ToString().Substring(_errorStart);

        public string Screen => Phone.Screen();

        public void Start()
        {
            ClearStatics();
            Phone = global::Phone.Phone.Start();
        }

        /// <summary>Closes the app and starts it again, with the same settings and server.</summary>
        public void Restart()
        {
            Phone.Dispose();
            Start();
        }

        /// <summary>Carries out the phone commands, each of which must succeed, and returns the screen.</summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Assert.Null(Phone.Do(command));
            return Screen;
        }

        public string SignIn(string user = "supervisor@example.com", string password = "Supervisor1!")
        {
            return Do($"type E-Mail Address {user}", $"type Password {password}", "tap Login");
        }

        /// <summary>The page model that the navigator bound to the shown page or to a tab.</summary>
        public T Model<T>() => Phone.Ui.Invoke(() => Application.Current.MainPage is TabbedPage tabs
            ? tabs.Children.Select(x => x.BindingContext).OfType<T>().Single()
            : (T)Application.Current.MainPage.BindingContext);

        /// <summary>The signed-in user's check logs, read through the app's own client.</summary>
        public List<EligibilityCheckLogModel> Logs() => IoCContainer.Resolve<IEligibilityCheckLogClient>()
            .QueryAsync(new EligibilityCheckLogQueryModel(), EligibilityCheckLogModel.Expansions.Participant).Result.Items;

        private static void ClearStatics()
        {
            foreach (var (type, field) in new[] { (typeof(AuthTokenProvider), "_token"), (typeof(ProjectCodeService), "_projectCode"), (typeof(WorkerStatusService), "_todaysLookups") })
                type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Server.StopAsync().GetAwaiter().GetResult();
            Directory.Delete(SettingsDir, true);
        }
    }
}
