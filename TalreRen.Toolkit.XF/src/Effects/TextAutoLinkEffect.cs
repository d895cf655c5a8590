/*
 * Turns on automatic link detection for a view from four attached properties: which kinds of link
 * to find, who handles clicks, the link colour, and whether links are underlined. A change to any
 * of the four rebuilds the effect. The existing TextAutoLinkEffect is removed and, unless LinkType
 * is None, a new one is added holding a snapshot of all four current values. The instance
 * properties are those copies, so they match the element only as of the last change.
 */
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class TextAutoLinkEffect : RoutingEffect
    {
        /// <summary>
        /// None is both the default and the off switch. While LinkType is None no effect is
        /// attached, whatever the other three properties hold.
        /// </summary>
        public static readonly BindableProperty LinkTypeProperty =
            BindableProperty.CreateAttached(
                nameof(LinkType),
                typeof(LinkType),
                typeof(TextAutoLinkEffect),
                LinkType.None,
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// The listener may be a CommandLinkClickListener. It may also be null, in which case the
        /// rebuilt effect simply carries null.
        /// </summary>
        public static readonly BindableProperty ClickListenerProperty =
            BindableProperty.CreateAttached(
                nameof(ClickListener),
                typeof(ILinkClickListener),
                typeof(TextAutoLinkEffect),
                default(ILinkClickListener),
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Color.Default is the initial value and is copied into the effect unchanged.
        /// </summary>
        public static readonly BindableProperty LinkTextColorProperty =
            BindableProperty.CreateAttached(
                nameof(LinkTextColor),
                typeof(Color),
                typeof(TextAutoLinkEffect),
                Color.Default,
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Underlining starts out enabled.
        /// </summary>
        public static readonly BindableProperty UnderlineLinkProperty =
            BindableProperty.CreateAttached(
                nameof(UnderlineLink),
                typeof(bool),
                typeof(TextAutoLinkEffect),
                true,
                BindingMode.OneWay,
                propertyChanged: OnPropertyChanged);

        public TextAutoLinkEffect() : base("TalreRen.Toolkit.XF.Effects.TextAutoLinkEffect")
        {
        }

        /// <summary>
        /// Filled from the attached properties when OnPropertyChanged builds the effect. A later
        /// property change creates a new instance rather than updating this one.
        /// </summary>
        public LinkType LinkType { get; set; }

        public ILinkClickListener ClickListener { get; set; }

        public Color LinkTextColor { get; set; }

        public bool UnderlineLink { get; set; }

        public static LinkType GetLinkType(BindableObject view)
            => (LinkType)view.GetValue(LinkTypeProperty);

        public static void SetLinkType(BindableObject view, LinkType value)
            => view.SetValue(LinkTypeProperty, value);

        public static ILinkClickListener GetClickListener(BindableObject view)
            => (ILinkClickListener)view.GetValue(ClickListenerProperty);

        public static void SetClickListener(BindableObject view, ILinkClickListener value)
            => view.SetValue(ClickListenerProperty, value);

        public static Color GetLinkTextColor(BindableObject view)
            => (Color)view.GetValue(LinkTextColorProperty);

        public static void SetLinkTextColor(BindableObject view, Color value)
            => view.SetValue(LinkTextColorProperty, value);

        public static bool GetUnderlineLink(BindableObject view)
            => (bool)view.GetValue(UnderlineLinkProperty);

        public static void SetUnderlineLink(BindableObject view, bool value)
            => view.SetValue(UnderlineLinkProperty, value);

        /// <summary>
        /// All four properties share this callback, so they can be set in any order. For example,
        /// setting LinkTextColor first adds nothing because LinkType is still None. Setting
        /// LinkType to a value other than None later copies that colour into the new effect.
        /// </summary>
        static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
            {
                // Removing first ensures the element never holds two of these effects at once.
                var glowEffect = element.Effects.FirstOrDefault(e => e is TextAutoLinkEffect);
                if (glowEffect is object)
                {
                    element.Effects.Remove(glowEffect);
                }

                var linkType = GetLinkType(bindable);
                if (linkType == LinkType.None)
                {
                    return;
                }

                var effect = new TextAutoLinkEffect
                {
                    LinkType = linkType,
                    ClickListener = GetClickListener(element),
                    LinkTextColor = GetLinkTextColor(element),
                    UnderlineLink = GetUnderlineLink(element)
                };

                element.Effects.Add(effect);
            }
        }
    }
}
