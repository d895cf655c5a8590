/*
 * Drives a BannerContentView from an InformativeMessage. It shows or hides the banner, sets its
 * text, picks colours from the message level through optional converters, and builds one button
 * for each action. The update runs on attach, and again whenever any of the four bindable
 * properties changes while the behavior is attached. Each run rewrites text, colours and buttons
 * from scratch, except when the message is null; in that case only visibility changes.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using Presentation.ViewModel.Common;
using Xamarin.Forms;

namespace TalreRen.Forms.Behaviors
{
    public class InformativeMessageToBannerBehavior : BaseBehavior<BannerContentView>
    {
        #region Bindable Properties

        public static readonly BindableProperty InformativeMessageProperty =
            BindableProperty.Create(nameof(InformativeMessage), typeof(InformativeMessage), typeof(InformativeMessageToBannerBehavior));

        public static readonly BindableProperty LevelToBackgroundColorConverterProperty =
            BindableProperty.Create(nameof(LevelToBackgroundColorConverter), typeof(IValueConverter), typeof(InformativeMessageToBannerBehavior));

        public static readonly BindableProperty LevelToForegroundColorConverterProperty =
            BindableProperty.Create(nameof(LevelToForegroundColorConverter), typeof(IValueConverter), typeof(InformativeMessageToBannerBehavior));

        public static readonly BindableProperty ActionButtonStyleProperty =
            BindableProperty.Create(nameof(ActionButtonStyle), typeof(Style), typeof(InformativeMessageToBannerBehavior));

        #endregion

        public InformativeMessage InformativeMessage
        {
            get => (InformativeMessage)GetValue(InformativeMessageProperty);
            set => SetValue(InformativeMessageProperty, value);
        }

        public IValueConverter LevelToBackgroundColorConverter
        {
            get => (IValueConverter)GetValue(LevelToBackgroundColorConverterProperty);
            set => SetValue(LevelToBackgroundColorConverterProperty, value);
        }

        public IValueConverter LevelToForegroundColorConverter
        {
            get => (IValueConverter)GetValue(LevelToForegroundColorConverterProperty);
            set => SetValue(LevelToForegroundColorConverterProperty, value);
        }

        public Style ActionButtonStyle
        {
            get => (Style)GetValue(ActionButtonStyleProperty);
            set => SetValue(ActionButtonStyleProperty, value);
        }

        protected override void OnAttachedTo(BannerContentView view)
        {
            base.OnAttachedTo(view);

            UpdateBannerContent();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Property values set before attach, such as from XAML, are skipped here because there
            // is no View yet; OnAttachedTo then performs a full update.
            if (!IsAttached)
            {
                return;
            }

            if (propertyName == InformativeMessageProperty.PropertyName ||
                propertyName == LevelToBackgroundColorConverterProperty.PropertyName ||
                propertyName == LevelToForegroundColorConverterProperty.PropertyName ||
                propertyName == ActionButtonStyleProperty.PropertyName)
            {
                UpdateBannerContent();
            }
        }

        private void UpdateBannerContent()
        {
            if (!IsAttached)
            {
                return;
            }

            var isVisible = InformativeMessage != null;

            View.IsVisible = isVisible;
            // Both the banner and its inner Frame are toggled, so they are shown and hidden
            // together.
            View.Frame.IsVisible = isVisible;

            // When the message is null the banner is hidden, but the previous text, colours and
            // buttons stay in place until the next non-null message replaces them.
            if (InformativeMessage is null)
            {
                return;
            }

            View.TextLabel.Text = InformativeMessage?.Message;

            var level = InformativeMessage?.Level;

            var defaultBackgroundColor = Color.Default;
            // The converter gets the level with a target type of Color, and no parameter or
            // culture. If the converter is unset, or returns something that is not a Color such as
            // null or a string, `as Color?` yields null and Color.Default is used.
            var backgroundColor = LevelToBackgroundColorConverter?.Convert(level, typeof(Color), null, null) as Color? ?? defaultBackgroundColor;

            var defaultForegroundColor = Color.Default;
            var foregroundColor = LevelToForegroundColorConverter?.Convert(level, typeof(Color), null, null) as Color? ?? defaultForegroundColor;

            View.Frame.BackgroundColor = backgroundColor;
            View.TextLabel.TextColor = foregroundColor;

            // The old buttons are cleared before new ones are added, so repeated updates do not
            // pile up duplicates; three actions always give exactly three buttons, in order.
            View.Buttons.Clear();
            if (InformativeMessage?.Actions?.Any() == true)
            {
                foreach (var action in InformativeMessage.Actions)
                {
                    // TextColor is set locally, so it takes precedence over any TextColor setter
                    // in ActionButtonStyle; the buttons always match the label's foreground
                    // colour.
                    View.Buttons.Add(new Button
                    {
                        Text = action.Title,
                        Command = new Command(action.Handler),
                        Style = ActionButtonStyle,
                        TextColor = foregroundColor
                    });
                }
            }
        }
    }
}
