/*
 * Copies Xamarin.Forms bindings and evaluates them once. Evaluate attaches the binding to a
 * throwaway bindable object that has no binding context and reads the resolved value back, so the
 * result depends on what the binding can resolve from its own Source.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class BindingExtensions
    {
        public static Binding Clone(this Binding binding)
        {
            if (binding == null)
                return null;

            // Only the properties listed here are carried to the new binding; the source binding
            // is left untouched.
            return new Binding
            {
                Converter = binding.Converter,
                ConverterParameter = binding.ConverterParameter,
                FallbackValue = binding.FallbackValue,
                Mode = binding.Mode,
                Path = binding.Path,
                Source = binding.Source,
                StringFormat = binding.StringFormat,
                TargetNullValue = binding.TargetNullValue
            };
        }

        public static object Evaluate(this Binding binding)
        {
            var boundObject = new DummyBO();
            boundObject.SetBinding(DummyBO.ValueProperty, binding);
            return boundObject.Value;
        }

        private class DummyBO : BindableObject
        {
            /// <summary>
            /// One-way with a null default, so Value reads null until the binding resolves
            /// something.
            /// </summary>
            public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(DummyBO), null, BindingMode.OneWay, null, null, null, null, null);

            public object Value
            {
                get => GetValue(ValueProperty);
                set => SetValue(ValueProperty, value);
            }
        }
    }
}
