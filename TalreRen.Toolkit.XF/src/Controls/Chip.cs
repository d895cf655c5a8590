/*
 * A Label subclass that carries chip styling and behavior as bindable properties: a border, a
 * thumbnail, remove-button settings, a disabled flag, and click and remove commands with their
 * parameters. The properties in this class only store values. SendClikedEvent and SendRemoveEvent
 * are the two entry points that turn a click or a removal into notifications, and each raises its
 * event before running the matching command.
 */
using TalreRen.Toolkit.XF.Controls;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace TalreRen.Toolkit.XF.Controls
{
    public class Chip : Label
    {
        /// <summary>
        /// BorderWidth starts at 0, ShowRemoveButton at true and IsDisabled at false. The other
        /// properties take their type's default, which is null for the images, commands and
        /// parameters.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(Chip), 0d);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Chip));
        public static readonly BindableProperty ThumbnailProperty = BindableProperty.Create(nameof(Thumbnail), typeof(ImageSource), typeof(Chip));
        public static readonly BindableProperty ShowRemoveButtonProperty = BindableProperty.Create(nameof(ShowRemoveButton), typeof(bool), typeof(Chip), true);
        public static readonly BindableProperty RemoveButtonImageProperty = BindableProperty.Create(nameof(RemoveButtonImage), typeof(ImageSource), typeof(Chip));
        public static readonly BindableProperty ClickedCommandProperty = BindableProperty.Create(nameof(ClickedCommand), typeof(ICommand), typeof(Chip));
        public static readonly BindableProperty ClickedCommandParameterProperty = BindableProperty.Create(nameof(ClickedCommandParameter), typeof(object), typeof(Chip));
        public static readonly BindableProperty RemoveCommandProperty = BindableProperty.Create(nameof(RemoveCommand), typeof(ICommand), typeof(Chip));
        public static readonly BindableProperty RemoveCommandParameterProperty = BindableProperty.Create(nameof(RemoveCommandParameter), typeof(object), typeof(Chip));
        public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(Chip), false);

        #region Properties
        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public ImageSource Thumbnail
        {
            get { return (ImageSource)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        public bool ShowRemoveButton
        {
            get { return (bool)GetValue(ShowRemoveButtonProperty); }
            set { SetValue(ShowRemoveButtonProperty, value); }
        }

        public ImageSource RemoveButtonImage
        {
            get { return (ImageSource)GetValue(RemoveButtonImageProperty); }
            set { SetValue(RemoveButtonImageProperty, value); }
        }

        public ICommand ClickedCommand
        {
            get { return (ICommand)GetValue(ClickedCommandProperty); }
            set { SetValue(ClickedCommandProperty, value); }
        }

        public object ClickedCommandParameter
        {
            get { return GetValue(ClickedCommandParameterProperty); }
            set { SetValue(ClickedCommandParameterProperty, value); }
        }

        public ICommand RemoveCommand
        {
            get { return (ICommand)GetValue(RemoveCommandProperty); }
            set { SetValue(RemoveCommandProperty, value); }
        }

        public object RemoveCommandParameter
        {
            get { return GetValue(RemoveCommandParameterProperty); }
            set { SetValue(RemoveCommandParameterProperty, value); }
        }

        public bool IsDisabled
        {
            get { return (bool)GetValue(IsDisabledProperty); }
            set { SetValue(IsDisabledProperty, value); }
        }
        #endregion

        /// <summary>
        /// Both events are raised with the chip as sender and EventArgs.Empty, before the matching
        /// command runs.
        /// </summary>
        public event EventHandler OnClicked;
        public event EventHandler OnRemove;

        /// <summary>
        /// Called from outside the class to signal a click. Neither this method nor SendRemoveEvent
        /// reads IsDisabled, so any gating on the disabled state has to happen before the call.
        /// </summary>
        public void SendClikedEvent()
        {
            // The event always fires first. The command runs afterwards only when CanExecute
            // approves, so a subscriber sees the click even when the command refuses it.
            OnClicked?.Invoke(this, EventArgs.Empty);
            // With no ClickedCommand bound, the null-conditional yields null and ?? false skips
            // execution instead of throwing. CanExecute and Execute receive the same
            // ClickedCommandParameter.
            if (ClickedCommand?.CanExecute(ClickedCommandParameter) ?? false)
            {
                ClickedCommand.Execute(ClickedCommandParameter);
            }
        }

        /// <summary>
        /// Mirrors SendClikedEvent for removal: OnRemove is raised, then RemoveCommand runs with
        /// RemoveCommandParameter if it is bound and CanExecute returns true. This method does not
        /// remove the chip from its parent itself.
        /// </summary>
        public void SendRemoveEvent()
        {
            OnRemove?.Invoke(this, EventArgs.Empty);
            if (RemoveCommand?.CanExecute(RemoveCommandParameter) ?? false)
            {
                RemoveCommand.Execute(RemoveCommandParameter);
            }
        }
    }
}
