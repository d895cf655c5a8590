using System;
using System.Linq;
using System.Reactive.Linq;
using ApplicationService.Xamarin.Forms.View;
using ApplicationService.Xamarin.Forms.View.Activator;
using Presentation.ViewModel.Issue.History;
using ReactiveUI;
using Splat;
using TalreRen.Forms.View.Base;
using ApplicationService.Navigation.Resolver;
using System.Reactive.Disposables;

namespace TalreRen.Forms.View.Issue.History
{
    public partial class IssueHistoryContentPage : BaseTabbedPage<IssueHistoryViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IssueHistoryContentPage"/> class.
        /// </summary>
        public IssueHistoryContentPage()
        {
            InitializeComponent();
        }

        /// <summary>Gets or sets the view activator resolver.</summary>
        /// <value>The view activator resolver.</value>
        public IViewActivatorResolver? ViewActivatorResolver { get; set; }

        /// <inheritdoc/>
        protected override void InitUi(CompositeDisposable disposables)
        {
            // The base setup runs first, even when the early return below skips adding tabs.
            base.InitUi(disposables);

            // as soon as we have a child, we can stop trying to add them to the container.
            if (Children.Count > 0)
            {
                // InitUi may run again on later activations; returning once any tab exists stops
                // the subscriptions from adding duplicate pages. The aggregated view model is
                // activated again for this activation scope.
                ViewModel?.IssueAggregatedHistoryViewModel?.Activator.Activate().DisposeWith(disposables);
                return;
            }

            // append the chronological view...
            this.WhenAnyValue(x => x.ViewModel!.IssueChronologicalHistoryViewModel)
               .Where(view => view is not null)
               .Subscribe(vm =>
               {
                   // Without a resolver the view model is ignored and no tab is created; the
                   // screen stays empty until a later value arrives after one is set.
                   if (ViewActivatorResolver is null)
                   {
                       return;
                   }

                   // ... try to resolve our tabbed page
                   if (ViewActivatorResolver.ResolveAndActivate(vm) is not XamarinPageViewActivator resolved || resolved.Page is null)
                   {
                       return;
                   }

                   var page = resolved.Page;

                   // if the new child is a navigation stack aware
                   // page we need to notify about the upcoming creation of the stack
                   var addingToStack = page as INavigationAwarePage;
                   // The will-be-added and added notifications must bracket Children.Add; a page
                   // that is not INavigationAwarePage is added without any notification.
                   addingToStack?.OnWillBeAddedToNavigationStack();
                   Children.Add(page);
                   addingToStack?.OnAddedToNavigationStack();

                   // now set the current visible page
                   this.CurrentPage = Children[0];
               })
               .DisposeWith(disposables);

            // load the first view as aggregated...
            this.WhenAnyValue(x => x.ViewModel!.IssueAggregatedHistoryViewModel)
               .Where(view => view is not null)
               .Subscribe(vm =>
               {
                   if (ViewActivatorResolver is null)
                   {
                       return;
                   }

                   // ... try to resolve our tabbed page
                   if (ViewActivatorResolver.ResolveAndActivate(vm) is not XamarinPageViewActivator resolved || resolved.Page is null)
                   {
                       return;
                   }

                   var page = resolved.Page;

                   // if the new child is a navigation stack aware
                   // page we need to notify about the upcoming creation of the stack
                   var addingToStack = page as INavigationAwarePage;
                   addingToStack?.OnWillBeAddedToNavigationStack();
                   // Inserting at index 0 keeps the aggregated view as the first tab, whichever of
                   // the two subscriptions fires first; the chronological page is appended with
                   // Add, so it ends up after it.
                   Children.Insert(0, page);
                   addingToStack?.OnAddedToNavigationStack();

                   // now set the current visible page
                   this.CurrentPage = Children[0];
                   // Only the aggregated view model is activated here, and its activation is tied
                   // to the page's disposables, so it is disposed together with the subscriptions
                   // when InitUi's scope ends.
                   vm.Activator.Activate().DisposeWith(disposables);
               })
               .DisposeWith(disposables);
        }
    }
}
