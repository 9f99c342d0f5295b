/*
 * Each reload copies the three stored toggles into bindable properties, and each later user edit
 * is written back to the settings store, with a guard so the reload itself writes nothing. The
 * password form is a separate injected model. ShowChangePassword opens it, and ChangePasswordAsync
 * validates it before asking it to update on the server. A successful change or a cancel both
 * close the form and null its fields. ChangePasswordCommand runs through the faultless execution
 * service, so exceptions from the server call go to that service rather than out of the command.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RenneDex.Abstractions;
using RenneDex.Validation.Abstractions;
using NinjaMvvm;
using NinjaMvvm.Xam;

namespace RenneDex.PageModels
{
    /// <summary>
    /// Settings tab: toggles that write straight through to user settings, plus an inline
    /// change-password form.
    /// </summary>
    public class SettingsPageModel : SolbeLioBasePageModel
    {
        private readonly IUserAppSettings _userAppSettings;
        private readonly IUserDialogs _userDialogs;
        private readonly IModelValidator<ChangePasswordPageModel> _modelValidator;
        private readonly IUserNoticeFaultlessExecutionService _userNoticeFaultlessExecutionService;

        public SettingsPageModel(IUserAppSettings userAppSettings, ChangePasswordPageModel changePasswordPageModel,
            IUserDialogs userDialogs, IModelValidator<ChangePasswordPageModel> modelValidator, IUserNoticeFaultlessExecutionService userNoticeFaultlessExecutionService)
        {
            ViewTitle = "Settings";
            _userAppSettings = userAppSettings;
            // The same injected instance is held for the page's life, and it is the object both
            // validated and asked to update.
            ChangePasswordModel = changePasswordPageModel;
            _userDialogs = userDialogs;
            _modelValidator = modelValidator;
            _userNoticeFaultlessExecutionService = userNoticeFaultlessExecutionService;
        }

        protected override Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            // These run inside the reload, so the IsReloading guard in each setter limits them to
            // refreshing the bound values.
            PreserveProjectCode = _userAppSettings.PreserveProjectCode;
            StaySignedIn = _userAppSettings.StaySignedIn;
            UseGeoLocation = _userAppSettings.UseGeoLocation;
            return base.OnReloadDataAsync(cancellationToken);
        }

        public RelayCommand ShowChangePasswordCommand => new RelayCommand( (param) => ShowChangePassword());
        public void ShowChangePassword()
        {
            // This only flips the flag, so the fields keep whatever they held; after any earlier
            // close they have been nulled.
            InPasswordChangeMode = true;
        }

        public RelayCommand ChangePasswordCommand => new RelayCommand( (param) => _userNoticeFaultlessExecutionService.TryExecuteAsync(() => ChangePasswordAsync()));

        public async Task ChangePasswordAsync()
        {
            // Validation errors are reported by the validator's notifier, so nothing more is shown
            // here.
            if (!_modelValidator.Validate(ChangePasswordModel).IsValid)
            {
                return;
            }

            // after validation, try to change it on the server
            if (await ChangePasswordModel.PerformPasswordUpdateAsync())
            {
                _userDialogs.Toast("Password changed!");
                // Closing the form also clears every password field so they are not left in memory
                // on the model.
                CancelChangePassword();
            }
            else
            {
                // A false return from the update is reported as a wrong current password, and the
                // form stays open with its entries so the user can correct them.
                await _userDialogs.AlertAsync("Your current password did not match.");
            }
        }

        public RelayCommand CancelChangePasswordCommand => new RelayCommand( (param) => CancelChangePassword());
        public void CancelChangePassword()
        {
            InPasswordChangeMode = false;
            // This method also runs on the success path above, so both ways out of the form leave
            // these three fields null.
            ChangePasswordModel.CurrentPassword = null;
            ChangePasswordModel.NewPassword = null;
            ChangePasswordModel.NewPasswordConfirmed = null;
        }

        // backing model for updating password
        public ChangePasswordPageModel ChangePasswordModel { get; }

        public bool InPasswordChangeMode
        {
            get => GetField<bool>();
            set => SetField(value);
        }

        public bool PreserveProjectCode
        {
            get => GetField<bool>();
            set
            {
                // SetField returns true only when the value changed; writes made while reloading
                // from settings are not saved back.
                if (SetField(value) && !IsReloading)
                {
                    _userAppSettings.PreserveProjectCode = value;
                }
            }
        }

        public bool StaySignedIn
        {
            get => GetField<bool>();
            set
            {
                // This uses the same guard as PreserveProjectCode, so setting an equal value
                // writes nothing.
                if (SetField(value) && !IsReloading)
                {
                    _userAppSettings.StaySignedIn = value;
                }
            }
        }

        public bool UseGeoLocation
        {
            get => GetField<bool>();
            set
            {
                // Only the stored flag changes here. ProjectCodePageModel reads UseGeoLocation
                // only on its first load, so turning it on does not trigger a location lookup on a
                // page that has already loaded.
                if (SetField(value) && !IsReloading)
                {
                    _userAppSettings.UseGeoLocation = value;
                }
            }
        }
    }
}
