/*
 * Raises Triggered when the bindable Condition property changes to true, so it can act as the
 * trigger of an action behavior.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using System.Reactive.Linq;


namespace TalreRen.Toolkit.XF.Behaviors
{
    public class BindingBehaviorTrigger : BindableObject, IBehaviorTrigger
    {
        public event EventHandler Triggered;
        

        public static readonly BindableProperty ConditionProperty =
            BindableProperty.Create(nameof(Condition), typeof(bool), typeof(BindingBehaviorTrigger));

        public bool Condition
        {
            get { return (bool)GetValue(ConditionProperty); }
            set { SetValue(ConditionProperty, value); }
        }
        
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to true fires. Setting true again while already true raises no
            // property change, and a change back to false is silent.
            if (propertyName == ConditionProperty.PropertyName && Condition == true)
            {
                Triggered?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
