/*
 * Clickable menu entry with icon, title, badge and visibility flags, whose clicks go through one
 * composite command exposed as MenuItemClickedCommand. That composite is built in the constructor
 * and rebuilt each time Command changes, and it combines a dismiss step with the caller's Command.
 * The dismiss step runs the enclosing MenuView's AutoDismissMenuCommand when AutoDismissMenu is
 * true and both the group and view links are set. Command is captured when the composite is built,
 * so replacing it forces a rebuild, while AutoDismissMenu and the parent links are read at click
 * time.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TalreRen.Toolkit.XF.Core;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Controls.Menu
{
    public class MenuItem : BaseMenuItem
    {
        public MenuItem()
        {
            // Building here means MenuItemClickedCommand is already set before any Command is
            // bound.
            SetUpMenuItemClickedCommand();
        }

        public FontIcon Icon
        {
            get => (FontIcon)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool HideWhenDisabled
        {
            get => (bool)GetValue(HideWhenDisabledProperty);
            set => SetValue(HideWhenDisabledProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool AutoDismissMenu
        {
            get => (bool)GetValue(AutoDismissMenuProperty);
            set => SetValue(AutoDismissMenuProperty, value);
        }

        public Style LabelWithIconAndBadgeStyle
        {
            get => (Style)GetValue(LabelWithIconAndBadgeStyleProperty);
            set => SetValue(LabelWithIconAndBadgeStyleProperty, value);
        }

        /// <summary>
        /// Private setter raises notification so bindings pick up each rebuilt composite instance.
        /// </summary>
        private ICommand _menuItemClickedCommand;
        public ICommand MenuItemClickedCommand
        {
            get => _menuItemClickedCommand;
            private set
            {
                _menuItemClickedCommand = value;
                OnPropertyChanged(nameof(MenuItemClickedCommand));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The composite holds the Command value from when it was built, so a reassigned
            // Command needs a fresh composite.
            if (propertyName == CommandProperty.PropertyName)
            {
                SetUpMenuItemClickedCommand();
            }
        }

        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            nameof(Icon), typeof(FontIcon), typeof(MenuItem));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title), typeof(string), typeof(MenuItem));

        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(
            nameof(BadgeText), typeof(string), typeof(MenuItem));

        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(
            nameof(IsEnabled), typeof(bool), typeof(MenuItem), true);

        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(
            nameof(IsVisible), typeof(bool), typeof(MenuItem), true);

        /// <summary>
        /// Enabled, visible and hide-when-disabled all default to true, as does AutoDismissMenu
        /// below.
        /// </summary>
        public static readonly BindableProperty HideWhenDisabledProperty = BindableProperty.Create(
            nameof(HideWhenDisabled), typeof(bool), typeof(MenuItem), true);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(MenuItem));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(MenuItem));

        public static readonly BindableProperty AutoDismissMenuProperty = BindableProperty.Create(
            nameof(AutoDismissMenu), typeof(bool), typeof(MenuItem), true);

        public static readonly BindableProperty LabelWithIconAndBadgeStyleProperty = BindableProperty.Create(
            nameof(LabelWithIconAndBadgeStyle), typeof(Style), typeof(MenuItem));

        /// <summary>
        /// The array holds the dismiss command and the current Command; only Command can be null,
        /// so with none bound the composite holds just the dismiss step.
        /// </summary>
        private void SetUpMenuItemClickedCommand()
        {
            MenuItemClickedCommand = new CompositeCommand(new[]
            {
                    new AsyncCommand(() =>
                    {
                        // Read when clicked, so toggling AutoDismissMenu takes effect without
                        // rebuilding the composite.
                        if (AutoDismissMenu)
                        {
                            // Walks item to group to view; a missing group or view link skips
                            // dismissal entirely.
                            if (ParentMenuGroup?.ParentMenuView?.AutoDismissMenuCommand != null)
                            {
                                // CanExecute is asked with the view's
                                // AutoDismissMenuCommandParameter; a refusal skips dismissal.
                                if (
                                    ParentMenuGroup?.ParentMenuView?.AutoDismissMenuCommand is ICommand command
                                    && command.CanExecute(ParentMenuGroup?.ParentMenuView?.AutoDismissMenuCommandParameter)
                                )
                                {
                                    // An async dismiss command's Task is returned so the
                                    // surrounding AsyncCommand awaits it.
                                    if (command is IAsyncCommand asyncCommand)
                                    {
					                        return asyncCommand.ExecuteAsync();
                                    }
                                    else
                                    {
                                        // A plain ICommand runs inline with the view's parameter,
                                        // then control falls through to the completed task.
                                        command.Execute(ParentMenuGroup?.ParentMenuView?.AutoDismissMenuCommandParameter);
                                    }
                                }
                            }
                        }

				        // Reached when dismissal is off, unavailable, refused, or already run
				        // synchronously.
				        return Task.CompletedTask;
			        }),
                    Command
                }
                .Where(c => c != null)
            .ToArray());
        }
    }
}
