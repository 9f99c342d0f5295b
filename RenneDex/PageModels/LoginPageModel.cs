/*
 * Handles sign-in. It collects Email and Password, checks that both are non-empty, and
 * authenticates through the user client. On success it stores the credentials, hands the token to
 * the auth token provider and makes MainPageModel the root page. OnReloadDataAsync pre-fills the
 * last successful username and, when stay-signed-in is set and a stored password exists, starts
 * the same login command automatically. An invalid login sets FailedLogin and shows its own alert,
 * while unexpected exceptions are logged and reported with a separate alert. ForgotPasswordAsync
 * opens the device's email composer, addressed to support.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamvvm;
using NinjaMvvm.Xam;
using RenneDex.Abstractions;
using FaultlessExecution.Abstractions;
using Acr.UserDialogs;
using RenneDex.Validation.Abstractions;
using RenneDex.Validation;
using FluentValidation;
using NinjaMvvm.Xam.Abstractions;
using System.Collections.Generic;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models;

namespace RenneDex.PageModels
{
    public class LoginPageModel : SolbeLioBasePageModel
    {
        private readonly IUserDialogs _userDialogs;
        private readonly ILogger _logger;
        private IModelValidator<LoginPageModel> _modelValidator;
        private readonly INavigator _navigator;
        private readonly IAuthTokenProvider _authTokenProvider;
        private readonly IUserClient _userClient;
        private readonly IAppSettings _appSettings;
        private readonly IUserAppSettings _userAppSettings;

        public LoginPageModel(IUserDialogs userDialogs, ILogger logger, IModelValidator<LoginPageModel> modelValidator, INavigator navigator, IAuthTokenProvider authTokenProvider, IUserClient userClient, IAppSettings appSettings, IUserAppSettings userAppSettings)
        {
            _userDialogs = userDialogs;
            _logger = logger;
            _modelValidator = modelValidator;
            _navigator = navigator;
            _authTokenProvider = authTokenProvider;
            _userClient = userClient;
            _appSettings = appSettings;
            _userAppSettings = userAppSettings;
        }

        public string Email {
            get
            {
                return GetField<string>();
            }
            set
            {
                SetField(value);
            }
        }

        public string Password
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

        /// <summary>
        /// Set when the server answers without a token. It is reset at the start of every attempt
        /// that passes validation and read after the loading dialog closes to decide on the
        /// invalid-login alert.
        /// </summary>
        public bool FailedLogin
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
        /// Rules checked by LoginAsync: Email and Password must both be non-empty, so an empty
        /// field stops the attempt before any network call.
        /// </summary>
        internal class LoginPageModelValidator : ModelValidator<LoginPageModel>
        {
            public LoginPageModelValidator(IModelValidationNotifier modelValidationNotifier) : base(modelValidationNotifier)
            {
                RuleFor((obj) => obj.Email).NotEmpty();
                RuleFor((obj) => obj.Password).NotEmpty();
            }
        }

        protected override async Task<bool> OnReloadDataAsync(CancellationToken cancellationToken)
        {
            // Email is replaced from settings on every reload, discarding whatever the user had
            // typed.
            Email = _userAppSettings.LastSuccessfulUserName;
            if (!string.IsNullOrEmpty(Email) && _userAppSettings.StaySignedIn)
            {
                Password = await _userAppSettings.GetStoredLoginPassword();
                if (!string.IsNullOrEmpty(Password))
                {
                    // Auto sign-in runs through the command, the same path as a manual login, so
                    // validation and alerts behave the same way.
                    LoginCommand.Execute(null);
                }
            }
            return await base.OnReloadDataAsync(cancellationToken);
        }

        public RelayCommand LoginCommand => new RelayCommand((param) => LoginAsync());

        public async Task LoginAsync()
        {
            // Invalid input returns silently here; the validator also publishes its result through
            // the validation notifier.
            var modelValidationResult = _modelValidator.Validate(this);
            if (!modelValidationResult.IsValid)
                return;

            FailedLogin = false;

            try
            {
                using (_userDialogs.Loading("Authenticating..."))
                {
                    // make the login request
                    var loginRequest = new AuthTokenRequestModel
                    {
                        ScmsApplicationId = _appSettings.ScmsApplicationId,
                        Username = Email,
                        Password = Password
                    };
                    // A null model or a null Token is treated as rejected credentials rather than
                    // as an error.
                    var authTokenModel = await _userClient.AuthenticateAsync(loginRequest);

                    // evaluate the result
                    if (authTokenModel == null || authTokenModel.Token == null)
                    {
                        // login is NOT valid; notify
                        FailedLogin = true;
                    }
                    else
                    {
                        // login is valid; assign it, store it, move on
                        try
                        {
                            // Saving the credentials is best effort: failures are logged and
                            // swallowed, so a successful login still moves on to the main page.
                            _userAppSettings.LastSuccessfulUserName = Email;
                            await _userAppSettings.StoreLoginPasswordAsync(Password);
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Error trying to store the last used username and password; error was suppressed from user");
                        }

                        _authTokenProvider.AssignAuthToken(authTokenModel);
                        _navigator.SetRootPage<MainPageModel>();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the request, the token assignment or the navigation lands
                // here. FailedLogin stays false in that case, so the user sees only this alert and
                // not the invalid-login one as well.
                _logger.LogError(e, "Error in login");
                await _userDialogs.AlertAsync("Login experienced an unexpected error.");
            }

            // Checked outside the using block so the invalid-login alert appears after the loading
            // dialog is dismissed.
            if (FailedLogin)
            {
                await _userDialogs.AlertAsync("Login attempt invalid");
            }
        }

        public RelayCommand ForgotPasswordCommand => new RelayCommand((param) => ForgotPasswordAsync());

        /// <summary>
        /// Opens the platform email composer with a fixed subject and support recipient. Devices
        /// without email support get a specific alert, and any other error gets a generic one.
        /// </summary>
        public async Task ForgotPasswordAsync()
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = "Forgot SolbeLio App Password",
                    To = new List<string>
                    {
                        "support@synerex-help.example"
                    }
                };

                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException e)
            {
                _logger.LogInfo("Email not supported on this device");
                await _userDialogs.AlertAsync("Email not supported on this device");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error opening email in forgotpassword");
                await _userDialogs.AlertAsync("Email experienced an unexpected error.");
            }
        }
    }
}
