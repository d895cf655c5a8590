/*
 * Provides a tabbed page base that passes each navigation-stack lifecycle call on to the child
 * pages that implement INavigationAwarePage, in Children order. Children that do not implement it
 * are skipped. IsDisplayed tracks appearing and disappearing and is pushed out to bindings. The
 * status bar members keep the defaults of a fixed colour and style, no reapply requests and no
 * suspension, unless a subclass overrides them.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using ApplicationService.Xamarin.Forms.View;
using TalreRen.Toolkit.XF.Behaviors;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Forms;

namespace TalreRen.Forms.View.Base
{
    public class BaseTabbedPage : TabbedPage, INavigationAwarePage, IPage, ICustomizableStatusBarPage
    {
        /// <summary>
        /// OneWayToSource with a private setter lets the page report whether it is shown to a bound
        /// source without accepting values from it.
        /// </summary>
        public static readonly BindableProperty IsDisplayedProperty =
            BindableProperty.Create(nameof(IsDisplayed),
                typeof(bool),
                typeof(BaseTabbedPage),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWayToSource);

        public static readonly BindableProperty StatusBarColorProperty =
            BindableProperty.Create(nameof(StatusBarColor),
                typeof(Color),
                typeof(BaseTabbedPage),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty StatusBarStyleProperty =
            BindableProperty.Create(nameof(StatusBarStyle),
                typeof(StatusBarStyle?),
                typeof(BaseTabbedPage),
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
        /// Never emits, so customizations are not reapplied unless a subclass overrides this.
        /// </summary>
        public virtual IObservable<Unit> ReApplyStatusBarCustomizations => Observable.Never<Unit>();

        /// <summary>
        /// Emits false once and completes, meaning customizations stay active.
        /// </summary>
        public virtual IObservable<bool> SuspendStatusBarCustomizations => Observable.Return(false);

        public virtual void OnWillBeAddedToNavigationStack()
        {
            // Children that do not implement the interface are filtered out before the cast, so
            // Cast never sees an incompatible page. This page does no other work of its own here.
            foreach (var p in this.Children.Where(p => p is INavigationAwarePage).Cast<INavigationAwarePage>())
            {
                p.OnWillBeAddedToNavigationStack();
            }
        }

        public virtual void OnAddedToNavigationStack()
        {
            foreach (var p in this.Children.Where(p => p is INavigationAwarePage).Cast<INavigationAwarePage>())
            {
                p.OnAddedToNavigationStack();
            }
        }

        public virtual void OnNavigatedFrom()
        {
            foreach (var p in this.Children.Where(p => p is INavigationAwarePage).Cast<INavigationAwarePage>())
            {
                p.OnNavigatedFrom();
            }
        }

        /// <summary>
        /// Subclasses that override these hooks need to call the base method, or the child pages
        /// stop receiving the lifecycle call.
        /// </summary>
        public virtual void OnRemovedFromNavigationStack()
        {
            foreach (var p in this.Children.Where(p => p is INavigationAwarePage).Cast<INavigationAwarePage>())
            {
                p.OnRemovedFromNavigationStack();
            }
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

        public event EventHandler OnPageAppearing;
        public event EventHandler OnPageDisappearing;
    }
}
