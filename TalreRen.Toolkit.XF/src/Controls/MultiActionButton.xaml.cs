/*
 * A split-style button that keeps a list of ActionButton entries in Actions and shows them in
 * ActionListPopupPage through Rg's PopupNavigation. Whether the list is showing is never stored;
 * it is read each time by looking for that page on the popup stack. Showing is handed to
 * DropdownImageButton's command, while hiding removes the page directly. Picking an entry sets
 * SelectedAction, removes the popup, and may then run the entry's own command. Whenever
 * SelectedAction is empty, the first Actions item marked IsDefault fills it, checked again on
 * every property change and every change to an observable Actions list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Effects;

using Xamarin.Forms;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace TalreRen.Toolkit.XF.Controls
{
    [ContentProperty(nameof(Actions))]
    public partial class MultiActionButton : ContentView
    {
        #region Constructors

        public MultiActionButton()
        {
            InitializeComponent();

            // Each command wraps the method of the same name, so XAML bindings and code calls
            // behave the same. SelectActionCommand expects the chosen ActionButton as its
            // parameter.
            HideActionListCommand = new Command(HideActionList);
            SelectActionCommand = new Command(SelectAction);
            ShowActionListCommand = new Command(ShowActionList);
            ToggleActionListVisibilityCommand = new Command(ToggleActionListVisibility);
        }

        #endregion

        #region Properties

        public static readonly BindableProperty DropdownIconProperty =
            BindableProperty.Create(nameof(DropdownIcon), typeof(FontIcon), typeof(MultiActionButton),
                default(FontIcon), defaultBindingMode: BindingMode.TwoWay);

        public FontIcon DropdownIcon
        {
            get { return (FontIcon)GetValue(DropdownIconProperty); }
            set { SetValue(DropdownIconProperty, value); }
        }

        /// <summary>
        /// The default is default(double) + 20, which is 20.
        /// </summary>
        public static readonly BindableProperty DropdownImageButtonWidthProperty =
            BindableProperty.Create(nameof(DropdownImageButtonWidth), typeof(double), typeof(MultiActionButton),
                default(double) + 20, defaultBindingMode: BindingMode.TwoWay);

        public double DropdownImageButtonWidth
        {
            get { return (double)GetValue(DropdownImageButtonWidthProperty); }
            set { SetValue(DropdownImageButtonWidthProperty, value); }
        }

        public static readonly BindableProperty DropdownPopupPageStyleProperty =
            BindableProperty.Create(nameof(DropdownPopupPageStyle), typeof(Style), typeof(MultiActionButton),
                default(Style), defaultBindingMode: BindingMode.TwoWay);

        public Style DropdownPopupPageStyle
        {
            get { return (Style)GetValue(DropdownPopupPageStyleProperty); }
            set { SetValue(DropdownPopupPageStyleProperty, value); }
        }

        public static readonly BindableProperty DropdownMaterialFrameStyleProperty =
            BindableProperty.Create(nameof(DropdownMaterialFrameStyle), typeof(Style), typeof(MultiActionButton),
            default(Style), defaultBindingMode: BindingMode.TwoWay);

        public Style DropdownMaterialFrameStyle
        {
            get { return (Style)GetValue(DropdownMaterialFrameStyleProperty); }
            set { SetValue(DropdownMaterialFrameStyleProperty, value); }
        }

        public static readonly BindableProperty ImageButtonStyleProperty =
            BindableProperty.Create(nameof(ImageButtonStyle), typeof(Style), typeof(MultiActionButton),
            default(Style), defaultBindingMode: BindingMode.TwoWay);

        public Style ImageButtonStyle
        {
            get { return (Style)GetValue(ImageButtonStyleProperty); }
            set { SetValue(ImageButtonStyleProperty, value); }
        }

        public static readonly BindableProperty SelectedActionProperty =
            BindableProperty.Create(nameof(SelectedAction), typeof(ActionButton), typeof(MultiActionButton),
                default(ActionButton), defaultBindingMode: BindingMode.TwoWay);

        public ActionButton SelectedAction
        {
            get { return (ActionButton)GetValue(SelectedActionProperty); }
            set { SetValue(SelectedActionProperty, value); }
        }

        /// <summary>
        /// The value creator gives each instance its own ObservableCollection instead of one shared
        /// default list. Because of ContentProperty, children declared in XAML are added here.
        /// Every item must be an ActionButton, since UpdateDefaultAction casts all of them.
        /// </summary>
        public static readonly BindableProperty ActionsProperty =
            BindableProperty.Create(nameof(Actions), typeof(IList), typeof(MultiActionButton),
                default, defaultBindingMode: BindingMode.TwoWay, defaultValueCreator: _ => new ObservableCollection<ActionButton>());

        public IList Actions
        {
            get { return (IList)GetValue(ActionsProperty); }
            set { SetValue(ActionsProperty, value); }
        }

        public static readonly BindableProperty ButtonSizeProperty =
            BindableProperty.Create(nameof(ButtonSize), typeof(double), typeof(MultiActionButton),
                default, defaultBindingMode: BindingMode.TwoWay);

        public double ButtonSize
        {
            get { return (double)GetValue(ButtonSizeProperty); }
            set { SetValue(ButtonSizeProperty, value); }
        }

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(MultiActionButton),
                default, defaultBindingMode: BindingMode.TwoWay);

        public float CornerRadius
        {
            get { return (float)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// The page is compared by reference against the whole PopupStack, so the result is true
        /// only while this control's page is pushed, whatever else is on the stack.
        /// </summary>
        public bool IsShowingActionList
        {
            get
            {
                var popupPage = ActionListPopupPage;
                return PopupNavigation.Instance.PopupStack.Any(p => p == popupPage);
            }
        }
        #endregion

        #region Commands

        public ICommand HideActionListCommand { get; }

        public ICommand SelectActionCommand { get; }

        public ICommand ShowActionListCommand { get; }

        public ICommand ToggleActionListVisibilityCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing if the page is already showing or if DropdownImageButton has no command.
        /// Otherwise it runs that command with a default parameter.
        /// </summary>
        public void ShowActionList()
        {
            if (IsShowingActionList)
                return;

            DropdownImageButton.Command?.Execute(default);
        }

        /// <summary>
        /// The task is discarded, so callers of this overload cannot wait for the popup removal or
        /// see its errors.
        /// </summary>
        public void HideActionList()
        {
            HideActionListAsync();
        }

        /// <summary>
        /// Returns an already completed task when the page is not showing, so callers can always
        /// await it, and RemovePageAsync is never asked for a page that is not on the stack.
        /// </summary>
        public Task HideActionListAsync()
        {
            if (!IsShowingActionList)
                return Task.CompletedTask;

            return PopupNavigation.Instance.RemovePageAsync(ActionListPopupPage);
        }

        public void ToggleActionListVisibility()
        {
            if (IsShowingActionList)
            {
                HideActionList();
                return;
            }

            ShowActionList();
        }

        /// <summary>
        /// This pairs with OnPropertyChanging. The old Actions list is unsubscribed just before
        /// replacement and the new one is subscribed just after, so only the current list calls
        /// OnActionsCollectionChanged. UpdateDefaultAction runs after every property change. For
        /// example, setting SelectedAction to null at once picks the IsDefault item again.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ActionsProperty.PropertyName)
            {
                if (Actions is INotifyCollectionChanged observable)
                {
                    observable.CollectionChanged += OnActionsCollectionChanged;
                }
            }

            UpdateDefaultAction();
        }

        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
            if (propertyName == ActionsProperty.PropertyName)
            {
                if (Actions is INotifyCollectionChanged observable)
                {
                    observable.CollectionChanged -= OnActionsCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Any parameter that is not an ActionButton, including null, is ignored and leaves the
        /// selection unchanged.
        /// </summary>
        void SelectAction(object action)
        {
            if (!(action is ActionButton actionButton))
                return;

            SelectedAction = actionButton;

            // The selected action's command runs only after the popup removal finishes, and is
            // skipped if the removal faulted. The command itself is dispatched to the UI thread.
            HideActionListAsync().ContinueWith(t =>
            {
                if (t.Exception != null)
                    return;

                // Only running the command depends on this flag; the selection above is kept
                // either way.
                if (actionButton.ExecuteCommandWhenSelected)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // CanExecute is checked on the main thread just before running. A null
                        // Command counts as not executable.
                        if (actionButton.Command?.CanExecute(actionButton.CommandParameter) ?? false)
                        {
                            actionButton.Command.Execute(actionButton.CommandParameter);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Adding or removing items can supply a default item once the selection is empty. It never
        /// replaces an existing selection.
        /// </summary>
        void OnActionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDefaultAction();
        }

        /// <summary>
        /// This method only fills an empty selection. When it sets SelectedAction, the new value
        /// reaches OnPropertyChanged and this method again, which then returns at once because the
        /// selection is no longer empty. If no item is marked IsDefault, the result is null. Since
        /// the value is unchanged, no further change is raised, so this does not loop.
        /// </summary>
        void UpdateDefaultAction()
        {
            if (SelectedAction != default)
                return;

            // Cast throws InvalidCastException on the first item that is not an ActionButton. A
            // null Actions list leaves the selection null.
            SelectedAction = Actions?.Cast<ActionButton>()?.FirstOrDefault(x => x.IsDefault);
        }

        #endregion
    }
}
