/*
 * Drives the QR scanner page. The first reload checks camera permission and requests it if needed.
 * Every reload clears the last result, re-enables scanning and reads the current project code.
 * Each scanned code goes through CodeScannedAsync, which switches scanning off, validates the
 * worker against the project code and loads the outcome into ScanResult. Outcomes needing
 * acknowledgement keep the scanner off until ResetCommand runs, while other outcomes resume
 * scanning after a configured delay. IsScanning is the flag shared by the scan handler and Reset
 * that decides whether a scan is processed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FaultlessExecution.Abstractions;
using RenneDex.Abstractions;
using RenneDex.Models;
using NinjaMvvm;
using NinjaMvvm.Xam;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace RenneDex.PageModels
{
    public class ScannerPageModel : SolbeLioBasePageModel
    {
        private readonly IProjectCodeService _projectCodeService;
        private readonly ITabNavigator _tabNavigator;
        private readonly IUserDialogs _userDialogs;
        private readonly IWorkerStatusService _workerStatusService;
        private readonly IAppSettings _appSettings;
        private readonly ILogger _logger;
        private readonly IUserNoticeFaultlessExecutionService _userNoticeFaultlessExecutionService;

        public ScannerPageModel( IProjectCodeService projectCodeService, ITabNavigator tabNavigator, IUserDialogs userDialogs, IWorkerStatusService workerStatusService, IAppSettings appSettings, ILogger logger, IUserNoticeFaultlessExecutionService userNoticeFaultlessExecutionService)
        {
            // ScanResult must exist before the acknowledge commands are assigned to it below.
            ScanResult = new ScanResultModel();
            ViewTitle = "";
            _projectCodeService = projectCodeService;
            _tabNavigator = tabNavigator;
            _userDialogs = userDialogs;
            _workerStatusService = workerStatusService;
            _appSettings = appSettings;
            _logger = logger;
            _userNoticeFaultlessExecutionService = userNoticeFaultlessExecutionService;
            // All three acknowledgements map to the same action: a full Reset that clears the
            // result and resumes scanning.
            ScanResult.AcknowledgeFailedCommand = ResetCommand;
            ScanResult.AcknowledgeUnrecognizedCommand = ResetCommand;
            ScanResult.AcknowledgeAlreadyScannedCommand = ResetCommand;
        }

        public override string ViewTitle => "Scanner";

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            // The permission check runs only on the first load. HasCameraPermission is only ever
            // set to true and is never reset on denial.
            if (!HasEverBeenLoaded)
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                if (status == PermissionStatus.Granted)
                {
                    HasCameraPermission = true;
                }
                else
                {
                    await RequestCameraAccessAsync();
                }
            }

            // Reset runs on every reload, so returning to the page discards any pending result and
            // re-enables scanning.
            Reset();
            // The raw code, possibly null, is kept for validation. Only the displayed ProjectCode
            // gets the placeholder text.
            _projectCode = _projectCodeService.GetCurrentProjectCode();

            ProjectCode = _projectCode ?? "- no project code selected -";

            return await base.OnReloadDataAsync(cancellationToken);
        }


        public bool HasCameraPermission
        {
            get => GetField<bool>();
            private set => SetField(value);
        }

        public string ProjectCode
        {
            get => GetField<string>();
            set => SetField(value);
        }

        public bool HasScanResult
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public bool ScannerIsAvailable
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public bool IsScanning
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public ScanResultModel ScanResult { get; }

        /// <summary>
        /// Wrapping the call in the execution service means exceptions from CodeScannedAsync,
        /// including the one rethrown after Reset, are handled there rather than escaping the
        /// command.
        /// </summary>
        public RelayCommand<string> CodeScannedCommand => new RelayCommand<string>((param) => _userNoticeFaultlessExecutionService.TryExecuteAsync(() => CodeScannedAsync(param)));

        private string _projectCode;

        public async Task CodeScannedAsync(string item)
        {
            // A scan that arrives while scanning is off is logged and ignored.
            if (!IsScanning)
            {
                _logger.LogInfo(
                    "while scanning was turned off CodeScannedAsync fired;  this is most likely the 'double scan' issue we heard was happening;  we successfully guarded against this and ignored the scan");
                return;
            }

            // Scanning is switched off before any await, so a second scan during validation hits
            // the guard above.
            IsScanning = false;
            ScanResult.Clear();
            HasScanResult = true;
            var result = default(WorkerStatus);
            // The loading dialog is disposed when the using block exits, whether validation
            // returns or throws.
            using (_userDialogs.Loading("Verifying...", onCancel: null, cancelText: null, show: true))
            {
                try
                {
                    result = await _workerStatusService.ValidateWorkerByQrCodeUrlAsync(item, _projectCode);
                }
                catch
                {
                    // A failed check turns scanning back on; the error still reaches the user notice.
                    Reset();
                    throw;
                }
            }
            // A null result is recorded as an unknown scan.
            ScanResult.LoadFromWorkStatus(result);

            if (ScanResult.RequiresAcknowledgement)
            {
                //make sure no events or anything can fire while we're waiting for acknowledgement
                ScannerIsAvailable = false;
            }
            else
            {
                ScannerIsAvailable = false;
                //if all is well, wait & resume scanning
                await Task.Delay(_appSettings.TimeDelayBetweenScans);
                ScannerIsAvailable = true;
                IsScanning = true;
            }
        }

        public RelayCommand RequestCameraAccessCommand => new RelayCommand((param) => _userNoticeFaultlessExecutionService.TryExecuteAsync<PermissionStatus>(() => RequestCameraAccessAsync()));

        /// <summary>
        /// Returns the status from the permission request so callers can react. A denial leaves
        /// HasCameraPermission as it was.
        /// </summary>
        public async Task<PermissionStatus> RequestCameraAccessAsync()
        {
            var status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
            if (status == PermissionStatus.Granted)
                HasCameraPermission = true;
            return status;
        }

        public RelayCommand ChangeProjectCodeCommand => new RelayCommand( ( param ) => ChangeProjectCode());

        public void ChangeProjectCode()
        {
            // The result of SwitchToTab is ignored here, so a missing tab goes unreported.
            _tabNavigator.SwitchToTab<ProjectCodePageModel>();
        }

        public RelayCommand ResetCommand => new RelayCommand( (param) => Reset( ));

        /// <summary>
        /// Clears the result, makes the scanner available and sets IsScanning last, which reopens
        /// the guard in CodeScannedAsync.
        /// </summary>
        public void Reset()
        {
            ScanResult.Clear();
            HasScanResult = false;
            ScannerIsAvailable = true;
            IsScanning = true;
        }
    }
}
