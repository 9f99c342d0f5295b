/*
 * Colours an Entry's line from validation results delivered through IModelValidationNotifier. When
 * attached, it resolves the notifier from IoCContainer and subscribes to ModelValidated and to the
 * Entry's BindingContextChanged. Every rewiring removes handlers before adding them, so repeated
 * context changes do not stack subscriptions. On each validation event it checks that the event's
 * model is the Entry's binding context and takes the path of the Text binding as the property
 * name. It then drives LineColorBehavior: the error colour when that property is invalid, the
 * valid colour only when EnableValidLineColor is set, and otherwise no line colour.
 */
using System;
using FluentValidation.Results;
using RenneDex.Validation;
using RenneDex.Validation.Abstractions;
using Xamarin.Forms;

namespace RenneDex.Behaviors
{
    public class EntryValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Bindable so the colour can be set or bound like any other property; invalid fields
        /// default to red.
        /// </summary>
        public static readonly BindableProperty ErrorLineColorProperty = BindableProperty.Create(
            propertyName: "ErrorLineColor",
            returnType: typeof(Color),
            declaringType: typeof(EntryValidatorBehavior),
            defaultValue: Color.Red);

        public static readonly BindableProperty ValidLineColorProperty = BindableProperty.Create(
        propertyName: "ValidLineColor",
        returnType: typeof(Color),
        declaringType: typeof(EntryValidatorBehavior),
        defaultValue: Color.LimeGreen);

        /// <summary>
        /// Off by default, so a valid field shows no coloured line unless this is turned on.
        /// </summary>
        public static readonly BindableProperty EnableValidLineColorProperty = BindableProperty.Create(
            propertyName: "EnableValidLineColor",
            returnType: typeof(bool),
            declaringType: typeof(EntryValidatorBehavior),
            defaultValue: false);

        public Color ErrorLineColor
        {
            get { return (Color)GetValue(ErrorLineColorProperty); }
            set { SetValue(ErrorLineColorProperty, value); }
        }

        public Color ValidLineColor
        {
            get { return (Color)GetValue(ValidLineColorProperty); }
            set { SetValue(ValidLineColorProperty, value); }
        }

        public bool EnableValidLineColor
        {
            get { return (bool)GetValue(EnableValidLineColorProperty); }
            set { SetValue(EnableValidLineColorProperty, value); }
        }

        /// <summary>
        /// Set in OnAttachedTo and cleared in OnDetachingFrom; while either is null, the add and
        /// remove helpers skip it.
        /// </summary>
        private IModelValidationNotifier _modelValidationNotifier;
        private Entry _entryControl;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            SetupForContext();
        }

        private void SetupForContext()
        {
            // Removing first keeps exactly one subscription per event, however often this runs.
            RemoveEventHandlers();
            AttachEventHandlers();
        }

        private void RemoveEventHandlers()
        {
            if (_modelValidationNotifier != null)
            {
                _modelValidationNotifier.ModelValidated -=
                    _modelValidationNotifier_ModelValidated;
            }

            if (_entryControl != null)
            {
                _entryControl.BindingContextChanged -=
                    _entryControl_BindingContextChanged;
            }
        }

        private void AttachEventHandlers()
        {
            if (_modelValidationNotifier != null)
            {
                _modelValidationNotifier.ModelValidated +=
                    _modelValidationNotifier_ModelValidated;
            }

            if (_entryControl != null)
            {
                _entryControl.BindingContextChanged +=
                    _entryControl_BindingContextChanged;
            }
        }


        /// <summary>
        /// Runs for each notification from the notifier, so it first filters down to results for
        /// this Entry's own model.
        /// </summary>
        private void _modelValidationNotifier_ModelValidated(
            object sender,
            ValidationResultEventArgs e)
        {
            if (_entryControl?.BindingContext == null)
            {
                return;
            }

            // Results for any other object are ignored, leaving the line as it was.
            if (e.Model != _entryControl.BindingContext)
            {
                return;
            }

            // Found through reflection; if Text is not bound, the line colour is left unchanged.
            var binding = _entryControl.GetBinding(Entry.TextProperty);
            if (binding == null)
            {
                return;
            }

            // The binding path is the property looked up in the result, e.g. a Text binding with
            // path Name checks Name.
            string propertyName = binding.Path;

            // Without a result or a path, any earlier colour is switched off rather than left
            // stale.
            if (e.Result == null
                || string.IsNullOrEmpty(propertyName))
            {
                LineColorBehavior.SetApplyLineColor(
                    _entryControl, false);
                return;
            }

            // A valid property shows the valid colour only when EnableValidLineColor is true,
            // otherwise the colour is turned off.
            if (e.Result.IsValid(propertyName))
            {
                if (EnableValidLineColor)
                {
                    LineColorBehavior.SetLineColor(
                        _entryControl, this.ValidLineColor);

                    LineColorBehavior.SetApplyLineColor(
                        _entryControl, true);
                }
                else
                {
                    LineColorBehavior.SetApplyLineColor(
                        _entryControl, false);
                }
                
            }
            else
            {
                // An invalid property always gets the error colour, whatever EnableValidLineColor
                // is.
                LineColorBehavior.SetLineColor(
                    _entryControl, this.ErrorLineColor);

                LineColorBehavior.SetApplyLineColor(
                    _entryControl, true);
            }
        }


        protected override void OnAttachedTo(Entry bindable)
        {
            // Drops subscriptions from any earlier attachment before pointing at the new Entry.
            RemoveEventHandlers();

            _entryControl = bindable;

            // Keeps a notifier already held; after a detach it is null, so the next attach
            // resolves it again from the container.
            _modelValidationNotifier = _modelValidationNotifier
                ?? IoCContainer.Resolve<IModelValidationNotifier>();

            AttachEventHandlers();
        }

        /// <summary>
        /// A new context on the Entry re-runs the remove-then-add wiring.
        /// </summary>
        private void _entryControl_BindingContextChanged(
            object sender,
            EventArgs e)
        {
            SetupForContext();
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            RemoveEventHandlers();

            // Clearing both references makes the next attach start from scratch.
            _modelValidationNotifier = null;
            _entryControl = null;
        }
    }
}
