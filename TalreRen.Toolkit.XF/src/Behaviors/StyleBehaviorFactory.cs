/*
 * When attached to a View, builds a new instance of BehaviorToClone's runtime type and adds it to
 * that view's Behaviors, so each view gets its own instance.
 */
using System;
using System.Reactive.Disposables;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class StyleBehaviorFactory : Behavior
    {
        public static readonly BindableProperty BehaviorToCloneProperty =
            BindableProperty.Create(
                nameof(BehaviorToClone),
                typeof(Behavior),
                typeof(StyleBehaviorFactory),
                default(Behavior),
                BindingMode.OneWay,
                null,
                null);

        public Behavior BehaviorToClone
        {
            get { return (Behavior)GetValue(BehaviorToCloneProperty); }
            set { SetValue(BehaviorToCloneProperty, value); }
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            if (bindable is View view)
            {
                // Only the type carries over: the new instance comes from the public parameterless
                // constructor, so values set on BehaviorToClone are not copied.
                var behaviorClone = (Behavior)Activator.CreateInstance(BehaviorToClone.GetType());
                view.Behaviors.Add(behaviorClone);
            }
        }
    }
}
