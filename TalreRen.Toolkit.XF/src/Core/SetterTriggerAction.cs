/*
 * A trigger action that sets a bindable property when its trigger fires. It sets either a fixed
 * value, a live binding, or a binding's value evaluated once.
 */
using System;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Core
{
    public class SetterTriggerAction : TriggerAction<VisualElement>
    {
        public object Target { get; set; }
        public object Property { get; set; }
        public object Value { get; set; }
        public object BindingValueToEvaluate { get; set; }

        protected override void Invoke(VisualElement sender)
        {
            // Target defaults to the element the trigger is attached to. A non-null Target that
            // isn't a BindableObject throws.
            BindableObject bindableObject = Target != null ? Target as BindableObject ?? throw new ArgumentNullException(nameof(bindableObject)) : sender;

            if (!(Property is BindableProperty bindableProperty))
                throw new ArgumentNullException(nameof(Property));

            // BindingValueToEvaluate takes priority over Value. A copy of the binding is evaluated
            // and its result stored as a plain value, so later source changes aren't followed.
            if (BindingValueToEvaluate is Binding binding)
            {
                var value = binding.Clone().Evaluate();
                bindableObject.SetValue(bindableProperty, value);
            }
            else if (Value is BindingBase bindingBase)
                bindableObject.SetBinding(bindableProperty, bindingBase);
            else
                bindableObject.SetValue(bindableProperty, Value);
        }
    }
}
