/*
 * A generic backdrop page that ties a typed view model to the Xamarin.Forms binding context and,
 * once activated, drives a unified search view model reached through an expression that the
 * subclass supplies. That expression is observed reactively. It reports whether a search is
 * running, and it collapses the backdrop whenever the search state leaves its default value.
 * Collapsing the backdrop runs the search view model's apply-filters command on the main thread,
 * after a throttle delay read from application resources. Setting ViewModel writes BindingContext,
 * and a BindingContext change writes ViewModel back, so either side can be set first.
 */
using System;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Presentation.ViewModel;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.UnifiedSearch;
using ReactiveUI;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;

namespace TalreRen.Forms.View.LinkField.Add
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
         "Usage",
         "CC0091:Use static method",
         Justification = "<Pending>")]
    public abstract class
        BaseLinkExistingItemBackdropContentPage<TViewModel, TItemViewModel, TUnifiedSearchViewModel> : BaseLinkExistingItemBackdropContentPage,
                                                                                                       IViewFor<TViewModel>
        where TViewModel : BaseLinkItemViewModel<TItemViewModel> where TItemViewModel : ActivableBaseViewModel where TUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        /// <summary>
        /// One-way property with a null default; its changed callback copies the new value into
        /// BindingContext.
        /// </summary>
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel),
                                    typeof(TViewModel),
                                    typeof(
                                        BaseLinkExistingItemBackdropContentPage<TViewModel, TItemViewModel, TUnifiedSearchViewModel>
                                    ),
                                    null,
                                    BindingMode.OneWay,
                                    null,
                                    OnViewModelChanged,
                                    null,
                                    null);

        /// <summary>
        /// Kept as an expression tree so WhenAnyValue can watch the property chain it names; it is
        /// compiled only when the apply-filters command must run.
        /// </summary>
        private readonly Expression<Func<
                                     BaseLinkExistingItemBackdropContentPage<
                                         TViewModel,
                                         TItemViewModel,
                                         TUnifiedSearchViewModel
                                     >,
                                     TUnifiedSearchViewModel
                                 >> _unifiedSearchViewModelExpression;

        /// <summary>
        /// The subclass passes a selector from this page to its search view model; activation
        /// subscriptions are registered before InitComponent and are disposed through the
        /// CompositeDisposable on deactivation.
        /// </summary>
        public BaseLinkExistingItemBackdropContentPage(
            Expression<Func<
                BaseLinkExistingItemBackdropContentPage<
                    TViewModel,
                    TItemViewModel,
                    TUnifiedSearchViewModel
                >,
                TUnifiedSearchViewModel
            >> unifiedSearchViewModelExpression) : base(false)
        {
            Title = "";
            _unifiedSearchViewModelExpression = unifiedSearchViewModelExpression;

            this.WhenActivated(d => {
                InitUi(d);
            });

            InitComponent();
        }

        /// <summary>
        /// Each read builds a new pipeline. A null search view model is skipped, and Switch drops
        /// the previous view model's State stream when the selection changes, so only the latest
        /// one counts.
        /// </summary>
        public override IObservable<bool> SearchInProgress =>
            this
               .WhenAnyValue(_unifiedSearchViewModelExpression)
               .Where(x => x != null)
               .Select(vm =>
                           vm
                              .WhenAnyObservable(x => x.State))
               .Switch()
               .Select(s => s == BaseUnifiedSearchViewModel.SearchState.InProgress);

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A context of any other type yields null through the cast.
            ViewModel = BindingContext as TViewModel;
        }

        private static void OnViewModelChanged(BindableObject bindableObject,
                                               object oldValue,
                                               object newValue)
        {
            // Setting the same value back does not loop, because a bindable property raises its
            // changed callback only when the value differs.
            bindableObject.BindingContext = newValue;
        }

        protected virtual void InitUi(CompositeDisposable disposables)
        {
            // Any state other than the enum's default value collapses the backdrop.
            this
               .WhenAnyValue(_unifiedSearchViewModelExpression)
               .Where(x => x != null)
               .Select(vm =>
                           vm
                              .WhenAnyObservable(x => x.State))
               .Switch()
               .Where(x => x != default(BaseUnifiedSearchViewModel.SearchState))
               .Subscribe(_ => IsExpanded = false)
               .DisposeWith(disposables);

            var duration =
                Application.Current.FromResources<TimeSpan>("FinderBackdropApplyFiltersCommandDelayDuration");

            // WhenAnyValue emits the current value on subscribe, and Throttle fires only after
            // IsExpanded stays false for the whole duration. For example, with 500 ms, collapses
            // at 0 ms and 300 ms give a single apply at 800 ms. ObserveOn returns from the timer
            // to the UI thread.
            this
               .WhenAnyValue(x => x.IsExpanded)
               .Where(x => !x)
               .Select(_ => Unit.Default)
               .Throttle(duration)
               .ObserveOn(RxApp.MainThreadScheduler)
               .Subscribe(_ => {
                              try
                              {
                                  // The selector is recompiled on each firing and read against the
                                  // current page state.
                                  var vm = _unifiedSearchViewModelExpression.Compile()(this);

                                  if (vm is null)
                                  {
                                      return;
                                  }

                                  // InvokeCommand executes the command only while its CanExecute
                                  // is true.
                                  Observable
                                     .Return(Unit.Default)
                                     .InvokeCommand(vm.ApplyFiltersCommand);
                              }
                              catch
                              {
                                  // ignored
                              }
                          })
               .DisposeWith(disposables);
        }
    }
}
