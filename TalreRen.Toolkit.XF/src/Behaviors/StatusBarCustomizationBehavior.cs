/*
 * Applies a page-specific status bar colour and style, and puts back the ones that were in effect
 * when the behavior was attached. The base behavior calls UpdateStatusBar with a mode. This class
 * only chooses which pair of values to pass on for that mode.
 */
using TalreRen.Toolkit.XF.Helpers;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class StatusBarCustomizationBehavior : BasePageStatusBarCustomizationBehavior<Page>
    {
        public static readonly BindableProperty StatusBarColorProperty =
        BindableProperty.Create(
            "StatusBarColor",
            typeof(Color),
            typeof(StatusBarCustomizationBehavior),
            Color.Default);

        public static readonly BindableProperty StatusBarStyleProperty =
            BindableProperty.Create(
                "StatusBarStyle",
                typeof(StatusBarStyle),
                typeof(StatusBarCustomizationBehavior),
                StatusBarStyle.Default);

        /// <summary>
        /// Snapshot of the status bar state, taken once at attach; it is what every restoring
        /// update puts back.
        /// </summary>
        private Color _originalStatusBarColor;
        private StatusBarStyle _originalStatusBarStyle;

        public Color StatusBarColor
        {
            get => (Color)GetValue(StatusBarColorProperty);
            set => SetValue(StatusBarColorProperty, value);
        }

        public StatusBarStyle StatusBarStyle
        {
            get => (StatusBarStyle)GetValue(StatusBarStyleProperty);
            set => SetValue(StatusBarStyleProperty, value);
        }

        protected override void OnAttachedTo(Page view)
        {
            // Captured before base.OnAttachedTo runs, so the snapshot holds the values from before
            // this behavior could apply its own.
            _originalStatusBarColor = StatusBarHelper.StatusBarColor;
            _originalStatusBarStyle = StatusBarHelper.StatusBarStyle;
            base.OnAttachedTo(view);
        }

        /// <summary>
        /// Every mode other than applying the current customization (on appearing) restores the colour and style captured at attach time.
        /// </summary>
        protected override void UpdateStatusBar(UpdateMode mode)
        {
            if (mode == UpdateMode.ApplyCurrentCustomization)
                UpdateStatusBar(StatusBarColor, StatusBarStyle);
            else
                UpdateStatusBar(_originalStatusBarColor, _originalStatusBarStyle);
        }
    }
}
