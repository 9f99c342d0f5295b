/*
 * Central relay for validation results: Notify raises ModelValidated for any subscribers and does
 * nothing when none are attached.
 */
using System;
using RenneDex.Validation.Abstractions;

namespace RenneDex.Validation
{
    public class ModelValidationNotifier : IModelValidationNotifier
    {
        public event EventHandler<ValidationResultEventArgs> ModelValidated;

        public void Notify(object sender, ValidationResultEventArgs args)
        {
            ModelValidated?.Invoke(sender, args);
        }
    }
}
