/*
 * Carries safe-area inset settings to a routed effect through two attached properties, Insets and
 * DisableBottomInsetWhenKeyboardIsShown. Both properties share one callback. The callback removes
 * any current instance and, unless Insets equals SafeAreaInsets.None, adds a new effect holding
 * both values. The keyboard flag therefore has an effect only when insets are set as well.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class SafeAreaInsetEffect : RoutingEffect
    {
        /// <summary>
        /// SafeAreaInsets.None is the default, and it is the value that stands for having no
        /// effect.
        /// </summary>
        public static readonly BindableProperty InsetsProperty =
            BindableProperty.CreateAttached(nameof(Insets), typeof(SafeAreaInsets), typeof(SafeAreaInsetEffect), SafeAreaInsets.None,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Defaults to false; this value is only read after insets other than None have been
        /// chosen.
        /// </summary>
        public static readonly BindableProperty DisableBottomInsetWhenKeyboardIsShownProperty =
            BindableProperty.CreateAttached(nameof(DisableBottomInsetWhenKeyboardIsShown), typeof(bool), typeof(SafeAreaInsetEffect),
                false,
                propertyChanged: OnPropertyChanged);

        public SafeAreaInsetEffect()
            : base("TalreRen.Toolkit.XF.Effects.SafeAreaInsetEffect") {}

        /// <summary>
        /// Both instance properties are snapshots taken when the effect is built; changing an
        /// attached property replaces the whole effect rather than updating these.
        /// </summary>
        public SafeAreaInsets Insets { get; set; }
        
        public bool DisableBottomInsetWhenKeyboardIsShown { get; set; }

        public static SafeAreaInsets GetInsets(BindableObject view)
        {
            return (SafeAreaInsets)view.GetValue(InsetsProperty);
        }

        public static void SetInsets(BindableObject view, SafeAreaInsets value)
        {
            view.SetValue(InsetsProperty, value);
        }

        public static bool GetDisableBottomInsetWhenKeyboardIsShown(BindableObject view)
        {
            return (bool)view.GetValue(DisableBottomInsetWhenKeyboardIsShownProperty);
        }

        public static void SetDisableBottomInsetWhenKeyboardIsShown(BindableObject view, bool value)
        {
            view.SetValue(DisableBottomInsetWhenKeyboardIsShownProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            var effect = visualElement.Effects.FirstOrDefault(e => e is SafeAreaInsetEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var insets = GetInsets(bindable);
            // Setting only the keyboard flag while Insets stays None adds nothing, and setting
            // Insets back to None removes the effect.
            if (insets == SafeAreaInsets.None)
            {
                return;
            }

            // This flag is read only after the None check, so the ordering of the two setters does
            // not matter.
            var disableBottomInsetWhenKeyboardIsShown = GetDisableBottomInsetWhenKeyboardIsShown(bindable);

            var underlineEffect = new SafeAreaInsetEffect
            {
                Insets = insets, 
                DisableBottomInsetWhenKeyboardIsShown = disableBottomInsetWhenKeyboardIsShown
            };
            visualElement.Effects.Add(underlineEffect);
        }
    }
}
