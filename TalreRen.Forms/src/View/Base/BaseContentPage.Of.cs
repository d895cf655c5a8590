/*
 * Adds a typed ReactiveUI view model to the content page, synced with BindingContext in both
 * directions by default, and binds ReactiveUI activation to the page's navigation-stack lifecycle.
 * It also lets a subclass hide the navigation bar and route the hardware back button to a bindable
 * command. Activation is subscribed when the page is about to be pushed and replaced if the page
 * is pushed again. It is disposed when the page is removed, and removal also clears the view model
 * and the context.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Input;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    public class BaseContentPage<TViewModel> : BaseContentPage, IViewFor<TViewModel>, IPage
        where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(BaseContentPage<TViewModel>), null, BindingMode.OneWay, propertyChanged: null);
        public static readonly BindableProperty SetViewModelAsBindingContextProperty = BindableProperty.Create(nameof(SetViewModelAsBindingContext), typeof(bool), typeof(BaseContentPage<TViewModel>), true, BindingMode.OneWay);
        public static readonly BindableProperty SetBindingContextAsViewModelProperty = BindableProperty.Create(nameof(SetBindingContextAsViewModel), typeof(bool), typeof(BaseContentPage<TViewModel>), true, BindingMode.OneWay);
        public static readonly BindableProperty BackButtonCommandProperty = BindableProperty.Create(nameof(BackButtonCommand), typeof(ICommand), typeof(BaseContentPage<TViewModel>), null, BindingMode.OneWay);
        private IDisposable _activationHandle;

        public BaseContentPage()
        {
            // This has the effect of "blanking" the navigation bar title
            Title = "";

            // HasNavigationBar is virtual and read from the base constructor, so a derived
            // override runs before the derived constructor body and must not depend on fields that
            // body sets.
            NavigationPage.SetHasNavigationBar(this, HasNavigationBar);
        }

        public TViewModel ViewModel
        {
            get => (TViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel) value;
        }

        public bool SetViewModelAsBindingContext
        {
            get => (bool)GetValue(SetViewModelAsBindingContextProperty);
            set => SetValue(SetViewModelAsBindingContextProperty, value);
        }

        public bool SetBindingContextAsViewModel
        {
            get => (bool)GetValue(SetBindingContextAsViewModelProperty);
            set => SetValue(SetBindingContextAsViewModelProperty, value);
        }

        public ICommand BackButtonCommand
        {
            get => (ICommand) GetValue(BackButtonCommandProperty);
            set => SetValue(BackButtonCommandProperty, value);
        }

        public virtual bool HasNavigationBar => true;

        public override void OnWillBeAddedToNavigationStack()
        {
            base.OnWillBeAddedToNavigationStack();
            // Disposing the old subscription first stops a page pushed a second time from having
            // two InitUi activations.
            _activationHandle?.Dispose();
            _activationHandle = this.WhenActivated(InitUi);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();
            _activationHandle?.Dispose();
            _activationHandle = null;
            // This also nulls BindingContext through OnPropertyChanged when
            // SetViewModelAsBindingContext is true; the next line clears it when that flag is
            // false.
            ViewModel = null;
            BindingContext = null;
        }

        protected virtual void InitUi(CompositeDisposable disposables)
        {
        }

        protected override bool OnBackButtonPressed()
        {
            // Comparing to true treats a null command the same as one that cannot execute.
            if (BackButtonCommand?.CanExecute(null) == true)
            {
                BackButtonCommand.Execute(null);
            }
            // Returning true marks the press as handled, so the default back navigation never
            // happens here; with no executable command the press does nothing.
            return true;
        }

        #region Bindable Overrides

        // When ViewModel is updated, ensure that the binding context is also updated
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ViewModelProperty.PropertyName && SetViewModelAsBindingContext)
            {
                BindingContext = ViewModel;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (SetBindingContextAsViewModel)
            {
                // For example, a BindingContext of some other type gives null here. With both
                // flags at their true defaults, that null then sets BindingContext to null as
                // well.
                ViewModel = BindingContext as TViewModel;
            }
        }

        #endregion
    }
}
