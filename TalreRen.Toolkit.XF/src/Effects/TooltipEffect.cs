/*
 * Describes a tooltip for a view through seven attached properties: whether it has one, its text,
 * text and background colours, position, an event listener, and whether tapping anywhere dismisses
 * it. Only HasTooltip has a change callback. That callback removes any TooltipEffect on the
 * element and adds a new, empty one when the value is true. The effect instance itself holds no
 * values, so the other six properties live only on the element and are reachable through the
 * static getters. Changing those six does not rebuild the effect.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class TooltipEffect : RoutingEffect
    {
        /// <summary>
        /// Toggling this property is the only thing that attaches or detaches the effect.
        /// </summary>
        public static readonly BindableProperty HasTooltipProperty =
            BindableProperty.CreateAttached(
                "HasTooltip",
                typeof(bool),
                typeof(TooltipEffect),
                false,
                BindingMode.OneWay,
                propertyChanged: OnHasTooltipChanged);

        /// <summary>
        /// White is what GetTextColor returns until the element sets its own value.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.CreateAttached(
                "TextColor",
                typeof(Color),
                typeof(TooltipEffect),
                Color.White,
                BindingMode.OneWay);

        /// <summary>
        /// Black is what GetBackgroundColor returns until the element sets its own value.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.CreateAttached(
                "BackgroundColor",
                typeof(Color),
                typeof(TooltipEffect),
                Color.Black,
                BindingMode.OneWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.CreateAttached(
                "Text",
                typeof(string),
                typeof(TooltipEffect),
                string.Empty,
                BindingMode.OneWay);

        /// <summary>
        /// Auto is the placement GetPosition returns until the element sets one.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.CreateAttached(
                "Position",
                typeof(TooltipPosition),
                typeof(TooltipEffect),
                TooltipPosition.Auto,
                BindingMode.OneWay);

        /// <summary>
        /// Null by default, meaning no tooltip listener is registered.
        /// </summary>
        public static readonly BindableProperty ListenerProperty =
            BindableProperty.CreateAttached(
                "Listener",
                typeof(ITooltipEventListener),
                typeof(TooltipEffect),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Dismissal by tapping anywhere starts out enabled.
        /// </summary>
        public static readonly BindableProperty TapAnywhereToDismissProperty =
            BindableProperty.CreateAttached(
                "TapAnywhereToDismiss",
                typeof(bool),
                typeof(TooltipEffect),
                true,
                BindingMode.OneWay);

        public TooltipEffect() : base("TalreRen.Toolkit.XF.Effects.TooltipEffect")
        {
        }

        public static bool GetHasTooltip(BindableObject view)
            => (bool)view.GetValue(HasTooltipProperty);

        public static void SetHasTooltip(BindableObject view, bool value)
            => view.SetValue(HasTooltipProperty, value);

        public static Color GetTextColor(BindableObject view)
            => (Color)view.GetValue(TextColorProperty);

        public static void SetTextColor(BindableObject view, Color value)
            => view.SetValue(TextColorProperty, value);

        public static Color GetBackgroundColor(BindableObject view)
            => (Color)view.GetValue(BackgroundColorProperty);

        public static void SetBackgroundColor(BindableObject view, Color value)
            => view.SetValue(BackgroundColorProperty, value);

        public static string GetText(BindableObject view)
            => (string)view.GetValue(TextProperty);

        public static void SetText(BindableObject view, string value)
            => view.SetValue(TextProperty, value);

        public static TooltipPosition GetPosition(BindableObject view)
            => (TooltipPosition)view.GetValue(PositionProperty);

        public static void SetPosition(BindableObject view, TooltipPosition value)
            => view.SetValue(PositionProperty, value);

        public static ITooltipEventListener GetListener(BindableObject view)
            => (ITooltipEventListener)view.GetValue(ListenerProperty);

        public static void SetListener(BindableObject view, ITooltipEventListener value)
            => view.SetValue(ListenerProperty, value);

        public static bool GetTapAnywhereToDismiss(BindableObject view)
            => (bool)view.GetValue(TapAnywhereToDismissProperty);

        public static void SetTapAnywhereToDismiss(BindableObject view, bool value)
            => view.SetValue(TapAnywhereToDismissProperty, value);

        /// <summary>
        /// Bindables that are not VisualElements are ignored.
        /// </summary>
        static void OnHasTooltipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
            {
                // Removing before re-adding keeps one effect per element. Setting HasTooltip to
                // true twice in a row still leaves a single TooltipEffect.
                var tooltipEffect = element.Effects.FirstOrDefault(e => e is TooltipEffect);
                if (tooltipEffect != null)
                {
                    element.Effects.Remove(tooltipEffect);
                }

                // Reads the property back from the element. Inside the change callback this is the
                // value just set.
                if (!GetHasTooltip(element))
                {
                    return;
                }

                // A bare instance is enough because the effect carries no per-element data.
                element.Effects.Add(new TooltipEffect());
            }
        }
    }
}
