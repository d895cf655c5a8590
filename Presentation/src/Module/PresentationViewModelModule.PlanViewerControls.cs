/*
 * Registers with Autofac the side menu providers, the project launch pad view models, a date
 * formatter and several factory delegates that each build a PlanViewerControlViewModel. The
 * factories cover a viewer fixed on one issue, one fixed on one process, and two location pickers.
 * Each factory builds its own control delegate. It then resolves the view model with typed
 * parameters: a delegate factory that returns that prebuilt delegate, and a navigation service.
 * Lifetimes are tied to tagged scopes (App, User, Project). Registration order does not matter,
 * because every lambda runs only at resolve time.
 */
using Autofac;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad;
using Presentation.Implementation.Presentation.ViewModel.Project.LaunchPad.Shortcut;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Project.LaunchPad.Shortcut;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Presentation.ViewModel.Picker.Location;
using Autofac.Core;
using Common.Drawing;
using Presentation.Implementation.Presentation.Formatter.DateTime;
using DynamicData;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Contract.Context;
using Presentation.Contract.Provider;
using Presentation.Implementation.Business;
using Presentation.Implementation.Presentation.Provider;
using Presentation.Implementation.Presentation.ViewModel.Menu;
using Presentation.Extension;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.Common.LocalNavigation;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.Menu;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Service.Drawing;
using EntitySynchronizer.Contract.Entity;
using Presentation.Extension.Entity.Drawing;
using Presentation.ViewModel.PlanViewer.Filter;
using Presentation.ViewModel.PlanViewer.ItemViewModel;
using NavigationAction = Presentation.Contract.Service.PlanViewer.Action;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Only adds registrations to the builder; nothing is resolved or constructed while this
        /// method runs.
        /// </summary>
        private void LoadPlanViewerControls(ContainerBuilder builder)
        {
            // InstancePerMatchingLifetimeScope gives one instance per User-tagged scope, shared by
            // its child scopes; resolving from a scope with no User-tagged ancestor fails in
            // Autofac.
            builder.RegisterType<SupportMenuItemsProvider>().AsSelf().InstancePerMatchingLifetimeScope(ContainerLifetime.User);
            builder.RegisterType<ToolsMenuItemsProvider>().AsSelf().InstancePerMatchingLifetimeScope(ContainerLifetime.User);
            // Any constructor parameter of type Func<string> gets a delegate bound to the
            // AppVersionProvider resolved when the provider is built, so the version text is
            // produced each time the delegate is invoked.
            builder.RegisterType<AboutMenuItemsProvider>().AsSelf().WithParameter((p, c) => p.ParameterType == typeof(Func<string>), (p, c) => new Func<string>(c.Resolve<AppVersionProvider>().GetHumanReadableAppVersion)).InstancePerMatchingLifetimeScope(ContainerLifetime.User);
            builder.RegisterType<SignoutMenuItemsProvider>().AsSelf().InstancePerMatchingLifetimeScope(ContainerLifetime.User);

            

            // The placement mode is read from the feature flag once, when the view model is built.
            builder.RegisterType<PlanViewerControlViewModel>().AsSelf()
                .WithParameter((p, c) => p.ParameterType == typeof(IObservable<PlanViewerControlViewModel.PlacementMode>), (_, c) => Observable.Return(c.Resolve<IFeatureFlagProvider>().PlanViewerTapPlacementEnabled ? PlanViewerControlViewModel.PlacementMode.DragAndTap : PlanViewerControlViewModel.PlacementMode.Drag));
            // One navigation service per User scope; the issue and process viewer factories below
            // each wrap this same instance in a new replay decorator.
            builder.RegisterType<PlanViewerNavigationService>().AsSelf().InstancePerMatchingLifetimeScope(ContainerLifetime.User);

            // No lifetime is set, so Autofac builds a new instance on each resolve, with the same
            // version-text delegate as the About provider.
            builder
                .RegisterType<ShortcutItemViewModel>()
                .AsSelf()
                .WithParameter((p, c) => p.ParameterType == typeof(Func<string>), (p, c) => new Func<string>(c.Resolve<AppVersionProvider>().GetHumanReadableAppVersion));

            // Launch pad state lives for the open project and is discarded with the Project scope.
            builder
                .RegisterType<ProjectLaunchPadViewModel>()
                .AsSelf()
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // Registered as itself so the lazy decorator below can obtain the concrete delegate.
            builder
                .RegisterType<ProjectLaunchPadViewModelDelegate>()
                .AsSelf()
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);
            // Consumers asking for IProjectLaunchPadViewModelDelegate receive the decorator, built
            // from the lazyInstance handed in by RegisterLazyDecorator; both share the Project
            // lifetime.
            builder
                .RegisterLazyDecorator<IProjectLaunchPadViewModelDelegate, ProjectLaunchPadViewModelDelegate, LazyProjectLaunchPadViewModelDelegateDecorator>(lazyInstance => new LazyProjectLaunchPadViewModelDelegateDecorator(lazyInstance))
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // The predicate matches every string-typed constructor parameter, so each one receives
            // "M"; a single formatter is shared per App scope.
            builder
                .RegisterType<DateFormatter>()
                .AsSelf()
                .As<IDateFormatter>()
                .WithParameter((p, c) => p.ParameterType == typeof(string), (_, c) => "M")
                .InstancePerMatchingLifetimeScope(ContainerLifetime.App);
            
            // Menu item providers are wrapped lazily. The provider, its decorator and the menu item
            // providers it takes live in the User scope: the project list shows the menu with no
            // project open.
            builder
                .RegisterType<MainSideMenuItemProvider>()
                .AsSelf()
                .WithParameter((p, c) => p.ParameterType == typeof(IEnumerable<IMenuItemsProvider>), (p, c) => new IMenuItemsProvider[] {
                    c.Resolve<PasscodeGeneratorMenuItemsProvider>(),
                    c.Resolve<SupportMenuItemsProvider>(),
                    c.Resolve<ToolsMenuItemsProvider>(),
                    c.Resolve<AboutMenuItemsProvider>(),
                    c.Resolve<SignoutMenuItemsProvider>()
                })
                .InstancePerMatchingLifetimeScope(ContainerLifetime.User);
            // Asking for IMenuItemProvider yields the lazy decorator around the User-scoped
            // MainSideMenuItemProvider.
            builder
                .RegisterLazyDecorator<IMenuItemProvider, MainSideMenuItemProvider, LazyMenuItemProviderDecorator>(lazyInstance => new LazyMenuItemProviderDecorator(lazyInstance))
                .InstancePerMatchingLifetimeScope(ContainerLifetime.User);

            // Resolved inside the MainSideMenuItemProvider parameter lambda above, so it must stay
            // registered as itself with a lifetime that lives at least as long as the User scope.
            builder
                .RegisterType<PasscodeGeneratorMenuItemsProvider>()
                .AsSelf()
                .InstancePerMatchingLifetimeScope(ContainerLifetime.User);

            
            // The Func itself is shared per Project scope, but each call builds a new filtering
            // decorator around the given delegate and filter view model.
            builder
                .Register(c => new Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate>((d, filterVM) => {
                    return new FilteringPlanViewerControlDelegateDecorator(d, filterVM);
                }))
                .As<Func<IPlanViewerControlDelegate, PlanViewerFilterViewModel, IPlanViewerControlDelegate>>()
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);
            
            // The context c passed to Register is only valid during this lambda, so an
            // IComponentContext is resolved from it and captured for the returned factory to use
            // later.
            builder
                .Register(c => {
                    var componentContext = c.Resolve<IComponentContext>();
                    // Each call yields a new view model bound to one issue; callers can invoke it
                    // many times within the project.
                    return new Func<IIssueContext, PlanViewerControlViewModel>(issueContext => {
                        // A fresh decorator per viewer, so each viewer has its own wrapper over
                        // the shared User-scoped service.
                        IPlanViewerNavigationService planViewerNavigationService = new ReplayPlanViewerNavigationServiceDecorator(componentContext.Resolve<PlanViewerNavigationService>());

                        // A single-element sequence that emits once and completes, so the viewer
                        // shows exactly the issue's own location.
                        var locations = Observable.Return(new ILocationContext[] { issueContext });

                        // Each emission of the drawing's issues is narrowed to the one issue whose
                        // Id matches the context. An emission without that issue (deleted, or moved
                        // off the drawing while this viewer is open) is skipped, so the viewer keeps
                        // the issue as it last showed it.
                        var issues = componentContext.Resolve<IDrawingService>()
                            .ObserveIssues(issueContext.Drawing)
                            .Where(aggs => aggs.Any(x => x.Issue.Id == issueContext.Issue.Id))
                            .Select(aggs => aggs.FirstOrDefault(x => x.Issue.Id == issueContext.Issue.Id).ToIssueWithStatusContext())
                            .Do(ctx => planViewerNavigationService.NavigateTo(ctx.Drawing, ctx.Location, ctx.Issue, NavigationAction.Center))
                            .Select(ctx => new[] { ctx });

                        // The Where filter guarantees a match, so FirstOrDefault never yields
                        // default there. The Do step runs for each emission that reaches a
                        // subscriber, so every update to the issue re-centers the viewer on it.
                        // The delegate only carries the drawing, locations and issues set here.
                        IPlanViewerControlDelegate controlDelegate = new StaticPlanViewerControlDelegate {
                            Drawing = issueContext,
                            Locations = locations,
                            Issues = issues
                        };

                        // The delegate factory ignores both of its arguments and returns the
                        // prebuilt delegate. The placement mode still comes from the registration
                        // of PlanViewerControlViewModel. Because that registration sets no
                        // lifetime, each call gets a new view model.
                        return componentContext.Resolve<PlanViewerControlViewModel>(
                            TypedParameter.From<Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>>((lcns, d) => controlDelegate),
                            TypedParameter.From(planViewerNavigationService),
                            TypedParameter.From<PlanViewerItemViewModelOptions?>(PlanViewerItemViewModelOptions.From(true, true, true))
                        );
                    });
                })
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // Registered per Project scope like the issue factory; only the observed stream and
            // key differ.
            builder
                .Register(c => {
                    var componentContext = c.Resolve<IComponentContext>();
                    return new Func<IProcessContext, PlanViewerControlViewModel>(processContext => {
                        // Mirrors the single-issue viewer above, keyed on the process Id instead
                        // of the issue Id. An emission without the process is skipped in the same
                        // way.
                        IPlanViewerNavigationService planViewerNavigationService = new ReplayPlanViewerNavigationServiceDecorator(componentContext.Resolve<PlanViewerNavigationService>());

                        // As with the issue viewer, one location that emits once and completes.
                        var locations = Observable.Return(new ILocationContext[] { processContext });

                        // As above, the Where guarantees FirstOrDefault finds the process, and
                        // each emission re-centers the viewer on it through the decorator.
                        var processes = componentContext.Resolve<IDrawingService>()
                            .ObserveProcesses(processContext.Drawing)
                            .Where(aggs => aggs.Any(x => x.Process.Id == processContext.Process.Id))
                            .Select(aggs => aggs.FirstOrDefault(x => x.Process.Id == processContext.Process.Id).ToProcessWithStatusContext())
                            .Do(ctx => planViewerNavigationService.NavigateTo(ctx.Drawing, ctx.Location, ctx.Process, NavigationAction.Center))
                            .Select(ctx => new[] { ctx });

                        // Only Processes is set; the Issues stream stays at whatever
                        // StaticPlanViewerControlDelegate defaults it to.
                        IPlanViewerControlDelegate controlDelegate = new StaticPlanViewerControlDelegate {
                            Drawing = processContext,
                            Locations = locations,
                            Processes = processes
                        };

                        // Same item options as the issue viewer, passed as a nullable typed
                        // parameter so the type matches the constructor parameter.
                        return componentContext.Resolve<PlanViewerControlViewModel>(
                            TypedParameter.From<Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>>((lcns, d) => controlDelegate),
                            TypedParameter.From(planViewerNavigationService),
                            TypedParameter.From<PlanViewerItemViewModelOptions?>(PlanViewerItemViewModelOptions.From(true, true, true))
                        );
                    });
                })
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // Location picker factory: the caller supplies the navigation service, which is used
            // as is, without a replay decorator.
            builder
                .Register(c => {
                    var componentContext = c.Resolve<IComponentContext>();
                    // locationResolver maps a drawing to the location contexts to offer, and
                    // chosen locations are pushed to locationSelectionObserver.
                    return new Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, IObservableList<ILocationContext>>, IObserver<ILocation>, PlanViewerControlViewModel>((pickerOptions, pvns, locationResolver, locationSelectionObserver) => {
                        // Built once per factory call, so each picker viewer owns its delegate;
                        // AllowDrillDownNavigation is read from the options at that moment.
                        IPlanViewerControlDelegate controlDelegate = new LocationSelectionPlanViewerControlDelegate(
                            componentContext.Resolve<IDrawingService>(),
                            locationResolver,
                            locationSelectionObserver,
                            pvns,
                            pickerOptions.AllowDrillDownNavigation);

                        // No item options are passed here, unlike the issue and process viewers.
                        return componentContext.Resolve<PlanViewerControlViewModel>(
                            TypedParameter.From<Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>>((lcns, a) => controlDelegate),
                            TypedParameter.From(pvns)
                        );
                    });
                })
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // Same as the location picker above, except that the observer also receives an
            // optional point with the chosen location.
            builder
                .Register(c => {
                    var componentContext = c.Resolve<IComponentContext>();
                    // The point is nullable, so a selection may carry a location without
                    // coordinates.
                    return new Func<ILocationPickerOptions, IPlanViewerNavigationService, Func<IDrawing, IObservableList<ILocationContext>>, IObserver<(ILocation, PointD?)>, PlanViewerControlViewModel>((pickerOptions, pvns, locationResolver, locationAndCoordinatesSelectionObserver) => {
                        // Typed as the concrete class through var, but handed to the view model
                        // only through the delegate factory below.
                        var controlDelegate = new LocationAndCoordinatesSelectionPlanViewerControlDelegate(
                            componentContext.Resolve<IDrawingService>(),
                            locationResolver,
                            locationAndCoordinatesSelectionObserver,
                            pvns,
                            pickerOptions.AllowDrillDownNavigation);

                        // As in the plain picker, no item options are passed and the caller's
                        // navigation service is used directly.
                        return componentContext.Resolve<PlanViewerControlViewModel>(
                            TypedParameter.From<Func<ILocalNavigationComponentWithNavigationService, IPlanViewerController, IPlanViewerControlDelegate>>((lcns, a) => controlDelegate),
                            TypedParameter.From(pvns)
                        );
                    });
                })
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // Reachable only by resolving with the "fm-no-drag" key; its predicate returns true
            // for every input, the same as the default manager's.
            builder.Register(c => new LambdaPlanViewerFeatureManager(_ => true))
                .Keyed<IPlanViewerFeatureManager>("fm-no-drag")
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);

            // The default manager enables every feature, as the plan viewer control delegate does.
            builder.Register<IPlanViewerFeatureManager>(c => new LambdaPlanViewerFeatureManager(_ => true))
                .InstancePerMatchingLifetimeScope(ContainerLifetime.Project);
        }
    }
}
