/*
 * Registers the plan viewer's view models, and the factory delegates that build them, with the
 * Autofac container. Most registrations resolve Autofac's generated Func factories inside the
 * registration lambda. They then return a closure that pairs a delegate or decorator with the view
 * model on each call, so callers get one factory that hides the two-step construction. Named
 * registrations let consumers choose between variants that share a result type, such as plain or
 * selection lists of process and issue summaries. The search view model gets hand-built input
 * method stacks, and each resolved drawing view model delegate is wrapped in an image downsampling
 * decorator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using ApplicationService.Contract.Media.NFC;
using ApplicationService.Contract.Navigation;
using Autofac;
using Autofac.Core;
using Business.Contract.Model.Category;
using Business.Contract.Model.Resource;
using Common.Caching.Contract;
using Common.Contract.Storage;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Extractor;
using Presentation.Contract.Service.Resource;
using Presentation.Implementation.Presentation.Extractor;
using Presentation.Implementation.Presentation.Formatter.NFC;
using Presentation.Implementation.Presentation.ViewModel.Common.InputMethod;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Add;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Common.InputMethod;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.Issue.Summary;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Process.Summary;
using Presentation.ViewModel.Resource;
using PlanViewerDrawingViewModel = Presentation.ViewModel.PlanViewer.ItemViewModel.PlanViewerDrawingViewModel;
using PlanViewerNavigationService = Presentation.Implementation.Presentation.ViewModel.PlanViewer.PlanViewerNavigationService;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Only adds registrations to the builder; nothing is resolved here. The lambdas below run
        /// later, when a consumer resolves the registered service, so the c they receive is the
        /// resolving context at that moment.
        /// </summary>
        private void LoadPlanViewerViewModels(ContainerBuilder builder)
        {
            // Registered only as its concrete type. This also lets Autofac generate the
            // Func<IDrawingContext, Func<IResource, ResourceViewModel>,
            // PlanViewerDrawingViewModel> resolved further down, with Autofac matching the Func
            // arguments to constructor parameters by type.
            builder.RegisterType<PlanViewerDrawingViewModel>();
            // Only the constructor parameter of type Func<PlanViewerFilterViewModel,
            // PlanViewerControlViewModel> is supplied here; all other parameters are resolved
            // normally. The value lambda runs each time a PlanViewerViewModel is constructed.
            builder.RegisterType<PlanViewerViewModel>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>),
                    (p, c) =>
                    {
                        // The factories are resolved now and the closure captures them rather than
                        // c, since Autofac's generated Func delegates stay usable after resolution
                        // while c is only valid during it.
                        Func<IDrawingContext, Func<IResource, ResourceViewModel>, PlanViewerDrawingViewModel> planViewerDrawingViewModelFactory = c.Resolve<Func<IDrawingContext, Func<IResource, ResourceViewModel>, PlanViewerDrawingViewModel>>();
                        // Named factory, so drawing view models built for the control get this
                        // resource view model factory instead of the unnamed Func<IResource,
                        // ResourceViewModel> registration.
                        Func<IResource, ResourceViewModel> snackbarWarningPlaceholderProviderResourceViewModelFactory = c.ResolveNamed<Func<IResource, ResourceViewModel>>("SnackbarWarningPlaceholderProviderResourceViewModelFactory");
                        // Takes two factories: one for drawing view models given only a drawing
                        // context, and one for control delegates given a navigation component and
                        // a controller.
                        Func<Func<IDrawingContext, PlanViewerDrawingViewModel>, Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>, PlanViewerControlViewModel> planViewerControlViewModelFactory = c.Resolve<Func<Func<IDrawingContext, PlanViewerDrawingViewModel>, Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>, PlanViewerControlViewModel>>();
                        Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate> delegateFactory = c.Resolve<Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>>();
                        // Combines an existing control delegate with a filter view model and
                        // returns the combined delegate.
                        Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate> delegateDecorator = c.Resolve<Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate>>();
                        // Each call builds a new control view model bound to the given filter view
                        // model.
                        return (Func<PlanViewerFilterViewModel, PlanViewerControlViewModel>)(filterVM =>
                        {
                            // Fixes the second argument of the drawing view model factory, turning
                            // it into the single-argument Func<IDrawingContext,
                            // PlanViewerDrawingViewModel> the control view model factory expects.
                            return planViewerControlViewModelFactory(d => planViewerDrawingViewModelFactory(d, snackbarWarningPlaceholderProviderResourceViewModelFactory), (ns, pvc) =>
                            {
                                // The plain delegate is built first and then decorated, so the
                                // control view model only receives the filter-aware wrapper. For
                                // filter F, a call with (ns, pvc) returns
                                // delegateDecorator(delegateFactory(ns, pvc), F).
                                IPlanViewerControlDelegate a = delegateFactory(ns, pvc);
                                return delegateDecorator(a, filterVM);
                            });
                        });
                    }));
            // PlanViewerNavigationService is exposed as its interface, the one shared instance of
            // its scope. The lambda resolves the concrete type, which has its own registration
            // elsewhere, so this one is not registered as the concrete type and does not resolve itself.
            builder.Register<Contract.Service.PlanViewer.IPlanViewerNavigationService>(c => c.Resolve<PlanViewerNavigationService>());

            // The two IInputMethod<string> parameters are matched by constructor parameter name as
            // well as type, so renaming either parameter stops its match here. The search filter
            // stack combines typed text, barcodes of all formats passed through unchanged, and NFC
            // tags run through the payload formatter. Its non-persistent delegate gets a selector
            // returning the first method that is not an ITextInputMethod, which with this array
            // order is the barcode scanner. The location stack extracts URIs from barcodes and NFC
            // tags. Its persistent delegate gets string storage, the key PlanViewerLocationSearch,
            // and a predicate rejecting TextInputMethod instances.
            builder.RegisterType<PlanViewerSearchViewModel>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IInputMethod<string>) && p.Name == "searchFilterInputMethod",
                    (p, c) => new CompositeInputMethodManager<string>(new IInputMethod<string>[]
                        {
                            new TextInputMethod(null),
                            new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), new PassThroughDataExtractor<string>(), ApplicationService.Contract.Media.BarcodeFormat.All, null, null),
                            new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), new SelectFirstMatchingExtractorComposite<INFCTag, string>(new IDataExtractor<INFCTag, string>[]
                                {
                                    new FormattingDataExtractor<INFCTag>(c.Resolve<NFCTagPayloadFormatter>()),
                                }, MatchingStrategy.Any, MatchingStrategy.Any), null, null, null)
                        }, new NonPersistentInputMethodManagerDelegate<string>(inputs => inputs.FirstOrDefault(x => !(x is ITextInputMethod))))))
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IInputMethod<string>) && p.Name == "searchLocationFromUriInputMethod",
                    (p, c) => new CompositeInputMethodManager<string>(new IInputMethod<string>[]
                        {
                            new TextInputMethod(null),
                            new BarcodeScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<ApplicationService.Contract.Media.IBarcodeScanningService>(), new UriStringDataExtractor(), ApplicationService.Contract.Media.BarcodeFormat.All, null, null),
                            new NFCTagScannerInputMethod<string>(c.Resolve<IErrorTracker>(), c.Resolve<INFCScanningService>(), c.Resolve<Presentation.Implementation.Presentation.Extractor.NFC.NFCTagUriDataExtractor>(), null, null, null)
                        }, new PersistentInputMethodManagerDelegate<string>(c.Resolve<IStorageService<string, string>>(), "PlanViewerLocationSearch", m => !(m is TextInputMethod)))))
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(Func<IResource, ResourceViewModel>),
                    (p, c) =>
                    {
                        // The Func<IResource, ResourceViewModel> constructor parameter is served
                        // by the thumbnail factory, so resources in search get
                        // ThumbnailResourceViewModel instances.
                        Func<IResource, ThumbnailOptions?, ThumbnailResourceViewModel> f = c.Resolve<Func<IResource, ThumbnailOptions?, ThumbnailResourceViewModel>>();
                        // Built once per resolution and shared by every call of the returned
                        // lambda, so each thumbnail is requested with the same 300 by 300 size.
                        ThumbnailOptions? options = ThumbnailOptions.From(new Size(300, 300));
                        // Adapts the two-argument thumbnail factory to the one-argument shape,
                        // returning its result as a ResourceViewModel.
                        return (Func<IResource, ResourceViewModel>)(r => f(r, options));
                    }));

            // Named factory that builds the select-item-to-add view model for a location context,
            // with that view model's delegate decorated by the same location.
            builder.Register(c =>
                {
                    // Autofac-generated factory; the location context is passed where it expects
                    // an IDrawingContext.
                    Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, IPlanViewerSelectItemToAddViewModelDelegate, PlanViewerSelectItemToAddViewModel> factory = c.Resolve<Func<IDrawingContext, IObserver<PlanViewerItemToAddSelectionResult>, IPlanViewerSelectItemToAddViewModelDelegate, PlanViewerSelectItemToAddViewModel>>();
                    // Invoked on each call of the returned lambda rather than once, so every view
                    // model gets a delegate resolved for it.
                    Func<IPlanViewerSelectItemToAddViewModelDelegate> delegateFactory = c.Resolve<Func<IPlanViewerSelectItemToAddViewModelDelegate>>();
                    return (Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel>)((locationContext, o) =>
                    {
                        // The location context is used twice: as the view model's drawing context,
                        // and inside the decorator that wraps the freshly resolved delegate.
                        return factory(locationContext, o, new PlanViewerSelectItemToAddToLocationViewModelDelegateDecorator(delegateFactory(), locationContext));
                    });
                })
                .Named<Func<ILocationContext, IObserver<PlanViewerItemToAddSelectionResult>, PlanViewerSelectItemToAddViewModel>>("PlanViewerSelectItemToAddViewModelRootLocationContextFactory");

            // Applies to each IPlanViewerDrawingViewModelDelegate resolved from the container.
            // TypedParameter.From uses the static type of instance, so it fills the decorator's
            // IPlanViewerDrawingViewModelDelegate parameter with the inner delegate. The
            // IFileCache parameter gets the cache named DrawingImageCache instead of the default
            // one.
            builder.RegisterDecorator<IPlanViewerDrawingViewModelDelegate>((context, parameters, instance) => context.Resolve<ImageDownsamplingPlanViewerDrawingViewModelDelegateDecorator>(TypedParameter.From(instance), new ResolvedParameter(
                    (p, _) => p.ParameterType == typeof(IFileCache), (_, c) => c.ResolveNamed<IFileCache>("DrawingImageCache"))));

            // Named factory for a plain process summary list: it builds a list delegate from the
            // navigation service and the summaries, then builds the list view model from that
            // delegate. The four registrations after it follow the same two-step shape.
            builder.Register(
                    c =>
                    {
                        Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel> factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel>>();
                        Func<INavigationService, IEnumerable<ProcessSummaryViewModel>, ProcessSummaryListViewModelDelegate> delegateFactory = c.Resolve<Func<INavigationService, IEnumerable<ProcessSummaryViewModel>, ProcessSummaryListViewModelDelegate>>();
                        // Callers must pass a ReadOnlyObservableCollection, even though the
                        // delegate factory only asks for an IEnumerable.
                        return (Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, ProcessSummaryListViewModel>)((ns, summaries) =>
                        {
                            // The delegate is built first because the list view model factory
                            // takes it as a constructor argument.
                            ProcessSummaryListViewModelDelegate a = delegateFactory(ns, summaries);
                            return factory(ns, a);
                        });
                    })
                .Named<Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, ProcessSummaryListViewModel>>(
                    "PlanViewerProcessSummaryListViewModelFactory");

            // Selection variant: the observer goes to the delegate, not to the list view model,
            // which only receives the navigation service and the delegate.
            builder.Register(
                    c =>
                    {
                        Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel> factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel>>();
                        Func<INavigationService, IEnumerable<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSelectionProcessSummaryListViewModelDelegate> delegateFactory = c.Resolve<Func<INavigationService, IEnumerable<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSelectionProcessSummaryListViewModelDelegate>>();
                        return (Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSummaryListViewModel>)((ns, summaries, obs) =>
                        {
                            ProcessSelectionProcessSummaryListViewModelDelegate a = delegateFactory(ns, summaries, obs);
                            return factory(ns, a);
                        });
                    })
                    .Named<Func<INavigationService, ReadOnlyObservableCollection<ProcessSummaryViewModel>, IObserver<ProcessSummaryViewModel>, ProcessSummaryListViewModel>>(
                    "PlanViewerProcessSummaryProcessSelectionProcessSelectionListViewModelFactory");

            // Location detail variant: takes a location context and a subcategory instead of a
            // summary collection, and its observer is typed for (context, subcategory) pairs.
            builder.Register(
                    c =>
                    {
                        Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel> factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<ProcessSummaryViewModel>, ProcessSummaryListViewModel>>();
                        Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext, ISubcategory)>, LocationDetailProcessSummaryListViewModelDelegate> delegateFactory = c.Resolve<Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext, ISubcategory)>, LocationDetailProcessSummaryListViewModelDelegate>>();
                        return (Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext, ISubcategory)>, ProcessSummaryListViewModel>)((ns, ctx, subcategory, obs) =>
                        {
                            LocationDetailProcessSummaryListViewModelDelegate a = delegateFactory(ns, ctx, subcategory, obs);
                            return factory(ns, a);
                        });
                    })
                .Named<Func<INavigationService, ILocationContext, ISubcategory, IObserver<(ILocationContext, ISubcategory)>, ProcessSummaryListViewModel>>(
                    "ContextProcessSummaryListViewModelFactory");

            // Issue counterpart of the plain process summary list factory, built the same way from
            // an issue list delegate.
            builder.Register(
                    c =>
                    {
                        Func<INavigationService, IItemSummaryListViewModelDelegate<IssueSummaryViewModel>, IssueSummaryListViewModel> factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<IssueSummaryViewModel>, IssueSummaryListViewModel>>();
                        Func<INavigationService, IEnumerable<IssueSummaryViewModel>, IssueSummaryListViewModelDelegate> delegateFactory = c.Resolve<Func<INavigationService, IEnumerable<IssueSummaryViewModel>, IssueSummaryListViewModelDelegate>>();
                        return (Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IssueSummaryListViewModel>)((ns, summaries) =>
                        {
                            IssueSummaryListViewModelDelegate a = delegateFactory(ns, summaries);
                            return factory(ns, a);
                        });
                    })
                .Named<Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IssueSummaryListViewModel>>(
                    "PlanViewerIssueSummaryListViewModelFactory");

            // Issue counterpart of the process selection factory; here too the observer goes only
            // to the delegate.
            builder.Register(
                    c =>
                    {
                        Func<INavigationService, IItemSummaryListViewModelDelegate<IssueSummaryViewModel>, IssueSummaryListViewModel> factory = c.Resolve<Func<INavigationService, IItemSummaryListViewModelDelegate<IssueSummaryViewModel>, IssueSummaryListViewModel>>();
                        Func<INavigationService, IEnumerable<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSelectionIssueSummaryListViewModelDelegate> delegateFactory = c.Resolve<Func<INavigationService, IEnumerable<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSelectionIssueSummaryListViewModelDelegate>>();
                        return (Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSummaryListViewModel>)((ns, summaries, obs) =>
                        {
                            IssueSelectionIssueSummaryListViewModelDelegate a = delegateFactory(ns, summaries, obs);
                            return factory(ns, a);
                        });
                    })
                .Named<Func<INavigationService, ReadOnlyObservableCollection<IssueSummaryViewModel>, IObserver<IssueSummaryViewModel>, IssueSummaryListViewModel>>(
                    "PlanViewerIssueSummaryIssueSelectionListViewModelFactory");
        }
    }
}
