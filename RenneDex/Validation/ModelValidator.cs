/*
 * Base for the app's FluentValidation validators whose Validate also broadcasts each result, with
 * the validated instance, through the shared notifier before returning it unchanged. Subclasses
 * declare their rules in their constructors.
 */
using FluentValidation;
using FluentValidation.Results;
using RenneDex.Validation.Abstractions;

namespace RenneDex.Validation
{
    public class ModelValidator<T> : AbstractValidator<T>, IModelValidator<T>
    {
        private readonly IModelValidationNotifier _modelValidationNotifier;

        public ModelValidator(IModelValidationNotifier modelValidationNotifier)
        {
            _modelValidationNotifier = modelValidationNotifier;
        }

        public override ValidationResult Validate(ValidationContext<T> context)
        {
            var result = base.Validate(context);

            _modelValidationNotifier.Notify(this, new ValidationResultEventArgs(context.InstanceToValidate, result));

            return result;
        }
    }
}
