/*
 * Passes LineBreakMode and MaxLines settings to a Button through a routed effect. Both nullable
 * attached properties share one callback. It removes any existing effect of this type and, when at
 * least one value is set, adds a new effect holding both values. The value that was not set stays
 * null on the effect. OnAttached throws unless the element is a Button.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class LineBreakModeButtonEffect : RoutingEffect
    {
        /// <summary>
        /// Nullable with a null default, so "not set" can be told apart from any real LineBreakMode
        /// value.
        /// </summary>
        public static readonly BindableProperty LineBreakModeProperty =
            BindableProperty.CreateAttached(nameof(LineBreakMode), typeof(LineBreakMode?), typeof(LineBreakModeButtonEffect), null,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Null means no limit was requested; the code does not check the range of any number that
        /// is set.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.CreateAttached(nameof(MaxLines), typeof(int?), typeof(LineBreakModeButtonEffect), null,
                propertyChanged: OnPropertyChanged);

        public LineBreakModeButtonEffect()
            : base("TalreRen.Toolkit.XF.Effects.LineBreakModeButtonEffect") {}

        public LineBreakMode? LineBreakMode { get; set; }
        public int? MaxLines { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            // There is no Element null check here, unlike the InputView effects.
            if (!(Element is Button))
            {
                throw new Exception("This effect can only be attached to a button");
            }
        }

        public static LineBreakMode? GetLineBreakMode(BindableObject element)
        {
            // The as cast returns null for the unset default, and for any value that is not a
            // LineBreakMode.
            return element.GetValue(LineBreakModeProperty) as LineBreakMode?;
        }

        public static void SetLineBreakMode(BindableObject element, LineBreakMode? value)
        {
            element.SetValue(LineBreakModeProperty, value);
        }

        public static int? GetMaxLines(BindableObject element)
        {
            return element.GetValue(MaxLinesProperty) as int?;
        }

        public static void SetMaxLines(BindableObject element, int? value)
        {
            element.SetValue(MaxLinesProperty, value);
        }

        /// <summary>
        /// Either property changing rebuilds the effect using the current values of both.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is VisualElement visualElement))
            {
                return;
            }

            var effect = visualElement.Effects.FirstOrDefault(e => e is LineBreakModeButtonEffect);
            if (effect != null)
            {
                visualElement.Effects.Remove(effect);
            }

            var lineBreakMode = GetLineBreakMode(bindable);
            var maxLines = GetMaxLines(bindable);
            
            // The effect is only dropped when both values are null, so clearing one of them keeps
            // the effect alive with the other.
            if (lineBreakMode == null && maxLines == null)
            {
                return;
            }

            // Example: setting only MaxLines to 2 gives an effect with LineBreakMode null and
            // MaxLines 2.
            var tapEffect = new LineBreakModeButtonEffect
            {
                LineBreakMode = lineBreakMode,
                MaxLines = maxLines
            };
            
            visualElement.Effects.Add(tapEffect);
        }
    }
}
