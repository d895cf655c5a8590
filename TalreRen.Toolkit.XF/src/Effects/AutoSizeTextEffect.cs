using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Makes the attached <see cref="Label"/> auto-size its text when it is assigned to a
    /// container that doesn't provide enough vertical or horizontal space. This scaling
    /// will be done to fit the displayed text.
    /// </summary>
    public class AutoSizeTextEffect : RoutingEffect
    {
        /// <summary>
        /// Attached bindable property. A boolean value indicating if the automatic text 
        /// size should apply to the text displayed in the <see cref="Label"/>. By default
        /// this property is set to false.
        /// </summary>
        public static readonly BindableProperty AutoSizeTextProperty =
            BindableProperty.CreateAttached("AutoSizeText", typeof(bool), typeof(AutoSizeTextEffect), false, propertyChanged: OnAutoSizeTextChanged);

        /// <summary>
        /// Initialises a new instance of the <see cref="AutoSizeTextEffect"/> class.
        /// </summary>
        public AutoSizeTextEffect() : base("TalreRen.Toolkit.XF.Effects.AutoSizeTextEffect")
        {
        }

        /// <summary>
        /// Hooks the effect to the given element.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // A null Element is let through; only a non-Label element throws.
            if (Element != null && !(Element is Label))
            {
                throw new Exception($"{GetType().Name} applies only to Label");
            }
        }

        /// <summary>
        /// Static getter for <see cref="AutoSizeTextProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The value indicating if auto-sizing the text should apply.</returns>
        public static bool GetAutoSizeText(BindableObject element)
        {
            return (bool)element.GetValue(AutoSizeTextProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AutoSizeTextProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">Supplied value for <see cref="AutoSizeTextProperty"/>.</param>
        public static void SetAutoSizeText(BindableObject element, bool value)
        {
            element.SetValue(AutoSizeTextProperty, value);
        }

        /// <summary>
        /// Removes any existing effect first so toggling the property never stacks two instances on
        /// one view.
        /// </summary>
        private static void OnAutoSizeTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                var autoSizeTextEffects = view.Effects.FirstOrDefault(e => e is AutoSizeTextEffect);

                if (autoSizeTextEffects != null)
                {
                    view.Effects.Remove(autoSizeTextEffects);
                }

                // A true value adds a new effect; false or a non-bool value leaves the view
                // without one.
                if (newValue as bool? == true)
                {
                    view.Effects.Add(new AutoSizeTextEffect());
                }
            }
        }
    }
}
