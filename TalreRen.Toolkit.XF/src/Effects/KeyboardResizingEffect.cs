/*
 * Switches a routed effect on or off for a Page through a boolean attached property. When the
 * property changes, any existing instance is removed, and a new one is added only if the new value
 * is true. The effect holds no settings, and OnAttached throws for any element other than a Page,
 * although the property itself can be set on any VisualElement.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class KeyboardResizingEffect : RoutingEffect
    {
        /// <summary>
        /// The attached property is registered under the class name itself, so XAML refers to it as
        /// KeyboardResizingEffect.KeyboardResizingEffect.
        /// </summary>
        public static readonly BindableProperty KeyboardResizingEffectProperty =
            BindableProperty.CreateAttached(nameof(KeyboardResizingEffect), typeof(bool), typeof(KeyboardResizingEffect), false,
                propertyChanged: OnKeyboardResizingChanged);
    
        public KeyboardResizingEffect()
            : base("TalreRen.Toolkit.XF.Effects.KeyboardResizingEffect") {}
        
        /// <summary>
        /// A null Element returns early; it is only a non-null element of the wrong type that
        /// throws.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            
            if (Element == null)
                return;

            if (!(Element is Page))
            {
                throw new Exception($"{GetType().Name} applies only to Page");
            }
        }
    
        public static bool GetKeyboardResizingEffect(BindableObject element)
        {
            return (bool)element.GetValue(KeyboardResizingEffectProperty);
        }

        public static void SetKeyboardResizingEffect(BindableObject element, bool value)
        {
            element.SetValue(KeyboardResizingEffectProperty, value);
        }
        
        /// <summary>
        /// Removing before adding means that repeated true values leave exactly one instance, while
        /// false leaves none.
        /// </summary>
        private static void OnKeyboardResizingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }
        
            var effect = visualElement.Effects.FirstOrDefault(e => e is KeyboardResizingEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            // The pattern match treats anything other than a boxed true as false.
            var isEnabled = newValue is bool b && b;
            if (!isEnabled)
            {
                return;
            }

            var keyboardResizingEffect = new KeyboardResizingEffect();
            visualElement.Effects.Add(keyboardResizingEffect);
        }
    }
}
