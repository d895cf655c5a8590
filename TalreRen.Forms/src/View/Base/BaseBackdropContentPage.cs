/*
 * Base page for backdrop pages that reports whether it is on screen, carries status bar settings,
 * and offers empty navigation-stack hooks for subclasses to override. IsDisplayed turns true in
 * OnAppearing and false in OnDisappearing, and it is written out to whatever it is bound to. The
 * status bar color and style and the two observables are defaults that derived pages replace
 * through protected setters or overrides.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Xamarin.Forms.View;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    public class BaseBackdropContentPage : BackdropContentPage, INavigationAwarePage, IPage, ICustomizableStatusBarPage
    {
        /// <summary>
        /// OneWayToSource with a private setter means the page owns the value and pushes it to a
        /// bound source, so a binding cannot set it from outside.
        /// </summary>
        public static readonly BindableProperty IsDisplayedProperty = BindableProperty.Create(
            nameof(IsDisplayed),
            typeof(bool),
            typeof(BaseBackdropContentPage),
            defaultValue: false,
            BindingMode.OneWayToSource
        );

        public static readonly BindableProperty StatusBarColorProperty = BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(BaseBackdropContentPage), null, BindingMode.OneWay);
        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle?), typeof(BaseBackdropContentPage), null, BindingMode.OneWay);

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
        /// Never emits, so by default nothing asks for the customizations to be reapplied.
        /// </summary>
        public virtual IObservable<Unit> ReApplyStatusBarCustomizations => Observable.Never<Unit>();

        /// <summary>
        /// Emits a single false and completes, so by default customizations are not suspended.
        /// </summary>
        public virtual IObservable<bool> SuspendStatusBarCustomizations => Observable.Return(false);

        /// <summary>
        /// Will be called after the page has been created but before it is added to the navigation stack.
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
            IsDisplayed = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsDisplayed = false;
        }
    }
}
