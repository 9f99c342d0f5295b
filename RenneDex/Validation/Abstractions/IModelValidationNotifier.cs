/*
 * Channel for validation results: listeners such as EntryValidatorBehavior subscribe to
 * ModelValidated, and results are handed in through Notify.
 */
using System;

namespace RenneDex.Validation.Abstractions
{
    public interface IModelValidationNotifier
    {
        event EventHandler<ValidationResultEventArgs> ModelValidated;

        void Notify(object sender, ValidationResultEventArgs args);
    }
}
