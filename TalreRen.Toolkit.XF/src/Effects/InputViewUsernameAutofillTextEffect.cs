/*
 * Adds or removes a parameterless routed effect on an InputView according to a boolean attached
 * property, UsernameAutofill. The change callback always removes the current instance and adds a
 * new one only when the new value is true. Because the effect carries no data, its presence alone
 * is the signal, and OnAttached rejects elements that are not InputViews.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class InputViewUsernameAutofillTextEffect : RoutingEffect
    {
        /// <summary>
        /// The property is registered as "UsernameAutofill" and defaults to false, so no effect
        /// exists until the property is set to true.
        /// </summary>
        public static readonly BindableProperty UsernameAutofillProperty =
            BindableProperty.CreateAttached("UsernameAutofill", typeof(bool), typeof(InputViewUsernameAutofillTextEffect), false,
                propertyChanged: OnUsernameAutofillChanged);
    
        public InputViewUsernameAutofillTextEffect()
            : base("TalreRen.Toolkit.XF.Effects.InputViewUsernameAutofillTextEffect") {}
        
        protected override void OnAttached()
        {
            base.OnAttached();
            
            if (Element == null)
                return;

            if (!(Element is InputView))
            {
                throw new Exception($"{GetType().Name} applies only to InputView");
            }
        }
    
        public static bool GetUsernameAutofill(BindableObject element)
        {
            return (bool)element.GetValue(UsernameAutofillProperty);
        }

        public static void SetUsernameAutofill(BindableObject element, bool value)
        {
            element.SetValue(UsernameAutofillProperty, value);
        }
        
        /// <summary>
        /// Every change rebuilds the effect; setting true twice removes the first instance and adds
        /// a fresh one.
        /// </summary>
        private static void OnUsernameAutofillChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }
        
            var effect = visualElement.Effects.FirstOrDefault(e => e is InputViewUsernameAutofillTextEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            // This reads newValue directly rather than calling the getter; anything other than a
            // boxed true counts as disabled.
            var isEnabled = newValue is bool b && b;
            if (!isEnabled)
            {
                return;
            }

            var usernameAutofillTextEffect = new InputViewUsernameAutofillTextEffect();
            visualElement.Effects.Add(usernameAutofillTextEffect);
        }
    }
}
