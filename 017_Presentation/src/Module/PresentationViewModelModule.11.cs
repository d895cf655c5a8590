using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Autofac;
using Presentation.Contract.Command;
using Presentation.Contract.DataEntryFormHandler;
using Presentation.Contract.InformationAccessHandler;
using Presentation.Contract.Sorter;
using Business.Contract.Constants;
using Business.Contract.Model.Answer;
using Business.Contract.Model.Category;
using Business.Contract.Model.Inspection;
using Business.Contract.Model.Inspection.Coordinate;
using Business.Contract.Model.Task;
using Business.Contract.Model.Type;
using Business.Contract.Model.InspectionGroup;
using Business.Contract.Model.Unit;
using Business.Contract.Model.UserSetting;
using Business.Contract.Model.WorkStep;
using Business.Contract.Service.Aggregate;
using Business.Contract.Service.Answer;
using Business.Contract.Service.Attachment;
using Business.Contract.Service.FieldValue;
using Business.Contract.Service.Inspection;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Inspection.Coordinate;
using Business.Contract.Service.InspectionComment;
using Business.Contract.Service.InspectionGroup;
using Business.Contract.Service.Observable;
using Business.Contract.Service.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Picture;
using Business.Contract.Service.PreloadService;
using Business.Contract.Service.RuleEngine;
using Business.Contract.Service.Settings;
using Business.Contract.Service.Task;
using Business.Contract.Service.Task.Folder;
using Business.Contract.Service.TaskAction;
using Business.Contract.Service.TimeTracking;
using Business.Contract.Service.Type.Drawing;
using Business.Contract.Service.Type.Folder;
using Business.Contract.Service.Type.FolderAction;
using Business.Contract.Service.Type.InspectionGroup;
using Business.Contract.Service.Type.InspectionType;
using Business.Contract.Service.Type.TaskFolderAction;
using Business.Contract.Service.Type.TaskLink;
using Business.Contract.Service.Type.TaskType;
using Business.Contract.Service.Type.WorkStep;
using Business.Contract.Service.User;
using Business.Contract.State.Granular;
using Business.Contract.State.Root;
using Common.FileAccess;
using Common.Reactive.Contract.Scheduler;
using Common.ResourceAccess;
using Presentation.Contract.Service.PlanViewer;
using Presentation.Contract.Service.PlanViewer.Dialog.Document;
using Presentation.Contract.Service.PlanViewer.Dialog.TaskSelection;
using Presentation.Contract.State.Root;
using Presentation.ViewModel.Item.Profile;
using Presentation.ViewModel.Picker.Item.Profile;
using Presentation.ViewModel.Picker.Location;
using Presentation.ViewModel.Picker.Team;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Implementation.Presentation.ViewModel.ApplicationVersion;
using Presentation.Implementation.Presentation.ViewModel.ReportAgentAssignment.Menu;
using Presentation.Implementation.InformationAccessHandler;
using Presentation.Implementation.Presentation.Validator.Answer;
using Presentation.Implementation.Presentation.Validator.FieldValue;
using Presentation.Implementation.Presentation.Validator.Inspection;
using Presentation.Implementation.Presentation.Validator.InspectionGroup;
using Presentation.Implementation.Presentation.Validator.Task;
using Presentation.Implementation.Presentation.Validator.Task.Action;
using Presentation.Implementation.Presentation.Validator.Type;
using Presentation.Implementation.Presentation.Validator.Type.Folder;
using Presentation.Implementation.Presentation.Validator.Type.InspectionGroup;
using Presentation.Implementation.Presentation.Validator.Type.Task;
using Presentation.Implementation.Presentation.Validator.Type.TaskFolderAction;
using Presentation.Implementation.Presentation.Validator.Type.TaskLink;
using Presentation.Implementation.Presentation.Validator.Type.Unit;
using Presentation.Implementation.Presentation.ViewModel.Document;
using Presentation.Implementation.Presentation.ViewModel.Document.Base;
using Presentation.Implementation.Presentation.ViewModel.Document.Viewer.Mark;
using Presentation.Implementation.Presentation.ViewModel.Picker.Item.Profile;
using Presentation.Implementation.Presentation.ViewModel.Picker.Location;
using Presentation.Implementation.Presentation.ViewModel.Picker.Team;
using Presentation.Implementation.Presentation.ViewModel.Picker.User;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Dialog.Document;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Dialog.Progress;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Dialog.TaskSelection;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Dialog.UnresolvedDocument;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.DocumentIteratorProvider;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Menu.Closed;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Menu.Open;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Menu.Open.Child;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Menu.Open.Child.Part;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Menu.Open.Child.Part.Option;
using Presentation.Implementation.Presentation.ViewModel.ReportAgentAssignment;
using Presentation.Implementation.Presentation.ViewModel.SystemAlert;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.Implementation.State.Factory;
using Presentation.Implementation.State.Infrastructure;
using Presentation.Implementation.State.Root;
using Presentation.Implementation.Presentation.ViewModel.Document.Request;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option.Item;
using Presentation.Contract.Service.Document;
using Presentation.Contract.Sorter.Factory;
using Presentation.Contract.State.Factory;
using Presentation.Contract.Types;
using Presentation.Contract.ViewModel.PlanViewer.Dialog.Document.Request;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option.Answer;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option.Barcode;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option.Group;
using Presentation.Implementation.Presentation.ViewModel.Document.TileProvider;
using Presentation.Implementation.Presentation.ViewModel.Values;
using Presentation.Implementation.Service.Document;
using Presentation.Implementation.Sorter.Factory;
using Presentation.Implementation.State.Granular;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Submission;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.SubmissionHandler;
using Presentation.Implementation.Presentation.ViewModel.Picker.Inspection;
using Presentation.Implementation.Presentation.ViewModel.Picker.Task;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Screen;
using Presentation.Implementation.Presentation.ViewModel.Document.Task.Header.TaskAction;
using Presentation.Implementation.Presentation.ViewModel.Document.Request.Choice.Option.Target;
using Presentation.Contract.ViewModel.Document.Request.SubmissionHandler;
using Presentation.Contract.ViewModel.Document.Request.ViewHandler;
using Presentation.Implementation.Commanding;
using Presentation.Implementation.Service.Command;
using Presentation.Implementation.Service.Report;
using Presentation.Implementation.Presentation.ViewModel.Picker.Value;
using Presentation.Implementation.State.Path;
using Presentation.Contract.State.Infrastructure;
using Presentation.Implementation.Presentation.ViewModel.Document.Task.Header.Information;
using Presentation.Implementation.Presentation.ViewModel.Document.Task.Header.Information.Editable;
using Presentation.Implementation.Presentation.ViewModel.Document.Task.Header.Information.Editable.Item;
using Presentation.Implementation.Presentation.ViewModel.Language;
using Presentation.Implementation.Presentation.ViewModel.Menu.Drawing;
using Presentation.Implementation.Presentation.ViewModel.Presentation.Language;
using Presentation.Implementation.Presentation.ViewModel.Tile;
using Presentation.Contract.State.Parameter;
using Presentation.Implementation.Presentation.ViewModel.Formatter;
using Presentation.Implementation.Presentation.ViewModel.Square;
using Presentation.Implementation.State.Parameter;
using Presentation.Module.ProvisionStrategy;
using Presentation.Contract.Service.Analytics;
using Business.Contract.Service.RuleEngine.Granular;
using Presentation.Implementation.Presentation.ViewModel.Picker.DateRange;
using Presentation.Contract.Picker.DateRange.Factory;
using Presentation.Implementation.Calendar.Factory;
using Presentation.Implementation.Presentation.ViewModel.ScheduleOverview;
using Presentation.Implementation.Presentation.ViewModel.Calendar;
using Presentation.Implementation.Picker.DateRange.Factory;
using Presentation.Implementation.Picker.DateRangeImpl.Preset;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Screen.Small;
using Presentation.Contract.ViewModel.Picker.Inspection;
using Presentation.Contract.State.Factory.Loader;
using Presentation.Contract.Document.Image;
using Presentation.Contract.Types.UnifiedSearch;
using Presentation.Contract.Types.UnifiedSearch.Option;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.NewItemScanner;
using Presentation.Implementation.Presentation.ViewModel.PlanViewer.Screen.Medium;
using Presentation.Implementation.Presentation.ViewModel.Update;
using Presentation.Implementation.Service.Analytics;
using Presentation.Implementation.State.Factory.Loader;
using Presentation.Implementation.Types.UnifiedSearch;
using Presentation.Implementation.Types.UnifiedSearch.Option.Path.Item;
using Presentation.Implementation.Types.UnifiedSearch.Option;
using Business.Contract.Service.System;
using Presentation.Contract.ViewModel.Export;
using Presentation.Implementation.Export.PlanViewer;
using Presentation.Contract.ViewModel.Export.PlanViewer;
using Presentation.Implementation.State.Root.Decorator.Instrumentation;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder
            .RegisterType<IssueUnifiedSearchViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>),
                (p, c) =>
                {
                    // The outer context is only valid while this parameter is being resolved, so a
                    // long-lived IComponentContext is taken here and captured by the factory,
                    // which runs later.
                    IComponentContext ic = c.Resolve<IComponentContext>();
                    // Each call builds a new search screen. Callers pick the subcategory, a
                    // decorator that can reshape the filter list, and the delegate. The
                    // subcategory argument is accepted but not passed on in this body.
                    return new Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>((ISubcategory subcategoryFilter, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>> filterDecorator, IIssueUnifiedSearchViewModelDelegate d) =>
                    {
                        // A filter provider is resolved on every call and wrapped in the caller's
                        // decorator, so decorators given to different screens never share or stack
                        // on one provider.
                        IssueFinderUnifiedSearchFilterProvider filterProvider = c.Resolve<IssueFinderUnifiedSearchFilterProvider>();
                        // The typed parameters match constructor parameters by exact type. The
                        // delegate must be passed as IIssueUnifiedSearchViewModelDelegate and the
                        // provider as IUnifiedSearchFilterProvider; passing them as their concrete
                        // types would not match.
                        return ic.Resolve<IssueUnifiedSearchViewModel>(
                            TypedParameter.From<IIssueUnifiedSearchViewModelDelegate>(d),
                            TypedParameter.From<Presentation.ViewModel.UnifiedSearch.IUnifiedSearchFilterProvider>(new LambdaUnifiedSearchFilterProviderInterceptor(filterProvider, filterDecorator))
                        );
                    });
                });

            builder
            .Register<Func<IObservable<IEnumerable<Presentation.ViewModel.Picker.Item.Profile.BaseItemProfileOptionViewModel>>, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                // The long-lived context is captured so the returned factory can still resolve
                // after this registration callback has returned.
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<IEnumerable<Presentation.ViewModel.Picker.Item.Profile.BaseItemProfileOptionViewModel>> obs, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // The pass-through delegate takes its options straight from the caller's
                    // observable. It is resolved per call, so each picker gets its own delegate
                    // bound to its own stream.
                    PassThroughItemProfilePickerViewModelDelegate d = ic.Resolve<PassThroughItemProfilePickerViewModelDelegate>(TypedParameter.From(obs));
                    // The options are typed as a nullable struct, so the typed parameter carries
                    // Nullable<PickerOptions>. Null is a valid value and matches a constructor
                    // parameter declared with the nullable type.
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Autofac tells these factory registrations apart by their full delegate signature.
            // This overload and the one that also takes a permission context can therefore both be
            // injected without clashing.
            builder
            .Register<Func<ISubcategory, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (ISubcategory subcategory, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // The subcategory delegate is resolved per call so it is bound to the given
                    // subcategory. It receives no permission context here, so whatever default its
                    // constructor resolves applies.
                    SubcategoryItemProfilePickerViewModelDelegate d = ic.Resolve<SubcategoryItemProfilePickerViewModelDelegate>(TypedParameter.From(subcategory));
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            builder
            .Register<Func<ISubcategory, IGlobalPermissionContext, ItemProfilePickerViewModel.PickerOptions?, Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (ISubcategory subcategory, IGlobalPermissionContext permissionContext, ItemProfilePickerViewModel.PickerOptions? options) =>
                {
                    // Same as the overload above, but the caller's global permission context is
                    // also handed to the delegate, overriding the one it would otherwise resolve.
                    SubcategoryItemProfilePickerViewModelDelegate d = ic.Resolve<SubcategoryItemProfilePickerViewModelDelegate>(TypedParameter.From(subcategory), TypedParameter.From(permissionContext));
                    return ic.Resolve<Presentation.ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>(
                        TypedParameter.From<IItemProfilePickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            // Whenever this picker asks for IPlanViewerNavigationService, it gets the concrete
            // PlanViewerNavigationService wrapped in a replay decorator rather than the plain
            // interface registration.
            builder
            .RegisterType<LocationOnDrawingPickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(IPlanViewerNavigationService),
                (p, c) => new ReplayPlanViewerNavigationServiceDecorator(c.Resolve<PlanViewerNavigationService>())
            );

            // The same navigation service wrapping applies to the location-and-coordinates picker,
            // so both drawing pickers see the decorated service.
            builder
            .RegisterType<LocationAndCoordinatesOnDrawingPickerViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(IPlanViewerNavigationService),
                (p, c) => new ReplayPlanViewerNavigationServiceDecorator(c.Resolve<PlanViewerNavigationService>())
            );

            builder
            .Register<Func<IItemProfile, LocationOnDrawingPickerViewModel.PickerOptions?, LocationOnDrawingPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IItemProfile itemProfile, LocationOnDrawingPickerViewModel.PickerOptions? options) =>
                {
                    // Both drawing pickers use the item-creation delegate, bound to the given item
                    // profile. It is passed as ILocationOnDrawingPickerViewModelDelegate, so it
                    // matches the interface-typed constructor parameter.
                    ItemCreationLocationOnDrawingPickerViewModelDelegate d = ic.Resolve<ItemCreationLocationOnDrawingPickerViewModelDelegate>(TypedParameter.From(itemProfile));
                    return ic.Resolve<LocationOnDrawingPickerViewModel>(
                        TypedParameter.From<ILocationOnDrawingPickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            builder
            .Register<Func<IItemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions?, LocationAndCoordinatesOnDrawingPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IItemProfile itemProfile, LocationAndCoordinatesOnDrawingPickerViewModel.PickerOptions? options) =>
                {
                    // Uses the same delegate type as the plain location picker, so both screens
                    // get identical item-creation behaviour for a profile.
                    ItemCreationLocationOnDrawingPickerViewModelDelegate d = ic.Resolve<ItemCreationLocationOnDrawingPickerViewModelDelegate>(TypedParameter.From(itemProfile));
                    return ic.Resolve<LocationAndCoordinatesOnDrawingPickerViewModel>(
                        TypedParameter.From<ILocationOnDrawingPickerViewModelDelegate>(d),
                        TypedParameter.From(options)
                    );
                };
            });

            builder
            .RegisterType<ProcessUnifiedSearchViewModel>()
            .WithParameter(
                (p, c) => p.ParameterType == typeof(Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>),
                (p, c) =>
                {
                    IComponentContext ic = c.Resolve<IComponentContext>();
                    // This mirrors the issue search factory above, using the process delegate and
                    // the process filter provider. Keep the two in step when changing either.
                    return new Func<ISubcategory, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>>, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((ISubcategory subcategoryFilter, Func<IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>, IEnumerable<Presentation.ViewModel.UnifiedSearch.Filter.FilterViewModel>> filterDecorator, IProcessUnifiedSearchViewModelDelegate d) =>
                    {
                        // A fresh process filter provider is wrapped per call, for the same reason
                        // as in the issue search factory.
                        ProcessFinderUnifiedSearchFilterProvider filterProvider = c.Resolve<ProcessFinderUnifiedSearchFilterProvider>();
                        return ic.Resolve<ProcessUnifiedSearchViewModel>(
                            TypedParameter.From<IProcessUnifiedSearchViewModelDelegate>(d),
                            TypedParameter.From<Presentation.ViewModel.UnifiedSearch.IUnifiedSearchFilterProvider>(new LambdaUnifiedSearchFilterProviderInterceptor(filterProvider, filterDecorator))
                        );
                    });
                });

            // Each sorter is matched by the exact closed generic parameter type. A constructor
            // parameter declared with any other element type would fall back to ordinary
            // resolution.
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

            builder
            .Register<Func<Func<TeamOptionViewModel, bool>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (Func<TeamOptionViewModel, bool> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    // The single predicate is lifted into a one-element observable with
                    // Observable.Return. The picker receives it as
                    // IObservable<Func<TeamOptionViewModel, bool>>, the same shape the observable
                    // overload below wraps around a delegate.
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From(System.Reactive.Linq.Observable.Return(p))
                    );
                };
            });

            builder
            .Register<Func<IObservable<Func<TeamOptionViewModel, bool>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<Func<TeamOptionViewModel, bool>> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    // The default team delegate is resolved per call and wrapped, so the filter
                    // stream applies only to this picker instance.
                    FilteringTeamPickerViewModelDelegateDecorator d = new FilteringTeamPickerViewModelDelegateDecorator(ic.Resolve<ITeamPickerViewModelDelegate>(), p);
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<ITeamPickerViewModelDelegate>(d)
                    );
                };
            });

            builder
            .Register<Func<IObservable<IEnumerable<TeamOptionViewModel>>, TeamPickerViewModel.TeamPickerOptions?, TeamPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<IEnumerable<TeamOptionViewModel>> p, TeamPickerViewModel.TeamPickerOptions? o) =>
                {
                    // This overload supplies the option list itself as a stream instead of a
                    // filter, by wrapping the default delegate in the factory decorator.
                    FactoryTeamPickerViewModelDelegateDecorator d = new FactoryTeamPickerViewModelDelegateDecorator(ic.Resolve<ITeamPickerViewModelDelegate>(), p);
                    return ic.Resolve<TeamPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<ITeamPickerViewModelDelegate>(d)
                    );
                };
            });

            // The user picker gets the same three sorters as the team picker, so option order
            // matches between the two screens.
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

            builder
            .Register<Func<Func<UserOptionViewModel, bool>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (Func<UserOptionViewModel, bool> p, UserPickerViewModel.UserPickerOptions? o) =>
                {
                    // The fixed predicate becomes a one-element observable, matching the
                    // stream-based user overload below.
                    return ic.Resolve<UserPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From(System.Reactive.Linq.Observable.Return(p))
                    );
                };
            });

            builder
            .Register<Func<IObservable<Func<UserOptionViewModel, bool>>, UserPickerViewModel.UserPickerOptions?, UserPickerViewModel>>(c =>
            {
                IComponentContext ic = c.Resolve<IComponentContext>();
                return (IObservable<Func<UserOptionViewModel, bool>> p, UserPickerViewModel.UserPickerOptions? o) =>
                {
                    // The default user delegate is wrapped per call, so the filter stream stays
                    // scoped to this picker.
                    FilteringUserPickerViewModelDelegateDecorator d = new FilteringUserPickerViewModelDelegateDecorator(ic.Resolve<IUserPickerViewModelDelegate>(), p);
                    return ic.Resolve<UserPickerViewModel>(
                        TypedParameter.From(o),
                        TypedParameter.From<IUserPickerViewModelDelegate>(d)
                    );
                };
            });

            // The filtering decorator's ISorter<IUserAggregate> is filled by
            // UserOptionPickerSorter. This only takes effect when the decorator is resolved from
            // the container; the factory above builds it with new, which bypasses this parameter.
            builder
                .RegisterType<FilteringUserPickerViewModelDelegateDecorator>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(ISorter<IUserAggregate>),
                    (p, c) => c.Resolve<UserOptionPickerSorter>()
                );
        }
    }
}
