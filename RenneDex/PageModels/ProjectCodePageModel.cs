/*
 * Page where the user picks the project code used for later scans. Each reload loads the user's
 * recent project codes from the API, newest first, and on the first load it may also query the
 * device location. The skip, manual and recent-code commands each store a choice in the project
 * code service and switch to the scanner tab. ScannerPageModel then reads that choice on its own
 * reload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneDex.Abstractions;
using NinjaMvvm.Xam;
using System.Linq;
using System.Threading;
using Acr.UserDialogs;
using NinjaMvvm;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace RenneDex.PageModels
{
    public class ProjectCodePageModel : SolbeLioBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly IProjectCodeService _projectCodeService;
        private readonly ITabNavigator _tabNavigator;
        private readonly ILogger _logger;
        private readonly IUserClient _userClient;
        private readonly IUserNoticeFaultlessExecutionService _userNoticeFaultlessExecutionService;
        private readonly IAuthTokenProvider _authTokenProvider;
        private readonly IUserAppSettings _userAppSettings;

        public ProjectCodePageModel(IUserDialogs userDialogs,
            IProjectCodeService projectCodeService,
            ITabNavigator tabNavigator,
            ILogger logger, IUserClient userClient, IUserNoticeFaultlessExecutionService userNoticeFaultlessExecutionService, IAuthTokenProvider authTokenProvider, IUserAppSettings userAppSettings)
        {
            _userDialogs = userDialogs;
            _projectCodeService = projectCodeService;
            _tabNavigator = tabNavigator;
            _logger = logger;
            _userClient = userClient;
            _userNoticeFaultlessExecutionService = userNoticeFaultlessExecutionService;
            _authTokenProvider = authTokenProvider;
            _userAppSettings = userAppSettings;
        }

        public override string ViewTitle => "Project";

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            // This runs only on the first load and only when the setting is on. The returned
            // location is discarded, and any failure is swallowed so it never blocks loading the
            // codes.
            if (!HasEverBeenLoaded && _userAppSettings.UseGeoLocation)
            {
                try
                {
                    await Geolocation.GetLastKnownLocationAsync();
                }
                catch (Exception e)
                {
                    //if this fails, too bad, ignore & move on
                }
            }

            var userId = _authTokenProvider.GetAuthToken().UserId;
            // The client call is wrapped by the execution service, and only its WasSuccessful and
            // ReturnValue are used here.
            var queryResult = await _userNoticeFaultlessExecutionService.TryExecuteAsync(() => _userClient.QueryRecentProjectCodesAsync(userId));

            if (!queryResult.WasSuccessful)
            {
                // On failure the base reload is skipped and RecentProjectCodes keeps whatever it
                // held before.
                return false;
            }

            var projectCodeStrings = new List<string>();
            // Codes are sorted by LastUsedDate descending, so a code used today comes before one
            // used last week.
            foreach (var projectCode in queryResult.ReturnValue.Items.OrderByDescending(z => z.LastUsedDate))
            {
                projectCodeStrings.Add( projectCode.ProjectCode );
            }

            // Each reload assigns a new collection rather than changing the existing one.
            RecentProjectCodes = new ObservableCollection<string>(projectCodeStrings);

            return await base.OnReloadDataAsync(cancellationToken);
        }

        
        public string ManualProjectCode
        {
            get => GetField<string>();
            set
            {
                SetField(value);
                // ManualReady follows the text: null or "" gives false, while a lone space counts
                // as ready.
                ManualReady = !string.IsNullOrEmpty(value);
            }
        }

        public ObservableCollection<string> RecentProjectCodes
        {
            get => GetField<ObservableCollection<string>>();
            set => SetField(value);
        }

        public bool ManualReady
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        /// <summary>
        /// When the scanner tab cannot be found, the failure is logged and shown as an alert
        /// instead of throwing.
        /// </summary>
        private async Task GoToScannerAsync()
        {
            if (!_tabNavigator.SwitchToTab<ScannerPageModel>())
            {
                _logger.LogDebug("Scanner tab not found!");
                await _userDialogs.AlertAsync("Could not find scanner tab");
            }
        }

        /// <summary>
        /// Each read of this property builds a new command wrapping SkipAsync.
        /// </summary>
        public RelayCommand SkipCommand => new RelayCommand( (param) => SkipAsync());
        public async Task SkipAsync()
        {
            // A null code clears the selection, which the scanner page shows as a placeholder.
            _projectCodeService.SetCurrentProjectCode(null);
            await GoToScannerAsync();
        }


        public RelayCommand SelectManualCodeCommand => new RelayCommand( (param) => SelectManualCodeAsync());
        public async Task SelectManualCodeAsync()
        {
            // This method does not check ManualReady itself; the typed text is passed as is.
            _projectCodeService.SetCurrentProjectCode(ManualProjectCode);
            await GoToScannerAsync();
        }


        public RelayCommand<string> SelectRecentProjectCodeCommand => new RelayCommand<string>( (item) => SelectRecentProjectCodeAsync(item ));
        public async Task SelectRecentProjectCodeAsync(string item)
        {
            // The tapped list item's string is stored unchanged as the current code.
            _projectCodeService.SetCurrentProjectCode(item);
            await GoToScannerAsync();
        }
    }
}
