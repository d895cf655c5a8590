/*
 * A generic picker page that hosts a unified-search view model inside a collapsible backdrop. The
 * typed ViewModel bindable property and BindingContext are kept in step in both directions. Once
 * the page is activated, any search state other than Iddle collapses the backdrop, and each
 * collapse triggers the filter-apply command after a throttle delay.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.View.Picker
{
    public class BaseUnifiedSearchPickerBaseBackdropContentPage<TViewModel, TItem, TUnifiedSearchViewModel>
        : BaseUnifiedSearchPickerBaseBackdropContentPage, IViewFor<TViewModel>
        where TViewModel : BaseUnifiedSearchPickerViewModel<TItem, TUnifiedSearchViewModel>
        where TUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        public BaseUnifiedSearchPickerBaseBackdropContentPage()
        {
            Title = "";
            // Subscriptions made in InitUi are tied to the activation disposable, so they end when
            // the page deactivates.
            this.WhenActivated(d => { InitUi(d); });
        }

        public override IObservable<bool> SearchInProgress =>
            this.WhenAnyObservable(x => x.ViewModel.UnifiedSearchViewModel.State)
                .Select(s => s == BaseUnifiedSearchViewModel.SearchState.InProgress);

        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(nameof(ViewModel),
            typeof(TViewModel), typeof(BaseUnifiedSearchPickerBaseBackdropContentPage), null, BindingMode.OneWay,
            propertyChanged: OnViewModelChanged);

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

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The `as` cast turns a BindingContext of another type into null, which clears
            // ViewModel.
            ViewModel = this.BindingContext as TViewModel;
        }

        static void OnViewModelChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            // This updates BindingContext, which calls OnBindingContextChanged again with the same
            // object; that repeated set changes nothing, so the cycle stops there.
            bindableObject.BindingContext = newValue;
        }

        void InitUi(CompositeDisposable disposables)
        {
            this.WhenAnyObservable(x => x.ViewModel.UnifiedSearchViewModel.State)
                .Where(s => s != BaseUnifiedSearchViewModel.SearchState.Iddle).Subscribe(s => { IsExpanded = false; })
                .DisposeWith(disposables);

            var throttleDuration = Application.Current.FromResources<TimeSpan>(
                "FinderBackdropApplyFiltersCommandDelayDuration", default);
            // WhenAnyValue also emits the current value, so a page that is activated while
            // collapsed applies filters once. Repeated collapses inside the throttle window run
            // the command only once, on the main thread.
            this.WhenAnyValue(x => x.IsExpanded).Where(_ => !_).Select(_ => Unit.Default).Throttle(throttleDuration)
                .ObserveOn(RxApp.MainThreadScheduler).InvokeCommand(this, t => t.ViewModel.UnifiedSearchViewModel.ApplyFiltersCommand)
                .DisposeWith(disposables);
        }
    }
}
