/*
 * Adds a wrapped Behavior to the same VisualElement this decorator is attached to, and copies the
 * decorator's BindingContext onto it so its bindings resolve against the host's context. Replacing
 * the Behavior property removes the old behavior from the view while the property is changing and
 * adds the new one once it has changed. The wrapped behavior is only on the view while the
 * decorator is attached.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// A class allowing to decorate a behavior and binding it to another element.
    /// </summary>
    [ContentProperty(nameof(Behavior))]
    public class BehaviorBindingDecorator : BaseBehavior<VisualElement>
    {
        /// <summary>
        /// Defines the <see cref="Behavior"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BehaviorProperty =
            BindableProperty.Create(nameof(Behavior), typeof(Behavior), typeof(BehaviorBindingDecorator));

        /// <summary>
        /// Gets or sets the behavior being decorated and our source.
        /// </summary>
        public Behavior Behavior
        {
            get => (Behavior)GetValue(BehaviorProperty);
            set => SetValue(BehaviorProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);

            // AddBehavior checks IsAttached and uses View, so it follows the base call.
            AddBehavior();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(VisualElement bindable)
        {
            // Removal comes before the base call, while IsAttached and View still point at the
            // host.
            RemoveBehavior();

            base.OnDetachingFrom(bindable);
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (Behavior == null)
            {
                return;
            }

            // Every change to the decorator's context is forwarded, keeping the wrapped behavior
            // in step.
            Behavior.BindingContext = BindingContext;
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == BehaviorProperty.PropertyName)
            {
                if (Behavior != null)
                {
                    // The new behavior gets the current context before it joins the view's
                    // Behaviors.
                    Behavior.BindingContext = BindingContext;
                }

                AddBehavior();
            }
        }

        /// <inheritdoc />
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == BehaviorProperty.PropertyName)
            {
                // This runs before the new value is stored, so Behavior here is still the old one
                // being replaced.
                RemoveBehavior();
            }
        }

        private void AddBehavior()
        {
            // A Behavior set before attach is skipped here and added later by OnAttachedTo.
            if (Behavior == null || !IsAttached)
            {
                return;
            }

            View.Behaviors.Add(Behavior);
        }

        private void RemoveBehavior()
        {
            if (Behavior == null || !IsAttached)
            {
                return;
            }

            View.Behaviors.Remove(Behavior);
        }
    }
}
