/*
 * Hands an IKeyboardKeyPressedListener to a routed effect through the attached property Listener.
 * Setting that property removes any existing instance of the effect from the element and, when the
 * listener is not null, adds a new effect holding that listener. No OnAttached override exists
 * here, so the effect is not limited to any particular element type.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class KeyboardKeyPressedListenerEffect : RoutingEffect
    {
        public static readonly BindableProperty ListenerProperty =
            BindableProperty.CreateAttached("Listener", typeof(IKeyboardKeyPressedListener), typeof(KeyboardKeyPressedListenerEffect), null,
                propertyChanged: OnPropertyChanged);

        public KeyboardKeyPressedListenerEffect()
            : base("TalreRen.Toolkit.XF.Effects.KeyboardKeyPressedListenerEffect") {}

        /// <summary>
        /// Set only by the change callback; the attached property is the value callers are expected
        /// to change.
        /// </summary>
        public IKeyboardKeyPressedListener KeyboardKeyPressedListener { get; set; }

        public static IKeyboardKeyPressedListener GetListener(BindableObject element)
        {
            return element.GetValue(ListenerProperty) as IKeyboardKeyPressedListener;
        }

        public static void SetListener(BindableObject element, IKeyboardKeyPressedListener value)
        {
            element.SetValue(ListenerProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            // The old effect, and the listener it held, is removed before anything else, so
            // setting null detaches the listener.
            var effect = visualElement.Effects.FirstOrDefault(e => e is KeyboardKeyPressedListenerEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var listener = GetListener(bindable);
            if (listener == null)
            {
                return;
            }
            
            // Only the new listener is stored; the previous one stays with the removed effect
            // instance.
            var tapEffect = new KeyboardKeyPressedListenerEffect {KeyboardKeyPressedListener = listener};
            visualElement.Effects.Add(tapEffect);
        }
    }
}
