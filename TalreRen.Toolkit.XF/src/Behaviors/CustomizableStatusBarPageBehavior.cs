/*
 * Applies a page's own status bar color and style while that page is shown, for pages that opt in
 * through the CustomizeStatusBar attached property. Setting the property to true adds a fresh
 * instance of this behavior to the element, and setting it to false removes it. While the page is
 * displayed, SetupReApplyCustomization listens to the page's suspend and re-apply streams. Both
 * subscriptions live in one CompositeDisposable held by a SerialDisposable, so they end when the
 * page disappears and are replaced when it appears again. UpdateStatusBar does nothing while
 * customization is suspended.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ReactiveUI;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public class CustomizableStatusBarPageBehavior : BasePageStatusBarCustomizationBehavior<Page>
    {
        #region Attached Properties

        public static readonly BindableProperty CustomizeStatusBarProperty = BindableProperty.CreateAttached(
            "CustomizeStatusBar", typeof(bool), typeof(CustomizableStatusBarPageBehavior), default(bool),
            propertyChanged: OnPropertyChanged);

        public static bool GetCustomizeStatusBar(BindableObject element) =>
            (bool) element.GetValue(CustomizeStatusBarProperty);

        public static void SetCustomizeStatusBar(BindableObject element, bool value) =>
            element.SetValue(CustomizeStatusBarProperty, value);

        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                // Any existing instance is removed first, so repeated changes never leave two of
                // these behaviors on one element.
                var controlBehavior = view.Behaviors.FirstOrDefault(behavior => behavior is CustomizableStatusBarPageBehavior);
                
                if (controlBehavior != null)
                {
                    view.Behaviors.Remove(controlBehavior);
                }

                // Only add CustomizableStatusBarPageBehavior when CustomizeStatusBar is true
                if ((newValue as bool?).GetValueOrDefault())
                {
                    view.Behaviors.Add(new CustomizableStatusBarPageBehavior());
                }
            }
        }

        #endregion

        /// <summary>
        /// The attached page must implement ICustomizableStatusBarPage; otherwise the
        /// null-forgiving uses below throw.
        /// </summary>
        private ICustomizableStatusBarPage? CustomizableStatusBarPage => View as ICustomizableStatusBarPage;

        private SerialDisposable _reApplySerialDisposable = null!;
        /// <summary>
        /// Last value from the page's SuspendStatusBarCustomizations stream; while it is true,
        /// UpdateStatusBar returns without changes.
        /// </summary>
        private bool _suspentCustomization;

        #region Implementation

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);

            _reApplySerialDisposable = new SerialDisposable();
            _reApplySerialDisposable.DisposeWith(Disposables);

            // A page already on screen at attach time gets its subscriptions now, since its
            // appearing event has passed; otherwise Page_OnPageAppearing sets them up.
            if (CustomizableStatusBarPage!.IsDisplayed)
            {
                SetupReApplyCustomization();
            }
        }

        protected override void OnViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            base.OnViewPropertyChanged(sender, e);

            if (e.PropertyName == nameof(ICustomizableStatusBarPage.StatusBarColor))
            {
                UpdateStatusBar(UpdateMode.ApplyCurrentCustomization);
            }
            else if (e.PropertyName == nameof(ICustomizableStatusBarPage.StatusBarStyle))
            {
                UpdateStatusBar(UpdateMode.ApplyCurrentCustomization);
            }
        }

        protected override void UpdateStatusBar(UpdateMode mode)
        {
            if (_suspentCustomization)
            {
                return;
            }
            
            // Some apps may want to customize all pages, so in this mode we always apply customization for the page
            if (mode == UpdateMode.ApplyCurrentCustomization)
            {
                var statusBarColor = CustomizableStatusBarPage!.StatusBarColor;

                // Color.Default is passed on as null rather than as a color value.
                UpdateStatusBar(statusBarColor == Color.Default ? null : statusBarColor,
                    CustomizableStatusBarPage.StatusBarStyle);
            }
            else if (mode == UpdateMode.RestoreIfNeeded)
            {
                var currentPage = Application.Current.MainPage?.GetCurrentPage();

                // Resets to a transparent bar and the default style only when the current page is
                // an IPage that is not displayed; otherwise nothing changes.
                if (currentPage is IPage { IsDisplayed: false })
                {
                    UpdateStatusBar(Color.Transparent, StatusBarStyle.Default);
                }
            }
        }

        protected override void Page_OnPageAppearing(object? sender, EventArgs e)
        {
            base.Page_OnPageAppearing(sender, e);
            
            SetupReApplyCustomization();
        }

        protected override void Page_OnPageDisappearing(object? sender, EventArgs e)
        {
            base.Page_OnPageDisappearing(sender, e);
            
            // Assigning Empty disposes the previous composite, ending both subscriptions while the
            // page is hidden.
            _reApplySerialDisposable.Disposable = Disposable.Empty;
        }

        #endregion

        private void SetupReApplyCustomization()
        {
            var compositeDisposable = new CompositeDisposable();

            // StartWith(false) clears any suspension left from an earlier showing until the page's
            // stream says otherwise.
            CustomizableStatusBarPage!
                .SuspendStatusBarCustomizations
                .StartWith(false) // initial value
                .Subscribe(suspend => _suspentCustomization = suspend)
                .DisposeWith(compositeDisposable);

            // Re-apply requests are moved to the UI thread before UpdateStatusBar runs.
            CustomizableStatusBarPage!
                .ReApplyStatusBarCustomizations
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => UpdateStatusBar(UpdateMode.ApplyCurrentCustomization))
                .DisposeWith(compositeDisposable);

            // Replacing the SerialDisposable's value disposes any earlier composite, so setting up
            // on both attach and appearing never doubles the subscriptions.
            _reApplySerialDisposable.Disposable = compositeDisposable;
        }
    }
}
