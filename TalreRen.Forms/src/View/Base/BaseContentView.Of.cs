using System.Reactive.Disposables;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    /// <summary>
    /// Ths class is mostly copied from "ReactiveContentView" from the "ReactiveUI.XamForms" package.
    ///
    /// There were a few issues with that flavour of "ContentView", where that ReactiveUI version used a
    /// "Dispose" method as part of a "WhenActivated" call, which triggered the dispose before expected.
    /// In this case instead, implement "InitUi" function to be called at the right moment.
    /// </summary>
    public class BaseContentView<TViewModel> : BaseContentView, IViewFor<TViewModel> where TViewModel : class
    {
        /// <summary>
        /// Unlike the pages, SetViewModelAsBindingContext defaults to false here, so a view takes
        /// its ViewModel from an inherited BindingContext but does not overwrite it.
        /// </summary>
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(BaseContentView<TViewModel>), null, BindingMode.OneWay, propertyChanged: null);
        public static readonly BindableProperty SetViewModelAsBindingContextProperty = BindableProperty.Create(nameof(SetViewModelAsBindingContext), typeof(bool), typeof(BaseContentView<TViewModel>), false, BindingMode.OneWay);
        public static readonly BindableProperty SetBindingContextAsViewModelProperty = BindableProperty.Create(nameof(SetBindingContextAsViewModel), typeof(bool), typeof(BaseContentView<TViewModel>), true, BindingMode.OneWay);

        /// <summary>
        /// InitComponent runs before the activation subscription so subclass components exist when
        /// InitUi first runs; the subscription is kept for the view's lifetime.
        /// </summary>
        public BaseContentView()
        {
            InitComponent();
            this.WhenActivated(InitUi);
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
            get => (bool) GetValue(SetViewModelAsBindingContextProperty);
            set => SetValue(SetViewModelAsBindingContextProperty, value);
        }

        public bool SetBindingContextAsViewModel
        {
            get => (bool) GetValue(SetBindingContextAsViewModelProperty);
            set => SetValue(SetBindingContextAsViewModelProperty, value);
        }

        /// <summary>
        /// Called from the base constructor, so subclass fields set in their own constructors are
        /// not yet assigned here.
        /// </summary>
        protected virtual void InitComponent()
        {
            // Init custom component(es) required for this view, before any other initialization
        }

        /// <summary>
        /// Runs on each activation; disposables added here are released on deactivation.
        /// </summary>
        protected virtual void InitUi(CompositeDisposable disposables)
        {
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
                // A BindingContext of another type leaves ViewModel null.
                ViewModel = BindingContext as TViewModel;
            }
        }

        #endregion
    }
}
