/*
 * Attaches a platform Done-button keyboard accessory effect to a view and hands it the listener
 * set through the Listener attached property. Each change removes the view's existing effect of
 * this type. When the new value is a non-null IDoneButtonListener, it adds a fresh effect holding
 * that listener, so setting null just detaches the effect.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class DoneButtonKeyboardInputAccessoryViewEffect : RoutingEffect
    {
        public static readonly BindableProperty ListenerProperty =
            BindableProperty.CreateAttached(
                "Listener",
                typeof(IDoneButtonListener),
                typeof(DoneButtonKeyboardInputAccessoryViewEffect),
                default(IDoneButtonListener),
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        public DoneButtonKeyboardInputAccessoryViewEffect() : base("TalreRen.Toolkit.XF.Effects.DoneButtonKeyboardInputAccessoryViewEffect")
        {
        }

        /// <summary>
        /// This is assigned when OnPropertyChanged creates the effect. A different listener
        /// produces a new effect rather than updating this property on the existing one.
        /// </summary>
        public IDoneButtonListener Listener { get; set; }

        public static IDoneButtonListener GetListener(BindableObject element)
        {
            return (IDoneButtonListener)element.GetValue(ListenerProperty);
        }

        public static void SetListener(BindableObject element, IDoneButtonListener value)
        {
            element.SetValue(ListenerProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var effect = view.Effects.FirstOrDefault(e => e is DoneButtonKeyboardInputAccessoryViewEffect);
                if (effect != null)
                {
                    view.Effects.Remove(effect);
                }

                // This uses newValue directly, and the type pattern fails for null, which is why
                // clearing the listener leaves no effect.
                if (newValue is IDoneButtonListener newListener)
                {
                    view.Effects.Add(new DoneButtonKeyboardInputAccessoryViewEffect()
                    {
                        Listener = newListener
                    });
                }
            }
        }
    }
}
