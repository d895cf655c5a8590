using System;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// AccessoryView is the content property, so the view can be declared as the effect's child in
    /// XAML.
    /// </summary>
    [ContentProperty(nameof(AccessoryView))]
    public class InputViewKeyboardAccessoryViewEffect : RoutingEffect
    {
        public InputViewKeyboardAccessoryViewEffect() : base("TalreRen.Toolkit.XF.Effects.InputViewKeyboardAccessoryViewEffect")
        {
        }

        public View AccessoryView { get; set; }

        object copiedBindingContext;

        protected override void OnAttached()
        {
            base.OnAttached();
            if (Element is null)
            {
            }
            else if (!(Element is InputView))
            {
                throw new Exception($"{GetType().Name} applies only to InputView");
            }

            // Precondition: Element is InputView

            InputView inputView = (InputView) Element;
            // Re-syncs whenever the input's context changes, as well as once now for the current
            // context.
            inputView.BindingContextChanged += OnBindingContextChanged;
            UpdateBindingContext();
        }

        protected override void OnDetached()
        {
            base.OnDetached();

            // Precondition: Element is InputView

            InputView inputView = (InputView) Element;
            // Unsubscribes so the detached effect no longer reacts to the input view.
            inputView.BindingContextChanged -= OnBindingContextChanged;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            UpdateBindingContext();
        }

        void UpdateBindingContext()
        {
            // An accessory view that already has its own binding context is left alone. Only an
            // unset or previously copied context follows the input view's context.
            if (AccessoryView is null || (AccessoryView.BindingContext is object && !ReferenceEquals(AccessoryView.BindingContext, copiedBindingContext)))
            {
                return;
            }

            // Precondition: Element is InputView

            InputView inputView = (InputView)Element;

            copiedBindingContext = inputView.BindingContext;
            AccessoryView.BindingContext = copiedBindingContext;
        }

    }

}
