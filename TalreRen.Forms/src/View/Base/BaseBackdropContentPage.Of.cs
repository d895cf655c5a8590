/*
 * Gives a backdrop page a typed ReactiveUI view model that is kept in step with the Xamarin.Forms
 * binding context, and ties ReactiveUI activation to the page's navigation-stack lifecycle.
 * Setting ViewModel copies it to BindingContext, and a new BindingContext is copied back when it
 * is a TViewModel. Each direction can be turned off with its own flag. Activation is subscribed
 * when the page is about to be pushed and disposed when it is removed, and removal also clears
 * both references.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    public class BaseBackdropContentPage<TViewModel> : BaseBackdropContentPage, IViewFor<TViewModel>
        where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(BaseBackdropContentPage<TViewModel>), null, BindingMode.OneWay, propertyChanged: null);
        /// <summary>
        /// Both sync flags default to true, so a page syncs in both directions unless a subclass or
        /// XAML turns one off.
        /// </summary>
        public static readonly BindableProperty SetViewModelAsBindingContextProperty = BindableProperty.Create(nameof(SetViewModelAsBindingContext), typeof(bool), typeof(BaseBackdropContentPage<TViewModel>), true, BindingMode.OneWay);
        public static readonly BindableProperty SetBindingContextAsViewModelProperty = BindableProperty.Create(nameof(SetBindingContextAsViewModel), typeof(bool), typeof(BaseBackdropContentPage<TViewModel>), true, BindingMode.OneWay);
        /// <summary>
        /// Subscription returned by WhenActivated; it is null before the page is first pushed and
        /// after it is removed.
        /// </summary>
        private IDisposable _activationHandle;

        public BaseBackdropContentPage()
        {
            // This has the effect of "blanking" the navigation bar title
            Title = "";
        }

        public TViewModel ViewModel
        {
            get => (TViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // A direct cast: null passes, and an object of another type throws
            // InvalidCastException.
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

        public override void OnWillBeAddedToNavigationStack()
        {
            base.OnWillBeAddedToNavigationStack();
            // Disposing any earlier subscription first stops a page that is pushed again from
            // running InitUi twice per activation.
            _activationHandle?.Dispose();
            _activationHandle = this.WhenActivated(InitUi);
        }

        public override void OnRemovedFromNavigationStack()
        {
            base.OnRemovedFromNavigationStack();
            _activationHandle?.Dispose();
            _activationHandle = null;
            // Clearing ViewModel also clears BindingContext through OnPropertyChanged when
            // SetViewModelAsBindingContext is true; the next line covers the case where that flag
            // is false.
            ViewModel = null;
            BindingContext = null;
        }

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
                // A context of another type yields null here, and with both flags on that null
                // flows back and clears BindingContext too.
                ViewModel = BindingContext as TViewModel;
            }
        }

        /// <summary>
        /// Runs on each activation; subscriptions added to disposables are disposed when the page
        /// deactivates.
        /// </summary>
        protected virtual void InitUi(CompositeDisposable disposables)
        {
        }
    }
}
