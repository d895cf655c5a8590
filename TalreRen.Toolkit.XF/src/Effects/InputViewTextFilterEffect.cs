/*
 * Exposes AllowedChars and ForbiddenChars as attached properties for restricting which characters
 * an InputView accepts, and turns them into a routed effect on the element. Setting either
 * property runs one shared callback. That callback removes any filter effect already on the
 * element and, unless both lists are null, adds a new one that holds the current pair. The effect
 * object only carries the two lists; OnAttached rejects any element that is not an InputView.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class InputViewTextFilterEffect : RoutingEffect
    {
        /// <summary>
        /// Null is the default, meaning no allow list was given; the change callback treats it
        /// differently from an empty array.
        /// </summary>
        public static readonly BindableProperty AllowedCharsProperty =
            BindableProperty.CreateAttached(nameof(AllowedChars), typeof(char[]), typeof(InputViewTextFilterEffect), null,
                propertyChanged: OnPropertyChanged);

        public static readonly BindableProperty ForbiddenCharsProperty =
            BindableProperty.CreateAttached(nameof(ForbiddenChars), typeof(char[]), typeof(InputViewTextFilterEffect), null,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// RoutingEffect resolves the platform effect registered under this exact id, so the string
        /// has to match that registration.
        /// </summary>
        public InputViewTextFilterEffect()
            : base("TalreRen.Toolkit.XF.Effects.InputViewTextFilterEffect") {}

        /// <summary>
        /// Filled in by the change callback and never null there, since a missing list is replaced
        /// with an empty array.
        /// </summary>
        public char[] AllowedChars { get; set; }

        public char[] ForbiddenChars { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (Element == null)
                return;

            // An element that is not an InputView fails fast at attach time instead of leaving the
            // effect silently inert.
            if (!(Element is InputView))
            {
                throw new Exception($"{GetType().Name} applies only to InputView");
            }
        }

        public static char[] GeAllowedChars(BindableObject element)
        {
            return element.GetValue(AllowedCharsProperty) as char[];
        }

        public static void SetAllowedChars(BindableObject element, char[] value)
        {
            element.SetValue(AllowedCharsProperty, value);
        }

        public static char[] GetForbiddenChars(BindableObject element)
        {
            return element.GetValue(ForbiddenCharsProperty) as char[];
        }

        public static void SetForbiddenChars(BindableObject element, char[] value)
        {
            element.SetValue(ForbiddenCharsProperty, value);
        }

        /// <summary>
        /// Both properties share this callback, so changing either one rebuilds the effect using
        /// the current values of both.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            // The old instance is removed first so that the element never carries two filter
            // effects at once.
            var effect = visualElement.Effects.FirstOrDefault(e => e is InputViewTextFilterEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var allowChars = GeAllowedChars(bindable);
            var forbiddenChars = GetForbiddenChars(bindable);

            // With neither list set the effect stays removed, so setting both back to null
            // switches filtering off.
            if (allowChars == null && forbiddenChars == null)
            {
                return;
            }

            // Example: AllowedChars set to the digits and ForbiddenChars left null gives an effect
            // whose ForbiddenChars is an empty array.
            var hintEffect = new InputViewTextFilterEffect
            {
                AllowedChars = allowChars ?? Array.Empty<char>(),
                ForbiddenChars = forbiddenChars ?? Array.Empty<char>()
            };
            visualElement.Effects.Add(hintEffect);
        }
    }
}
