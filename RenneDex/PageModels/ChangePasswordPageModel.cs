/*
 * Page model that collects the current password, the new password and its confirmation, and sends
 * a change request for the signed-in user. A validator in the same file requires all three fields
 * and checks that the confirmation matches the new password. PerformPasswordUpdateAsync returns
 * the client's boolean result.
 */
using System.Threading.Tasks;
using NinjaMvvm;
using SCMS.Api.Client.Abstractions;
using SCMS.Api.Models.Update;
using RenneDex.Validation;
using RenneDex.Validation.Abstractions;
using FluentValidation;

namespace RenneDex.PageModels
{
    public class ChangePasswordPageModel : SolbeLioBasePageModel
    {
        private readonly IUserClient _userClient;
        private readonly IAuthTokenProvider _authTokenProvider;

        public ChangePasswordPageModel(IUserClient userClient, IAuthTokenProvider authTokenProvider)
        {
            _userClient = userClient;
            _authTokenProvider = authTokenProvider;
        }

        // returns true if successful
        public Task<bool> PerformPasswordUpdateAsync()
        {
            // The user id is read from the auth token at call time, not when the model is
            // constructed.
            var userId = _authTokenProvider.GetAuthToken().UserId;
            // NewPasswordConfirmed is not sent in the request. Its match with NewPassword is
            // checked only by the validator below.
            return _userClient.ChangePasswordAsync(userId,
                new UpdateUserPassword
                {
                    NewPassword = NewPassword,
                    OldPassword = CurrentPassword
                });
        }

        public string CurrentPassword
        {
            get => GetField<string>();
            set => SetField(value);
        }

        public string NewPassword
        {
            get => GetField<string>();
            set => SetField(value);
        }

        public string NewPasswordConfirmed
        {
            get => GetField<string>();
            set => SetField(value);
        }
    }

    internal class ChangePasswordPageModelValidator : ModelValidator<ChangePasswordPageModel>
    {
        public ChangePasswordPageModelValidator(IModelValidationNotifier modelValidationNotifier) : base(modelValidationNotifier)
        {
            RuleFor(obj => obj.CurrentPassword).NotEmpty();
            RuleFor(obj => obj.NewPassword).NotEmpty();
            // Equal compares against the model's NewPassword at validation time. WithMessage
            // replaces the default text only for the Equal rule, not for NotEmpty.
            RuleFor(obj => obj.NewPasswordConfirmed).NotEmpty().Equal(x => x.NewPassword).WithMessage("Passwords differ");
        }
    }
}
