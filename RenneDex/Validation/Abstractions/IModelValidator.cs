/*
 * Validates an instance of T and returns a FluentValidation ValidationResult.
 */
using FluentValidation.Results;

namespace RenneDex.Validation.Abstractions
{
    public interface IModelValidator<T>
    {
        ValidationResult Validate(T instance);
    }
}
