/*
 * Reports a property as valid when the whole result is valid, or when no error names that property
 * (compared case-insensitively).
 */
using System.Linq;
using FluentValidation.Results;

namespace RenneDex
{
    public static class Extensions
    {
        public static bool IsValid(this ValidationResult result, string propertyName)
        {
            return result.IsValid ? true : !result.Errors.Any(x => string.Equals(x.PropertyName, propertyName, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
