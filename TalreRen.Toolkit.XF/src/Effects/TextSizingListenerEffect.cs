/*
 * Attaches an ITextSizingListener to a visual element through the attached Listener property. Each
 * change removes any TextSizingListenerEffect already present. If the new listener is not null, it
 * then adds a fresh effect holding that listener. An element therefore has at most one such
 * effect, and clearing the property detaches it.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class TextSizingListenerEffect : RoutingEffect
    {
        public static readonly BindableProperty ListenerProperty =
            BindableProperty.CreateAttached(
                "Listener",
                typeof(ITextSizingListener),
                typeof(TextSizingListenerEffect),
                null,
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        public TextSizingListenerEffect() : base("TalreRen.Toolkit.XF.Effects.TextSizingListenerEffect")
        {
        }

        /// <summary>
        /// Copied from the attached property when the effect is built. Later changes to the
        /// property produce a new effect instead of updating this one.
        /// </summary>
        public ITextSizingListener TextSizingListener { get; set; }

        public static ITextSizingListener GetListener(BindableObject element)
            => (ITextSizingListener)element.GetValue(ListenerProperty);

        public static void SetListener(BindableObject element, ITextSizingListener value)
            => element.SetValue(ListenerProperty, value);

        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
            {
                // Removal runs whether or not a new listener follows, so replacing one listener
                // with another swaps the whole effect.
                var listenerEffect = element.Effects.FirstOrDefault(e => e is TextSizingListenerEffect);
                if (listenerEffect is object)
                {
                    element.Effects.Remove(listenerEffect);
                }

                var textSizingListener = GetListener(bindable);
                // A null listener means detach. The old effect is already gone, so nothing is
                // re-added.
                if (textSizingListener is null)
                {
                    return;
                }

                var effect = new TextSizingListenerEffect
                {
                    TextSizingListener = textSizingListener,
                };

                element.Effects.Add(effect);
            }
        }
    }
}
