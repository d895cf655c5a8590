/*
 * Attaches a suffix text, its color and a click command to an InputView by way of a routed effect.
 * All three attached properties share one change callback. It drops any suffix effect already on
 * the element and, when the suffix text is not empty, adds a new effect holding the current text,
 * color and command. The effect instance is a snapshot: later changes reach it only because each
 * change rebuilds it. OnAttached limits the effect to InputView elements.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class InputViewTextSuffixEffect : RoutingEffect
    {
        /// <summary>
        /// The default is the empty string, which the change callback treats as meaning no suffix
        /// at all.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached(nameof(Text), typeof(string), typeof(InputViewTextSuffixEffect), string.Empty,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Color.Default is handed to the effect as is whenever no color has been set.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached(nameof(TextColor), typeof(Color), typeof(InputViewTextSuffixEffect), Color.Default,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Optional; a null command still produces an effect as long as there is suffix text.
        /// </summary>
        public static readonly BindableProperty OnSuffixClickedCommandProperty =
            BindableProperty.CreateAttached(nameof(OnSuffixClickedCommand), typeof(ICommand), typeof(InputViewTextSuffixEffect), null,
                propertyChanged: OnPropertyChanged);

        public InputViewTextSuffixEffect()
            : base("TalreRen.Toolkit.XF.Effects.InputViewTextSuffixEffect") {}

        protected override void OnAttached()
        {
            base.OnAttached();

            if (Element == null)
                return;

            if (!(Element is InputView))
            {
                throw new Exception($"{GetType().Name} applies only to InputView");
            }
        }

        /// <summary>
        /// The three instance properties are copied from the attached values when the effect is
        /// built; assigning them later leaves the element's attached properties unchanged.
        /// </summary>
        public string Text { get; set; }

        public Color TextColor { get; set; }

        public ICommand OnSuffixClickedCommand { get; set; }

        public static string GetText(BindableObject element)
        {
            return (string)element.GetValue(TextProperty);
        }

        public static void SetText(BindableObject element, string value)
        {
            element.SetValue(TextProperty, value);
        }

        public static Color GetTextColor(BindableObject element)
        {
            return (Color)element.GetValue(TextColorProperty);
        }

        public static void SetTextColor(BindableObject element, Color value)
        {
            element.SetValue(TextColorProperty, value);
        }

        public static ICommand GetOnSuffixClickedCommand(BindableObject element)
        {
            return element.GetValue(OnSuffixClickedCommandProperty) as ICommand;
        }

        public static void SetOnSuffixClickedCommand(BindableObject element, ICommand value)
        {
            element.SetValue(OnSuffixClickedCommandProperty, value);
        }

        /// <summary>
        /// The order in which properties are set does not matter: setting the command before the
        /// text returns early here, and the later text change reads the command back through its
        /// getter.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            // Removing any earlier instance keeps at most one suffix effect on the element,
            // including when the new text is empty.
            var effect = visualElement.Effects.FirstOrDefault(e => e is InputViewTextSuffixEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var text = GetText(bindable);
            // Null and empty text both leave the element with no suffix effect, even when a color
            // or command has been set.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var hintEffect = new InputViewTextSuffixEffect
            {
                Text = text,
                TextColor = GetTextColor(bindable),
                OnSuffixClickedCommand = GetOnSuffixClickedCommand(bindable),
            };
            visualElement.Effects.Add(hintEffect);
        }
    }
}
