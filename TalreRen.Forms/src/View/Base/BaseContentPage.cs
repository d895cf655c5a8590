/*
 * Base content page that tracks whether it is currently shown, carries status bar settings, and
 * provides empty lifecycle hooks for subclasses around pushing and removing the page. IsDisplayed
 * goes true on appearing and false on disappearing, and it is sent to its binding source. Derived
 * pages change the status bar values through protected setters or by overriding the two
 * observables.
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
    public class BaseContentPage : ContentPage, IPage, INavigationAwarePage, ICustomizableStatusBarPage
    {
        /// <summary>
        /// Starts false and, being OneWayToSource, only flows from the page to a bound property.
        /// </summary>
        public static readonly BindableProperty IsDisplayedProperty = BindableProperty.Create(
            nameof(IsDisplayed),
            typeof(bool),
            typeof(BaseContentPage),
            defaultValue: false,
            BindingMode.OneWayToSource
        );

        public static readonly BindableProperty StatusBarColorProperty = BindableProperty.Create(nameof(StatusBarColor), typeof(Color), typeof(BaseContentPage), null, BindingMode.OneWay);
        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.Create(nameof(StatusBarStyle), typeof(StatusBarStyle?), typeof(BaseContentPage), null, BindingMode.OneWay);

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
        /// The default never emits, so there is no request to reapply status bar customizations.
        /// </summary>
        public virtual IObservable<Unit> ReApplyStatusBarCustomizations => Observable.Never<Unit>();

        /// <summary>
        /// The default emits false once and then completes.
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

        /// <summary>
        /// The flag is set after base.OnAppearing and cleared after base.OnDisappearing below, so
        /// the bound value follows the last visibility event.
        /// </summary>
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
