/*
 * Registers with Autofac the picker view models and the factory delegates that build them from
 * caller arguments. Most factories follow one pattern. Each call resolves a per-call delegate, or
 * wraps the container's default delegate in a decorator, using the caller's arguments. It then
 * resolves the picker with that delegate bound to its interface type, along with the caller's
 * options. The issue and process unified search view models receive filter providers wrapped in an
 * interceptor and a lazily built, file-backed filter state persister. Drawing location pickers get
 * the plan viewer navigation service wrapped in a replay decorator, and team and user pickers get
 * their option sorters by parameter type.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Autofac;
using Autofac.Core;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence;
using Presentation.ViewModel.UnifiedSearch.Persistence;
using Presentation.Contract.Sorter;
using Business.Contract.Model.Category;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.User;
using Presentation.Contract.Service.PlanViewer;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Item.Profile;
using Presentation.ViewModel.Picker.Location;
using Presentation.ViewModel.Picker.Team;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Implementation.Presentation.ViewModel.Picker.Item.Profile;
using Presentation.Implementation.Presentation.ViewModel.Picker.Location;
using Presentation.Implementation.Presentation.ViewModel.Picker.Team;
using Presentation.Implementation.Presentation.ViewModel.Picker.User;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.Contract.Service.Document;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Adds the picker registrations to the builder; they take effect only once the builder is
        /// built into a container.
        /// </summary>
        private void LoadPickers(ContainerBuilder builder)
        {
            // Supplies the issue picker's constructor parameter of this exact Func type with a
            // hand-built factory. The search view model it creates therefore receives the issue
            // finder filter provider wrapped with the caller's filter decorator.
            builder
            .RegisterType<Presentation.ViewModel.Picker.Issue.IssuePickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>),
                (p, c) =>
                {
                    // The context passed to a registration lambda is valid only during that
                    // resolve. A lasting IComponentContext is resolved here so the returned
                    // factory can use it on later calls.
                    IComponentContext ic = c.Resolve<IComponentContext>();
                    return new Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>((ISubcategory subcategoryFilter, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>> filterDecorator, IIssueUnifiedSearchViewModelDelegate d) =>
                    {
                        // The filter provider is resolved on each factory call and paired with
                        // that call's filterDecorator in a new interceptor, so each created view
                        // model gets its own decorator.
                        IssueFinderUnifiedSearchFilterProvider filterProvider = ic.Resolve<IssueFinderUnifiedSearchFilterProvider>();
                        // Both arguments are bound by their interface types, because
                        // TypedParameter matches a constructor parameter only when the declared
                        // type equals the given type exactly.
                        return ic.Resolve<IssueUnifiedSearchViewModel>(
                            TypedParameter.From<IIssueUnifiedSearchViewModelDelegate>(d),
                            TypedParameter.From<Presentation.ViewModel.UnifiedSearch.IUnifiedSearchFilterProvider>(new LambdaUnifiedSearchFilterProviderInterceptor(filterProvider, filterDecorator))
                        );
                    });
                });
            // For a null subcategory the state goes to unified_search_issue_storage.json. A
            // subcategory with Id 42 maps to UnifiedSearchIssueSubcategoryStorage/42_storage.json,
            // using the separator Path.Combine gives on the platform.
            builder.RegisterType<IssueUnifiedSearchViewModel>().WithParameter(FiltersStatePersisterProvider("unified_search_issue_storage.json", "UnifiedSearchIssueSubcategoryStorage"));

            // Factory for an item profile picker fed by a caller-supplied stream of option lists;
            // the pass-through delegate is built around that stream.
            builder
            .Register<Func<IObservable<IEnumerable<Presentation.ViewModel.Picker.Item.Profile.BaseItemProfileOptionViewModel>>, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<IEnumerable<Presentation.ViewModel.Picker.Item.Profile.BaseItemProfileOptionViewModel>> obs, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // obs is matched by its static type, the observable of option lists, so the
                    // delegate's constructor must take exactly that type.
                    PassThroughItemProfilePickerViewModelDelegate d = ic.Resolve<PassThroughItemProfilePickerViewModelDelegate>(TypedParameter.From(obs));
                    // The delegate is bound as IItemProfilePickerViewModelDelegate rather than its
                    // concrete type so it matches the picker's constructor parameter. The options
                    // may be null and are passed on as given.
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Factory overload for an item profile picker whose options come from a subcategory
            // through the subcategory delegate.
            builder
            .Register<Func<ISubcategory, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (ISubcategory subcategory, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // subcategory is matched by its static type ISubcategory, so the delegate's
                    // constructor must declare exactly that type.
                    SubcategoryItemProfilePickerViewModelDelegate d = ic.Resolve<SubcategoryItemProfilePickerViewModelDelegate>(TypedParameter.From(subcategory));
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Same as the subcategory overload, but it also passes a global permission context to
            // the delegate. Autofac tells these factories apart by their full Func signature, so
            // each shape is a separate service.
            builder
            .Register<Func<ISubcategory, IGlobalPermissionContext, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (ISubcategory subcategory, IGlobalPermissionContext permissionContext, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // Both arguments are matched by their static types, ISubcategory and
                    // IGlobalPermissionContext.
                    SubcategoryItemProfilePickerViewModelDelegate d = ic.Resolve<SubcategoryItemProfilePickerViewModelDelegate>(TypedParameter.From(subcategory), TypedParameter.From(permissionContext));
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Each resolved location picker gets a new replay decorator around
            // PlanViewerNavigationService. That service is resolved by its class rather than
            // through the IPlanViewerNavigationService interface.
            builder
            .RegisterType<LocationOnDrawingPickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(IPlanViewerNavigationService),
                (p, c) => new ReplayPlanViewerNavigationServiceDecorator(c.Resolve<PlanViewerNavigationService>())
            );

            // Same navigation decoration for the picker that also captures coordinates.
            builder
            .RegisterType<LocationAndCoordinatesOnDrawingPickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(IPlanViewerNavigationService),
                (p, c) => new ReplayPlanViewerNavigationServiceDecorator(c.Resolve<PlanViewerNavigationService>())
            );

            // Factory for a location picker used during item creation. The item profile seeds the
            // creation delegate, which is then bound by its interface type.
            builder
            .Register<Func<IItemProfile, LocationOnDrawingPickerViewModel.PickerOptions?, LocationOnDrawingPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IItemProfile itemProfile, LocationOnDrawingPickerViewModel.PickerOptions? options) =>
                {
                    ItemCreationLocationOnDrawingPickerViewModelDelegate d = ic.Resolve<ItemCreationLocationOnDrawingPickerViewModelDelegate>(TypedParameter.From(itemProfile));
                    return ic.Resolve<LocationOnDrawingPickerViewModel>(
                        TypedParameter.From<ILocationOnDrawingPickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Uses the same item creation delegate type as the previous factory; only the picker
            // type and its options type differ.
            builder
            .Register<Func<IItemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions?, LocationAndCoordinatesOnDrawingPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IItemProfile itemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions? options) =>
                {
                    ItemCreationLocationOnDrawingPickerViewModelDelegate d = ic.Resolve<ItemCreationLocationOnDrawingPickerViewModelDelegate>(TypedParameter.From(itemProfile));
                    return ic.Resolve<LocationAndCoordinatesOnDrawingPickerViewModel>(
                        TypedParameter.From<ILocationOnDrawingPickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Same factory shape as the issue picker's, built on the process finder filter
            // provider and the process search view model.
            builder
            .RegisterType<Presentation.ViewModel.Picker.Process.ProcessPickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>),
                (p, c) =>
                {
                    IComponentContext ic = c.Resolve<IComponentContext>();
                    return new Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((ISubcategory subcategoryFilter, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>> filterDecorator, IProcessUnifiedSearchViewModelDelegate d) =>
                    {
                        ProcessFinderUnifiedSearchFilterProvider filterProvider = ic.Resolve<ProcessFinderUnifiedSearchFilterProvider>();
                        return ic.Resolve<ProcessUnifiedSearchViewModel>(
                            TypedParameter.From<IProcessUnifiedSearchViewModelDelegate>(d),
                            TypedParameter.From<Presentation.ViewModel.UnifiedSearch.IUnifiedSearchFilterProvider>(new LambdaUnifiedSearchFilterProviderInterceptor(filterProvider, filterDecorator))
                        );
                    });
                });
            // Process filter state uses its own default file and folder. For example, a
            // subcategory with Id 7 maps to UnifiedSearchProcessSubcategoryStorage/7_storage.json.
            builder.RegisterType<ProcessUnifiedSearchViewModel>().WithParameter(FiltersStatePersisterProvider("unified_search_process_storage.json", "UnifiedSearchProcessSubcategoryStorage"));

            // Each sorter is chosen by the constructor parameter's exact generic type. A parameter
            // of any other ISorter type does not match these and falls back to normal resolution.
            builder
                .RegisterType<TeamPickerViewModel>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<UserOptionViewModel>),
                    (p, c) => c.Resolve<UserOptionPickerSorter>()
                )
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<TeamOptionViewModel>),
                    (p, c) => c.Resolve<TeamOptionPickerSorter>()
                )
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<TeamProfileOptionViewModel>),
                    (p, c) => c.Resolve<TeamProfileOptionPickerSorter>()
                );

            // Factory taking a fixed filter predicate. Observable.Return wraps the predicate in a
            // stream that emits it once and completes, and the stream goes straight to the
            // picker's constructor while the delegate is left to the container.
            builder
            .Register<Func<Func<TeamOptionViewModel, bool>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (Func<TeamOptionViewModel, bool> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    // TypedParameter.From infers IObservable<Func<TeamOptionViewModel, bool>>
                    // here, which is the type the picker's constructor parameter must declare to
                    // match.
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From(System.Reactive.Linq.Observable.Return(p))
                    );
                };
            });

            // Factory taking a predicate stream, so the filter can change over time. Instead of
            // passing the stream to the picker, it wraps the container's default team delegate in
            // a filtering decorator.
            builder
            .Register<Func<IObservable<Func<TeamOptionViewModel, bool>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<Func<TeamOptionViewModel, bool>> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    FilteringTeamPickerViewModelDelegateDecorator d = new FilteringTeamPickerViewModelDelegateDecorator(ic.Resolve<ITeamPickerViewModelDelegate>(), p);
                    // Binding the decorator as ITeamPickerViewModelDelegate makes it stand in for
                    // the default delegate in the picker's constructor.
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<ITeamPickerViewModelDelegate>(d)
                    );
                };
            });

            // Factory taking a stream of ready-made option lists; the factory decorator wraps the
            // default team delegate together with that stream.
            builder
            .Register<Func<IObservable<IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<IEnumerable<TeamOptionViewModel>> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    FactoryTeamPickerViewModelDelegateDecorator d = new FactoryTeamPickerViewModelDelegateDecorator(ic.Resolve<ITeamPickerViewModelDelegate>(), p);
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<ITeamPickerViewModelDelegate>(d)
                    );
                };
            });

            // The user picker gets the same three sorters as the team picker, again matched by
            // exact parameter type.
            builder
                .RegisterType<UserPickerViewModel>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<UserOptionViewModel>),
                    (p, c) => c.Resolve<UserOptionPickerSorter>()
                )
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<TeamOptionViewModel>),
                    (p, c) => c.Resolve<TeamOptionPickerSorter>()
                )
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<TeamProfileOptionViewModel>),
                    (p, c) => c.Resolve<TeamProfileOptionPickerSorter>()
                );

            // Works like the team fixed-predicate factory: the predicate becomes a one-shot
            // observable passed to the user picker's constructor.
            builder
            .Register<Func<Func<UserOptionViewModel, bool>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (Func<UserOptionViewModel, bool> p, UserPickerViewModel.UserPickerOptions? o) =>
                {
                    return ic.Resolve<UserPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From(System.Reactive.Linq.Observable.Return(p))
                    );
                };
            });

            // Predicate-stream overload for users; it wraps the default user delegate in the
            // filtering decorator, which is constructed directly with new.
            builder
            .Register<Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<Func<UserOptionViewModel, bool>> p, UserPickerViewModel.UserPickerOptions? o) =>
                {
                    FilteringUserPickerViewModelDelegateDecorator d = new FilteringUserPickerViewModelDelegateDecorator(ic.Resolve<IUserPickerViewModelDelegate>(), p);
                    return ic.Resolve<UserPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<IUserPickerViewModelDelegate>(d)
                    );
                };
            });

            // When the filtering user decorator is resolved from the container, its
            // ISorter<IUserAggregate> parameter receives UserOptionPickerSorter.
            builder
                .RegisterType<FilteringUserPickerViewModelDelegateDecorator>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<IUserAggregate>),
                    (p, c) => c.Resolve<UserOptionPickerSorter>()
                );
        }

        /// <summary>
        /// A lazily created file-backed filter state persister, so nothing touches the file
        /// provider until the filter state is first used. A null subcategory uses the default
        /// file, any other "{Id}_storage.json" inside the folder, so issue and process filter
        /// states never share a file.
        /// </summary>
        private static ResolvedParameter FiltersStatePersisterProvider(string defaultFile, string folder) => new ResolvedParameter(
            (p, c) => p.ParameterType == typeof(IUnifiedSearchFiltersStatePersisterProvider),
            (p, c) =>
            {
                // Resolved outside the Lazy so the deferred factory holds a context that stays
                // valid after this resolve finishes.
                var componentContext = c.Resolve<IComponentContext>();
                // With the Lazy's default thread-safe mode, the file provider is built at most
                // once per decorator, on first use, and reused afterwards. The path function
                // passed to it maps each subcategory to its file.
                return new LazyUnifiedSearchFiltersStatePersisterProviderDecorator(new Lazy<IUnifiedSearchFiltersStatePersisterProvider>(() =>
                    componentContext.Resolve<FileUnifiedSearchFiltersStatePersisterProvider>(TypedParameter.From(new Func<ISubcategory, string>(s =>
                        s == null ? defaultFile : System.IO.Path.Combine(folder, $"{s.Id}_storage.json"))))));
            });
    }
}
