/*
 * Hosts a finder view model on a backdrop page and ties the backdrop's expanded state to its
 * unified search. The ViewModel bindable property and BindingContext are kept in step, so either
 * can be set. On activation, any non-default search state collapses the backdrop. Each collapse,
 * after a throttle delay read from application resources, runs the search view model's
 * apply-filters command on the main thread. SearchInProgress lets the base page observe whether a
 * search is running.
 */
#region

#endregion

namespace TalreRen.Forms.View.Finder
{
    #region

    using System;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using FFImageLoading.Forms;
    using FFImageLoading.Svg.Forms;
    using Forms.Extensions;
    using Forms.View.Base;
    using Forms.View.UnifiedSearch;
    using Presentation.ViewModel.Finder;
    using Presentation.ViewModel.UnifiedSearch;
    using ReactiveUI;
    using TalreRen.Toolkit.XF.Controls;
    using TalreRen.Toolkit.XF.Extensions;
    using Unit = System.Reactive.Unit;
    using Xamarin.Forms;

    #endregion

    public class BaseFinderBackdropContentPage<TViewModel, TItem, TUnifiedSearchViewModel> :
        BaseFinderBackdropContentPage, IViewFor<TViewModel>
        where TViewModel : BaseFinderViewModel<TItem, TUnifiedSearchViewModel>
        where TUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        public BaseFinderBackdropContentPage()
        {
            Title = "";

            // InitUi runs on each activation, and its subscriptions are disposed on deactivation
            // through the supplied CompositeDisposable.
            this.WhenActivated(
                d => { InitUi(d); }
            );
        }

        /// <summary>
        /// Emits true only while the state is InProgress, and follows a replaced ViewModel or
        /// search view model.
        /// </summary>
        public override IObservable<bool> SearchInProgress =>
            this.WhenAnyObservable(x => x.ViewModel.UnifiedSearchViewModel.State).Select(s =>
                s == BaseUnifiedSearchViewModel.SearchState.InProgress);

        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(TViewModel),
                typeof(BaseBackdropContentPage<TViewModel>),
                propertyChanged: OnViewModelChanged, defaultBindingMode: BindingMode.OneWay);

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
            // A binding context that is not a TViewModel sets ViewModel to null.
            ViewModel = BindingContext as TViewModel;
        }

        private static void OnViewModelChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            // Mirrors the property into BindingContext so that bindings in the page see the same
            // view model.
            bindableObject.BindingContext = newValue;
        }

        private void InitUi(CompositeDisposable disposables)
        {
            // The default state is filtered out, so the initial state does not collapse the panel.
            this.WhenAnyObservable(x => x.ViewModel.UnifiedSearchViewModel.State)
                .Where(s => s != default(BaseUnifiedSearchViewModel.SearchState))
                .Subscribe(a => { IsExpanded = false; })
                .DisposeWith(disposables);

            // TimeSpan.Zero is the fallback value passed to the resource lookup.
            var searchFilterPanelCommandDelayDuration =
                Application.Current.FromResources(
                    "FinderBackdropApplyFiltersCommandDelayDuration", TimeSpan.Zero);
            // Throttle forwards only the last collapse in a burst: with a 300 ms delay, collapses
            // at 0 ms and 200 ms apply filters once, at 500 ms.
            this
                .WhenAnyValue(x => x.IsExpanded)
                .Where(x => !x)
                .Select(_ => Unit.Default)
                .Throttle(searchFilterPanelCommandDelayDuration)
                .ObserveOn(RxApp.MainThreadScheduler)
                .InvokeCommand(this, t => t.ViewModel.UnifiedSearchViewModel.ApplyFiltersCommand)
                .DisposeWith(disposables);
        }
    }
}
