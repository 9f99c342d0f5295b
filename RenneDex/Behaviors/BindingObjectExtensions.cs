/*
 * Reads Xamarin.Forms binding details that are held in non-public members, using reflection.
 * GetBinding calls BindableObject's GetContext for a property and reads the Binding field of the
 * returned context; GetBindingExpression reads a Binding's _expression field.
 */
using Xamarin.Forms;
using System.Reflection;

namespace RenneDex.Behaviors
{
    public static class BindingObjectExtensions
    {
        public static Binding GetBinding(this BindableObject self, BindableProperty property)
        {
            // If GetContext is not found or returns null, the null-conditional chain makes
            // GetBinding return null instead of throwing.
            var context = typeof(BindableObject).GetTypeInfo().GetDeclaredMethod("GetContext")?.Invoke(self, new[] { property });
            return context?.GetType().GetTypeInfo().GetDeclaredField("Binding")?.GetValue(context) as Binding;
        }

        public static object GetBindingExpression(this Binding self)
        {
            var expressionField = self?.GetType().GetTypeInfo().GetDeclaredField("_expression");
            // A null binding or a missing field both give null.
            if (expressionField == null)
            {
                return null;
            }

            return expressionField.GetValue(self);
        }
    }
}
