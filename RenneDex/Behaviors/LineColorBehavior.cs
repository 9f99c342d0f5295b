/*
 * Toggles an underline effect on a view through two attached properties. A change to
 * ApplyLineColor runs a callback that adds or removes an EntryLineColorEffect in the view's
 * Effects. LineColor is only stored and read back through GetLineColor, apart from that callback,
 * so the two may be set in either order.
 */
using System.Linq;
using RenneDex.Effects;
using Xamarin.Forms;

namespace RenneDex.Behaviors
{
    /// <summary>
    /// Attached properties for an entry's underline: applying adds an EntryLineColorEffect, which
    /// the platform draws in LineColor; not applying removes it.
    /// </summary>
    public static class LineColorBehavior
    {
        /// <summary>
        /// Defaults to false, and Xamarin.Forms runs the callback only when the value actually
        /// changes, so setting true twice adds one effect.
        /// </summary>
        public static readonly BindableProperty ApplyLineColorProperty = BindableProperty.CreateAttached(
            "ApplyLineColor", typeof(bool), typeof(LineColorBehavior), false,
            propertyChanged: OnApplyLineColorChanged);

        public static readonly BindableProperty LineColorProperty = BindableProperty.CreateAttached(
            "LineColor", typeof(Color), typeof(LineColorBehavior), Color.Default);

        public static void SetApplyLineColor(BindableObject view, bool value)
        {
            view.SetValue(ApplyLineColorProperty, value);
        }

        public static Color GetLineColor(BindableObject view)
        {
            return (Color)view.GetValue(LineColorProperty);
        }

        public static void SetLineColor(BindableObject view, Color value)
        {
            view.SetValue(LineColorProperty, value);
        }

        private static void OnApplyLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A bindable that is not a View has no Effects, so the value is stored but changes
            // nothing.
            if (!(bindable is View view))
            {
                return;
            }

            if ((bool)newValue)
            {
                view.Effects.Add(new EntryLineColorEffect());
            }
            else
            {
                var effect = view.Effects.FirstOrDefault(x => x is EntryLineColorEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }
            }
        }
    }
}
