/*
 * Event payload pairing a validated model with its FluentValidation result; the parameterless
 * constructor leaves both properties null for callers to fill in.
 */
using System;
using FluentValidation.Results;

namespace RenneDex.Validation
{
    public class ValidationResultEventArgs : EventArgs
    {
        public ValidationResultEventArgs()
        {

        }

        public ValidationResultEventArgs(object model, ValidationResult result)
        {
            Model = model;
            Result = result;
        }

        public object Model { get; set; }
        public ValidationResult Result { get; set; }
    }
}
