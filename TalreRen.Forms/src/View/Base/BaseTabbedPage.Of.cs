/*
 * Provides a generic tabbed page that keeps a typed view model and the binding context in sync in
 * both directions, each direction switchable by a bindable flag. It also keeps a bindable
 * SelectedIndex and the current tab in step. Each time the page is pushed, it registers InitUi
 * with ReactiveUI activation. On removal from the navigation stack it drops that registration, the
 * view model and the binding context. The constructor applies fixed platform tab and bar settings.
 */
using System;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TalreRen.Forms.View.Base
{
    public class BaseTabbedPage<TViewModel> : BaseTabbedPage, IViewFor<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(BaseTabbedPage<TViewModel>), null,
                BindingMode.OneWay);

        /// <summary>
        /// Defaults to true: each ViewModel change is copied into BindingContext.
        /// </summary>
        public static readonly BindableProperty SetViewModelAsBindingContextProperty =
            BindableProperty.Create(nameof(SetViewModelAsBindingContext), typeof(bool),
                typeof(BaseTabbedPage<TViewModel>), true, BindingMode.OneWay);

        /// <summary>
        /// Defaults to true: each BindingContext change is copied back into ViewModel, so with both
        /// flags on a change from either side ends with both holding the same object.
        /// </summary>
        public static readonly BindableProperty SetBindingContextAsViewModelProperty =
            BindableProperty.Create(nameof(SetBindingContextAsViewModel), typeof(bool),
                typeof(BaseTabbedPage<TViewModel>), true, BindingMode.OneWay);

        public static readonly BindableProperty BackButtonCommandProperty =
            BindableProperty.Create(nameof(BackButtonCommand), typeof(ICommand), typeof(BaseTabbedPage<TViewModel>),
                null, BindingMode.OneWay);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(BaseTabbedPage<TViewModel>), null,
                BindingMode.OneWay);

        private IDisposable _activationHandle;

        public BaseTabbedPage()
        {
            Title = "";
            // Places the Android tab bar at the bottom and makes the iOS bar opaque, both fixed
            // for every page of this type.
            On<Xamarin.Forms.PlatformConfiguration.Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            On<iOS>().SetTranslucencyMode(TranslucencyMode.Opaque);
            // HasNavigationBar is virtual and read here in the constructor, so an override runs
            // before the subclass constructor body and must not depend on state that body sets.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, HasNavigationBar);
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
        }

        public TViewModel ViewModel
        {
            get { return (TViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (TViewModel)value; }
        }

        public bool SetViewModelAsBindingContext
        {
            get { return (bool)GetValue(SetViewModelAsBindingContextProperty); }
            set { SetValue(SetViewModelAsBindingContextProperty, value); }
        }

        public bool SetBindingContextAsViewModel
        {
            get { return (bool)GetValue(SetBindingContextAsViewModelProperty); }
            set { SetValue(SetBindingContextAsViewModelProperty, value); }
        }

        public ICommand BackButtonCommand
        {
            get { return (ICommand)GetValue(BackButtonCommandProperty); }
            set { SetValue(BackButtonCommandProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public virtual bool HasNavigationBar => true;

        public override void OnWillBeAddedToNavigationStack()
        {
            base.OnWillBeAddedToNavigationStack();
            // The previous activation registration is disposed first, so a page pushed again does
            // not run InitUi twice per activation.
            _activationHandle?.Dispose();
            _activationHandle = this.WhenActivated(InitUi);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();
            _activationHandle?.Dispose();
            _activationHandle = null;
            // With SetViewModelAsBindingContext on, this already clears BindingContext; the next
            // line also clears it when that flag is off.
            ViewModel = default;
            BindingContext = null;
        }

        /// <summary>
        /// Called by WhenActivated on each activation; subscriptions added to the disposables end
        /// on deactivation.
        /// </summary>
        protected virtual void InitUi(CompositeDisposable disposables)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            if (BackButtonCommand != null && BackButtonCommand.CanExecute(null))
            {
                BackButtonCommand.Execute(null);
            }

            // Always reports the back press as handled, so default back navigation never runs,
            // even when no command is set or it cannot execute.
            return true;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ViewModelProperty.PropertyName && SetViewModelAsBindingContext) BindingContext = ViewModel;
            else if (propertyName == SelectedIndexProperty.PropertyName)
            {
                // Throws when SelectedIndex is outside Children. Example: tapping the third tab
                // sets CurrentPage, OnCurrentPageChanged sets SelectedIndex to 2, and this line
                // assigns Children[2], the same page, back.
                CurrentPage = Children[SelectedIndex];
            }
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            if (CurrentPage == null)
            {
                // With no current page but at least one tab, index 0 is selected, which in turn
                // makes the first child current through OnPropertyChanged.
                if (Children.Count > 0) SelectedIndex = 0;
            }
            else
            {
                SelectedIndex = Children.IndexOf(CurrentPage);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (SetBindingContextAsViewModel)
            {
                // A BindingContext that is not a TViewModel leaves ViewModel null, because of the
                // as cast.
                ViewModel = BindingContext as TViewModel;
            }
        }
    }
}
