/*
 * Sets a custom keyboard on an InputView through the nullable Keyboard attached property.
 * OnPropertyChanged removes the view's current effect of this type. When the property holds a
 * value, it adds a new effect carrying the unwrapped CustomKeyboard. OnAttached then throws if the
 * element is not an InputView.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class InputViewCustomKeyboardEffect : RoutingEffect
    {
        public static readonly BindableProperty KeyboardProperty =
            BindableProperty.CreateAttached(
                "Keyboard",
                typeof(CustomKeyboard?),
                typeof(InputViewCustomKeyboardEffect),
                default(CustomKeyboard?),
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// This is a non-nullable copy of the attached value. An effect is created only for a set
        /// keyboard, so null never needs to be held here.
        /// </summary>
        public CustomKeyboard Keyboard { get; set; }

        public InputViewCustomKeyboardEffect() : base("TalreRen.Toolkit.XF.Effects.InputViewCustomKeyboardEffect")
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (Element is null)
            {
            }
            else if (!(Element is InputView))
            {
                throw new System.Exception($"{GetType().Name} applies only to InputView");
            }
        }

        public static CustomKeyboard? GetKeyboard(BindableObject element)
        {
            return (CustomKeyboard?) element.GetValue(KeyboardProperty);
        }

        public static void SetKeyboard(BindableObject element, CustomKeyboard? value)
        {
            element.SetValue(KeyboardProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is InputViewCustomKeyboardEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                // The var pattern always matches, even for null, so HasValue alone decides whether
                // a new effect is added. Clearing the property only removes the old effect.
                if (GetKeyboard(bindable) is var newKeyboard &&
                    newKeyboard.HasValue)
                {
                    var newEffect = new InputViewCustomKeyboardEffect
                    {
                        Keyboard = newKeyboard.Value
                    };
                    view.Effects.Add(newEffect);
                }
            }
        }
    }
}
