/*
 * Lets the user type an ID and check a worker's status against the current project code without
 * scanning. Reload resets the page to entry mode, clears the ID and re-reads the project code.
 * LookupAsync validates and normalizes the ID, calls the worker status service and loads the
 * result into ScanResult. All of ScanResult's acknowledge commands return to entry mode through
 * HideResult. ShowEntry and ShowResult together decide which part of the page is visible.
 */
using System;
using RenneDex.Abstractions;
using System.Threading.Tasks;
using System.Threading;
using NinjaMvvm.Xam;
using RenneDex.Validation.Abstractions;
using Acr.UserDialogs;
using RenneDex.Validation;
using FluentValidation;
using FaultlessExecution.Abstractions;
using RenneDex.Models;

namespace RenneDex.PageModels
{
    public class ManualLookupPageModel : SolbeLioBasePageModel
    {
        private readonly IProjectCodeService _projectCodeService;
        private readonly ITabNavigator _tabNavigator;
        private readonly IUserDialogs _userDialogs;
        private readonly IModelValidator<ManualLookupPageModel> _modelValidator;
        private readonly IUserNoticeFaultlessExecutionService _userNoticeFaultlessExecutionService;
        private readonly IWorkerStatusService _workerStatusService;
        /// <summary>
        /// Raw current project code used for lookups; it may be null, unlike ProjectCode, which
        /// holds a placeholder for display.
        /// </summary>
        private string _projectCode;

        public ManualLookupPageModel(IProjectCodeService projectCodeService, ITabNavigator tabNavigator, IUserDialogs userDialogs, IModelValidator<ManualLookupPageModel> modelValidator, IUserNoticeFaultlessExecutionService userNoticeFaultlessExecutionService, IWorkerStatusService workerStatusService)
        {
            _projectCodeService = projectCodeService;
            _tabNavigator = tabNavigator;
            _userDialogs = userDialogs;
            _modelValidator = modelValidator;
            _userNoticeFaultlessExecutionService = userNoticeFaultlessExecutionService;
            _workerStatusService = workerStatusService;

            // ScanResult is created by its initializer before this body runs, so it is non-null
            // here; every acknowledgement path hides the result.
            ScanResult.AcknowledgeFailedCommand = HideResultCommand;
            ScanResult.AcknowledgeUnrecognizedCommand = HideResultCommand;
            ScanResult.AcknowledgeAlreadyScannedCommand = HideResultCommand;
        }

        public override string ViewTitle => "Manual";

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            ShowEntry = true;
            ShowResult = false;
            SyneRexId = null;
            _projectCode = _projectCodeService.GetCurrentProjectCode();
            // The display falls back to placeholder text, but _projectCode keeps the null, so the
            // lookup receives it unchanged.
            ProjectCode = _projectCode ?? "- no project code selected -";
            return await base.OnReloadDataAsync(cancellationToken);
        }

        public string SyneRexId
        {
            get
            {
                return GetField<string>();
            }
            set
            {
                SetField(value);
            }
        }

        public string ProjectCode
        {
            get
            {
                return GetField<string>();
            }
            set
            {
                SetField(value);
            }
        }

        public bool ShowEntry {
            get
            {
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        public bool ShowResult
        {
            get
            {
                return GetField<bool>();
            }
            set
            {
                SetField(value);
            }
        }

        /// <summary>
        /// Wrapped in the user-notice faultless execution service, so exceptions from LookupAsync
        /// are handled there instead of escaping the command.
        /// </summary>
        public RelayCommand LookupCommand => new RelayCommand((param) => _userNoticeFaultlessExecutionService.TryExecuteAsync(() => LookupAsync()));

        public async Task LookupAsync()
        {
            var modelValidationResult = _modelValidator.Validate(this);
            if (!modelValidationResult.IsValid)
                return;

            var lookupId = SyneRexId;
            // Removes surrounding whitespace and every inner space, so " 12 34 " becomes "1234";
            // validation has already rejected empty input.
            lookupId = lookupId.Trim().Replace(" ", null);

            WorkerStatus result;
            using (_userDialogs.Loading("Verifying..."))
            {
                result = await _workerStatusService.ValidateWorkerAsync(lookupId, _projectCode);
            }

            ScanResult.LoadFromWorkStatus(result);

            // The entry form stays hidden while the result needs acknowledgement. The ID is
            // cleared only when a status came back, so an unrecognized ID stays on screen for
            // correction.
            ShowEntry = !ScanResult.RequiresAcknowledgement;
            if (result != null)
                SyneRexId = null;

            ShowResult = true;
        }

        public RelayCommand ChangeProjectCodeCommand => new RelayCommand((param) => ChangeProjectCode());

        public void ChangeProjectCode()
        {
            _tabNavigator.SwitchToTab<ProjectCodePageModel>();
        }

        public ScanResultModel ScanResult { get; } = new ScanResultModel();

        public RelayCommand HideResultCommand => new RelayCommand((param) => HideResult());

        public void HideResult()
        {
            ShowResult = false;
            ShowEntry = true;
        }

        /// <summary>
        /// Requires a non-empty SyneRexId before any lookup runs.
        /// </summary>
        internal class ManualLookupPageModelValidator : ModelValidator<ManualLookupPageModel>
        {
            public ManualLookupPageModelValidator(IModelValidationNotifier modelValidationNotifier) : base(modelValidationNotifier)
            {
                RuleFor((obj) => obj.SyneRexId).NotEmpty();
            }
        }
    }
}
