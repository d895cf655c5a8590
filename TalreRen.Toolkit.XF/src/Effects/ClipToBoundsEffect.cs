/*
 * Applies a platform clip-to-bounds effect driven by the nullable IsClippedToBounds attached
 * property. Any change replaces the view's existing effect of this type. A true or false value
 * creates a new effect that carries that value, while null leaves the view with no effect of this
 * type.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class ClipToBoundsEffect : RoutingEffect
    {
        public static readonly BindableProperty IsClippedToBoundsProperty =
            BindableProperty.CreateAttached(
                "IsClippedToBounds",
                typeof(bool?),
                typeof(InputViewAutocompleteEffect),
                default(bool?),
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// This is copied from the attached property when the effect is created, and it is never
        /// null in that path because OnPropertyChanged builds an effect only for a non-null value.
        /// </summary>
        public bool? IsClippedToBounds { get; set; }

        public ClipToBoundsEffect() : base("TalreRen.Toolkit.XF.Effects.ClipToBoundsEffect")
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        protected override void OnDetached()
        {
            base.OnDetached();
        }

        public static bool? GetIsClippedToBounds(BindableObject element)
        {
            return (bool?) element.GetValue(IsClippedToBoundsProperty);
        }

        public static void SetIsClippedToBounds(BindableObject element, bool? value)
        {
            element.SetValue(IsClippedToBoundsProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is ClipToBoundsEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                // The type pattern fails for null, so clearing the attached property only removes
                // the effect. False still adds an effect, unlike the boolean toggles where false
                // means no effect.
                if (GetIsClippedToBounds(bindable) is bool newClippedToBoundsValue)
                {
                    var newEffect = new ClipToBoundsEffect
                    {
                        IsClippedToBounds = newClippedToBoundsValue
                    };
                    view.Effects.Add(newEffect);
                }
            }
        }
    }
}
