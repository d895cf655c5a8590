/*
 * Turns a parameterless routed effect on or off through the boolean attached property
 * RemoveUnderline. A change removes any existing instance and adds a new one only when the
 * property now reads true. With no OnAttached override, the effect is not limited by element type
 * in this code.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class RemoveUnderlineEditorEffect : RoutingEffect
    {
        /// <summary>
        /// Registered as "RemoveUnderline" with a default of false, so nothing is added until the
        /// property is explicitly set to true.
        /// </summary>
        public static readonly BindableProperty RemoveUnderlineProperty =
            BindableProperty.CreateAttached("RemoveUnderline", typeof(bool), typeof(RemoveUnderlineEditorEffect), false,
                propertyChanged: OnPropertyChanged);

        public RemoveUnderlineEditorEffect()
            : base("TalreRen.Toolkit.XF.Effects.RemoveUnderlineEditorEffect") {}

        public static bool GetRemoveUnderline(BindableObject element)
        {
            return (bool)element.GetValue(RemoveUnderlineProperty);
        }

        public static void SetRemoveUnderline(BindableObject element, bool value)
        {
            element.SetValue(RemoveUnderlineProperty, value);
        }

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            var effect = visualElement.Effects.FirstOrDefault(e => e is RemoveUnderlineEditorEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            // This uses the getter rather than newValue, so the decision follows the value
            // currently stored on the element.
            if (!GetRemoveUnderline(bindable))
            {
                return;
            }

            // The effect carries no settings; its presence on the element is the whole signal.
            var underlineEffect = new RemoveUnderlineEditorEffect();
            visualElement.Effects.Add(underlineEffect);
        }
    }
}
