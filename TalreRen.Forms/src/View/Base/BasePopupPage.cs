/*
 * Keeps a popup page's visible content inside a MaterialFrame and copies the frame settings
 * (margin, padding, corner radius, background colour, style) from bindable properties onto that
 * frame. Content set through PopupContent or directly on Content is wrapped by
 * WrapContentIntoFrame, and OnPropertyChanged sends each property change to the matching Update
 * method. IsDisplayed follows appearing and disappearing and is written out to bindings, and
 * background taps and back presses can be routed to commands. The generic subclass adds a
 * ReactiveUI view model kept in step with BindingContext, and starts WhenActivated when the page
 * is about to join the navigation stack and disposes it on removal.
 */
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using ApplicationService.Xamarin.Forms.View;
using ReactiveUI;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    /// <summary>
    /// XAML child elements go into PopupContent instead of Content, so markup content always passes
    /// through the frame wrapping in OnPropertyChanged.
    /// </summary>
    [ContentProperty(nameof(PopupContent))]
    public class BasePopupPage : PopupPage, INavigationAwarePage, IPopupPage, IPage, ICustomizableStatusBarPage
    {
        /// <summary>
        /// OneWayToSource with a private setter means the page reports its visibility to a bound
        /// source, and values on the source never flow back in.
        /// </summary>
        public static readonly BindableProperty IsDisplayedProperty =
            BindableProperty.Create(nameof(IsDisplayed),
                typeof(bool),
                typeof(BasePopupPage),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWayToSource);

        public static readonly BindableProperty StatusBarColorProperty =
            BindableProperty.Create(nameof(StatusBarColor),
                typeof(Color),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty StatusBarStyleProperty =
            BindableProperty.Create(nameof(StatusBarStyle),
                typeof(StatusBarStyle?),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Any change here is wrapped into a MaterialFrame and then assigned to the page's real
        /// Content.
        /// </summary>
        public static readonly BindableProperty PopupContentProperty =
            BindableProperty.Create(nameof(PopupContent),
                typeof(Xamarin.Forms.View),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty PopupCornerRadiusProperty =
            BindableProperty.Create(nameof(PopupCornerRadius),
                typeof(double),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Applied as the Margin of the page's Content, which after wrapping is the frame and not
        /// the inner view.
        /// </summary>
        public static readonly BindableProperty PopupContentMarginProperty =
            BindableProperty.Create(nameof(PopupContentMargin), typeof(Thickness), typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Only takes effect when Content is a MaterialFrame, so it is ignored while Content is
        /// null.
        /// </summary>
        public static readonly BindableProperty PopupContentPaddingProperty =
            BindableProperty.Create(nameof(PopupContentPadding), typeof(Thickness), typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BackgroundClickCommandProperty =
            BindableProperty.Create(nameof(BackgroundClickCommand),
                typeof(ICommand),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BackButtonCommandProperty =
            BindableProperty.Create(nameof(BackButtonCommand),
                typeof(ICommand),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Read only when a new wrapper frame is built, and no change handler exists for it, so
        /// changing it later does not restyle an existing frame.
        /// </summary>
        public static readonly BindableProperty MaterialFrameWrapperStyleProperty =
            BindableProperty.Create(nameof(MaterialFrameWrapperStyle), typeof(Style), typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Used both when building the wrapper frame and on every later change through
        /// UpdateFrameBackgroundColor.
        /// </summary>
        public static readonly BindableProperty FrameBackgroundColorProperty =
            BindableProperty.Create(nameof(FrameBackgroundColor),
                typeof(Color),
                typeof(BasePopupPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public bool IsDisplayed
        {
            get => (bool) GetValue(IsDisplayedProperty);
            private set => SetValue(IsDisplayedProperty, value);
        }

        public Color StatusBarColor
        {
            get => (Color) GetValue(StatusBarColorProperty);
            protected set => SetValue(StatusBarColorProperty, value);
        }

        public StatusBarStyle? StatusBarStyle
        {
            get => (StatusBarStyle?) GetValue(StatusBarStyleProperty);
            protected set => SetValue(StatusBarStyleProperty, value);
        }

        /// <summary>
        /// Never emits by default, so subclasses must override it to ask for status bar
        /// customizations to be applied again.
        /// </summary>
        public virtual System.IObservable<System.Reactive.Unit> ReApplyStatusBarCustomizations =>
            System.Reactive.Linq.Observable.Never<System.Reactive.Unit>();

        /// <summary>
        /// Emits false once and completes, so by default customizations are not suspended.
        /// </summary>
        public virtual System.IObservable<bool> SuspendStatusBarCustomizations =>
            System.Reactive.Linq.Observable.Return(false);

        public Xamarin.Forms.View PopupContent
        {
            get => (Xamarin.Forms.View) GetValue(PopupContentProperty);
            set => SetValue(PopupContentProperty, value);
        }

        public double PopupCornerRadius
        {
            get => (double) GetValue(PopupCornerRadiusProperty);
            set => SetValue(PopupCornerRadiusProperty, value);
        }

        public Thickness PopupContentMargin
        {
            get => (Thickness) GetValue(PopupContentMarginProperty);
            set => SetValue(PopupContentMarginProperty, value);
        }

        public Thickness PopupContentPadding
        {
            get => (Thickness) GetValue(PopupContentPaddingProperty);
            set => SetValue(PopupContentPaddingProperty, value);
        }

        public ICommand BackgroundClickCommand
        {
            get => (ICommand) GetValue(BackgroundClickCommandProperty);
            set => SetValue(BackgroundClickCommandProperty, value);
        }

        public ICommand BackButtonCommand
        {
            get => (ICommand) GetValue(BackButtonCommandProperty);
            set => SetValue(BackButtonCommandProperty, value);
        }

        public Style MaterialFrameWrapperStyle
        {
            get => (Style) GetValue(MaterialFrameWrapperStyleProperty);
            set => SetValue(MaterialFrameWrapperStyleProperty, value);
        }

        public Color FrameBackgroundColor
        {
            get => (Color) GetValue(FrameBackgroundColorProperty);
            set => SetValue(FrameBackgroundColorProperty, value);
        }

        /// <summary>
        /// Returns the library's shared navigation instance, not a per-page object.
        /// </summary>
        public IPopupNavigation PopupNavigation => Rg.Plugins.Popup.Services.PopupNavigation.Instance;

        /// <summary>
        /// The lifecycle hooks are empty here so that subclasses override only the ones they need.
        /// </summary>
        public virtual void OnWillBeAddedToNavigationStack()
        {
        }

        public virtual void OnAddedToNavigationStack()
        {
        }

        public virtual void OnNavigatedFrom()
        {
        }

        public virtual void OnRemovedFromNavigationStack()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.IsDisplayed = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.IsDisplayed = false;
        }

        /// <summary>
        /// Runs after the base notification so the new property value is already stored when it is
        /// read here.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = default)
        {
            base.OnPropertyChanged(propertyName);

            // Wrapping sets base.Content, which raises a Content change and re-enters the next
            // branch. There the content is already a frame and equals Content, so it is not
            // reassigned, and margin, padding and corner radius are then applied to the new frame.
            if (propertyName == PopupContentProperty.PropertyName)
            {
                this.WrapContentIntoFrame(this.PopupContent);
            }
            else if (propertyName == ContentProperty.PropertyName)
            {
                // Content set directly with a plain view is wrapped, and that raises a nested
                // Content change. The nested call applies the settings, and this outer call then
                // applies them again to the same frame.
                this.WrapContentIntoFrame(base.Content);
                this.UpdateContentMargin();
                this.UpdateContentPadding();
                // The corner radius is only pushed when it was set explicitly, so an unset value
                // leaves the frame's own or styled radius in place.
                if (this.IsSet(PopupCornerRadiusProperty))
                    this.UpdatePopupCornerRadius();
            }
            else if (propertyName == PopupContentMarginProperty.PropertyName)
            {
                this.UpdateContentMargin();
            }
            else if (propertyName == PopupContentPaddingProperty.PropertyName)
            {
                this.UpdateContentPadding();
            }
            else if (propertyName == PopupCornerRadiusProperty.PropertyName)
            {
                this.UpdatePopupCornerRadius();
            }
            else if (propertyName == FrameBackgroundColorProperty.PropertyName)
            {
                this.UpdateFrameBackgroundColor();
            }
        }

        /// <summary>
        /// With a command, the command runs and false is returned, so the popup library does not
        /// close the page and the command decides what happens. Without one, the library's default
        /// behaviour decides.
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            if (this.BackgroundClickCommand != null)
            {
                this.BackgroundClickCommand.Execute(null);
                return false;
            }

            return base.OnBackgroundClicked();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so default back navigation does not run
        /// while a command is set.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (this.BackButtonCommand != null)
            {
                this.BackButtonCommand.Execute(null);
                return true;
            }

            return base.OnBackButtonPressed();
        }

        private void UpdateContentMargin()
        {
            if (base.Content != null)
                base.Content.Margin = this.PopupContentMargin;
        }

        private void UpdateContentPadding()
        {
            if (base.Content is MaterialFrame mf)
                mf.Padding = this.PopupContentPadding;
        }

        private void UpdatePopupCornerRadius()
        {
            // The double property is narrowed to float to fit the frame's CornerRadius.
            if (base.Content is MaterialFrame mf)
                mf.CornerRadius = (float) this.PopupCornerRadius;
        }

        /// <summary>
        /// Content that is already a MaterialFrame is used as is. Anything else is wrapped, copying
        /// its layout options and taking the frame's colour and style from the page's current
        /// values. Null content is not wrapped and clears the page content.
        /// </summary>
        private void WrapContentIntoFrame(Xamarin.Forms.View content)
        {
            // The pattern variable mf is only filled here when content is not null and not already
            // a frame, so existing frames and null are never wrapped.
            if (content != null && !(content is MaterialFrame mf))
            {
                mf = new MaterialFrame
                {
                    Content = content,
                    VerticalOptions = content.VerticalOptions,
                    HorizontalOptions = content.HorizontalOptions,
                    BackgroundColor = this.FrameBackgroundColor,
                    Style = this.MaterialFrameWrapperStyle
                };
                content = mf;
            }

            // When the Content branch of OnPropertyChanged passes in the current Content, this
            // returns early instead of assigning the same value again. For null Content the check
            // is false and the new content is assigned.
            if (this.Content?.Equals(content) ?? false)
                return;

            base.Content = content;
        }

        private void UpdateFrameBackgroundColor()
        {
            if (base.Content is MaterialFrame mf)
                mf.BackgroundColor = this.FrameBackgroundColor;
        }
    }

    /// <summary>
    /// Adds a typed ReactiveUI view model on top of the frame-wrapping popup.
    /// </summary>
    public class BasePopupPage<TViewModel> : BasePopupPage, ReactiveUI.IViewFor<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(TViewModel), typeof(BasePopupPage<TViewModel>),
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// With both sync flags left at true, setting ViewModel sets BindingContext, whose change
        /// sets ViewModel to the same value, and that ends the loop. Setting BindingContext to an
        /// object that is not a TViewModel makes ViewModel null, which in turn sets BindingContext
        /// to null.
        /// </summary>
        public static readonly BindableProperty SetViewModelAsBindingContextProperty =
            BindableProperty.Create(nameof(SetViewModelAsBindingContext), typeof(bool), typeof(BasePopupPage<TViewModel>),
                defaultValue: true,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SetBindingContextAsViewModelProperty =
            BindableProperty.Create(nameof(SetBindingContextAsViewModel), typeof(bool),
                typeof(BasePopupPage<TViewModel>),
                defaultValue: true,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Holds the WhenActivated subscription between being added to and removed from the
        /// navigation stack.
        /// </summary>
        System.IDisposable _activationHandle;

        public BasePopupPage()
        {
            Title = "";
        }

        public override void OnWillBeAddedToNavigationStack()
        {
            // Any earlier subscription is disposed first, so adding the page again does not stack
            // duplicate activations.
            _activationHandle?.Dispose();
            // InitUi runs on each activation, and the disposables it registers are disposed on
            // deactivation.
            _activationHandle = this.WhenActivated(d =>
            {
                this.InitUi(d);
            });
        }

        public override void OnRemovedFromNavigationStack()
        {
            _activationHandle?.Dispose();
            _activationHandle = null;
            // With SetViewModelAsBindingContext true, this already clears BindingContext. The next
            // line clears it even when that flag is false.
            this.ViewModel = null;
            this.BindingContext = null;
        }

        public TViewModel ViewModel
        {
            get => (TViewModel) GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }


        object ReactiveUI.IViewFor.ViewModel
        {
            get { return ViewModel; }
            // A non-null value of another type throws InvalidCastException.
            set { ViewModel = (TViewModel) value; }
        }

        /// <summary>
        /// Sets the current <see cref="ViewModel"/> as <see cref="BasePopupPage.BindingContext"/> when modifying <see cref="ViewModel"/> property.
        /// </summary>
        public bool SetViewModelAsBindingContext
        {
            get => (bool) GetValue(SetViewModelAsBindingContextProperty);
            set => SetValue(SetViewModelAsBindingContextProperty, value);
        }

        /// <summary>
        /// Sets the current <see cref="BasePopupPage.BindingContext"/> as <see cref="ViewModel"/> when modifying <see cref="BasePopupPage.BindingContext"/> property.
        /// </summary>
        public bool SetBindingContextAsViewModel
        {
            get => (bool) GetValue(SetBindingContextAsViewModelProperty);
            set => SetValue(SetBindingContextAsViewModelProperty, value);
        }

        /// <summary>
        /// Subclasses put bindings and subscriptions here and add them to the given disposables so
        /// they end on deactivation.
        /// </summary>
        protected virtual void InitUi(System.Reactive.Disposables.CompositeDisposable disposables)
        {
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = default)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ViewModelProperty.PropertyName
                && SetViewModelAsBindingContext)
            {
                this.BindingContext = this.ViewModel;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (SetBindingContextAsViewModel)
            {
                // The as-cast turns a context of any other type into a null ViewModel rather than
                // throwing.
                this.ViewModel = this.BindingContext as TViewModel;
            }
        }
    }
}
