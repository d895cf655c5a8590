using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Business.Contract.Context;
using Business.Contract.Model.Analytics;
using Business.Contract.Model.Authentication.User;
using Business.Contract.Model.Category;
using Business.Contract.Model.Client;
using Business.Contract.Model.Context;
using Business.Contract.Model.Flat;
using Business.Contract.Model.FlatTask;
using Business.Contract.Model.FlatTask.Sequence;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.History;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Model.Process.Annotation;
using Business.Contract.Model.Process.Area;
using Business.Contract.Model.Process.Area.NormalMap;
using Business.Contract.Model.Process.Area.Polygon;
using Business.Contract.Model.Process.MapSource;
using Business.Contract.Model.Project;
using Business.Contract.Model.Project.Configuration;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Resource.Deleted;
using Business.Contract.Model.Resource.LongRead;
using Business.Contract.Model.Resource.Readable;
using Business.Contract.Model.Resource.Unreadable;
using Business.Contract.Model.Resource.ViewItem;
using Business.Contract.Model.Task;
using Business.Contract.Model.Task.Library;
using Business.Contract.Model.Task.Library.Item.ComplexType;
using Business.Contract.Model.User.Activity;
using Business.Contract.Provider;
using Business.Contract.Reference.CodeRegexMatcher;
using Business.Contract.Reference.Generator.Provider;
using Business.Contract.Repository;
using Business.Contract.Repository.Cache;
using Business.Contract.Repository.Database;
using Business.Contract.Repository.File;
using Business.Contract.Repository.LongReadFile;
using Business.Contract.Repository.ViewItemFile;
using Business.Contract.Repository.ViewItemFile.Thumbnail;
using Business.Contract.Token;
using Business.Contract.Validator.Project;
using Business.Implementation.Business.Provider;
using Business.Implementation.Business.Token;
using Common.Contract.Logger;
using Common.Http.Contract;
using EntitySynchronizer.Contract.Service.DataProvider;
using Presentation.Contract.CommonFormatter;
using Presentation.Contract.Formatter.DateTime;
using Presentation.Contract.Formatter.TimeSpan;
using Presentation.Contract.Helper;
using Presentation.Contract.Manager;
using Presentation.Contract.Navigator;
using Presentation.Contract.Provider;
using Presentation.Implementation.Presentation.Formatter.DateTime;
using Presentation.Implementation.Presentation.Formatter.TimeSpan;
using Presentation.Implementation.Presentation.Provider.Resource;
using Presentation.Implementation.Presentation.ViewModel.File.Library;
using Presentation.Implementation.Presentation.ViewModel.Flat.FlatTask;
using Presentation.Implementation.Presentation.ViewModel.LongRead.Mode.Base;
using Presentation.Implementation.Presentation.ViewModel.LongRead.View.Base;
using Presentation.Implementation.Presentation.ViewModel.LongRead.View.Portrait.Base;
using Presentation.Implementation.Presentation.ViewModel.Process.FlatView;
using Presentation.Implementation.Presentation.ViewModel.Process.FlatView.Base;
using Presentation.Implementation.Presentation.ViewModel.Process.MapView;
using Presentation.Implementation.Presentation.ViewModel.Process.MapView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.BrowserView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.CheckboxView;
using Presentation.Implementation.Presentation.ViewModel.Task.CheckboxView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.ComboboxView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.ComboboxView.CanAddNewComboboxView;
using Presentation.Implementation.Presentation.ViewModel.Task.ComboboxView.CanNotAddNewComboboxView;
using Presentation.Implementation.Presentation.ViewModel.Task.DatetimeView;
using Presentation.Implementation.Presentation.ViewModel.Task.DatetimeView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.DeviceView;
using Presentation.Implementation.Presentation.ViewModel.Task.EntryView;
using Presentation.Implementation.Presentation.ViewModel.Task.EntryView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.IssueView;
using Presentation.Implementation.Presentation.ViewModel.Task.IssueView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.PunchView;
using Presentation.Implementation.Presentation.ViewModel.Task.PunchView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.PunchView.UpdatableNumber;
using Presentation.Implementation.Presentation.ViewModel.Task.SearchableDropdownView;
using Presentation.Implementation.Presentation.ViewModel.Task.SearchableDropdownView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.SignatureView;
using Presentation.Implementation.Presentation.ViewModel.Task.SignatureView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.SliderView;
using Presentation.Implementation.Presentation.ViewModel.Task.SliderView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.StepperView;
using Presentation.Implementation.Presentation.ViewModel.Task.StepperView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.SubtaskView;
using Presentation.Implementation.Presentation.ViewModel.Task.SubtaskView.Base;
using Presentation.Implementation.Presentation.ViewModel.Task.SubtaskView.CanAddNewSubtaskView;
using Presentation.Implementation.Presentation.ViewModel.Task.SubtaskView.CanNotAddNewSubtaskView;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.FieldData;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch.Persistence;
using Presentation.Implementation.Provider;
using Presentation.Provider;
using Presentation.Resource;
using Presentation.ViewModel.File.Library;
using Presentation.ViewModel.Flat.FlatTask;
using Presentation.ViewModel.LongRead.Mode.Base;
using Presentation.ViewModel.LongRead.View.Base;
using Presentation.ViewModel.LongRead.View.Portrait.Base;
using Presentation.ViewModel.Process.FlatView;
using Presentation.ViewModel.Process.FlatView.Base;
using Presentation.ViewModel.Process.MapView;
using Presentation.ViewModel.Process.MapView.Base;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.Resource.Deleted;
using Presentation.ViewModel.Resource.LongRead;
using Presentation.ViewModel.Resource.Readable;
using Presentation.ViewModel.Resource.Unreadable;
using Presentation.ViewModel.Resource.ViewItem;
using Presentation.ViewModel.Task;
using Presentation.ViewModel.Task.BrowserView.Base;
using Presentation.ViewModel.Task.CheckboxView;
using Presentation.ViewModel.Task.CheckboxView.Base;
using Presentation.ViewModel.Task.ComboboxView.Base;
using Presentation.ViewModel.Task.DatetimeView.Base;
using Presentation.ViewModel.Task.DeviceView;
using Presentation.ViewModel.Task.EntryView.Base;
using Presentation.ViewModel.Task.IssueView;
using Presentation.ViewModel.Task.IssueView.Base;
using Presentation.ViewModel.Task.PunchView;
using Presentation.ViewModel.Task.PunchView.Base;
using Presentation.ViewModel.Task.PunchView.UpdatableNumber;
using Presentation.ViewModel.Task.SearchableDropdownView.Base;
using Presentation.ViewModel.Task.SignatureView;
using Presentation.ViewModel.Task.SignatureView.Base;
using Presentation.ViewModel.Task.SliderView;
using Presentation.ViewModel.Task.SliderView.Base;
using Presentation.ViewModel.Task.StepperView;
using Presentation.ViewModel.Task.StepperView.Base;
using Presentation.ViewModel.Task.SubtaskView.Base;
using Presentation.ViewModel.UnifiedSearch.Filter;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.ValueEditor;
using Presentation.ViewModel.UnifiedSearch.Persistence;
using Presentation.ViewModel.UnifiedSearch.Result;
using Presentation.ViewModel.UnifiedSearch.Result.ResultItem;

namespace Presentation.Module
{
    public partial class PresentationViewModelModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Each resolved Func builds a fresh placeholder provider per call and wraps it in the
            // snackbar warning decorator. The resource view model therefore never receives the
            // undecorated provider, and no two view models share one.
            builder
                .Register(c =>
                {
                    // The factories are resolved once, outside the returned lambda. Each call of
                    // the Func then only invokes them.
                    var placeholderProviderFactory = c.Resolve<Func<IResourcePlaceHolderProvider>>();
                    var resourceViewModelFactory = c.Resolve<Func<IResource, IResourcePlaceHolderProvider, ViewModel.Resource.ResourceViewModel>>();
                    var placeholderProviderDecoratorFactory = c.Resolve<Func<IResourcePlaceHolderProvider, SnackbarWarningResourcePlaceHolderProviderDecorator>>();

                    return new Func<IResource, ViewModel.Resource.ResourceViewModel>(r =>
                    {
                        var placeholderProvider = placeholderProviderFactory();
                        var placeholderProviderDecorator = placeholderProviderDecoratorFactory(placeholderProvider);

                        return resourceViewModelFactory(r, placeholderProviderDecorator);
                    });
                });

            // One tracker for the whole container, so every consumer writes through the same
            // logger instance.
            builder.RegisterType<EventTracking.EventTracker>()
                .As<Contract.EventTracking.IEventTracker>()
                .SingleInstance();

            builder
                .RegisterType<Implementation.Presentation.Synchronization.DateTimeStampProvider>()
                .As<Contract.Synchronization.IDateTimeStampProvider>()
                .SingleInstance();

            builder
                .RegisterType<UserActivityHelper>()
                .As<IUserActivityHelper>()
                .SingleInstance();

            builder
                .RegisterType<UnifiedSearchFilterControlViewModel>()
                .AsSelf();

            builder
                .RegisterType<UnifiedSearchResultViewModel>()
                .AsSelf();

            builder
                .RegisterType<UnifiedSearchResultLoadingItemViewModel>()
                .AsSelf();

            // These helpers add registrations to the same builder. In Autofac the last
            // registration of a service becomes its default, so where they run relative to the
            // later calls matters.
            RegisterIssueViewModels(builder);

            RegisterProcessAreaViewModels(builder);

            RegisterProcessAnnotationViewModels(builder);

            RegisterUnifiedSearchFilterComponentViewModels(builder);

            builder
                .RegisterType<SubtaskViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<CanAddNewSubtaskViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<CanNotAddNewSubtaskViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<SearchableDropdownViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<CanAddNewComboboxViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<CanNotAddNewComboboxViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<TextViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<PictureViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<TextPictureViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<IssueViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<StepperViewViewModel>()
                .AsSelf();

            builder
                .RegisterType<EntryViewViewModel>()
                .AsSelf();

            // A single container shares one listener state among all entry views that resolve it.
            builder
                .RegisterType<EntryViewBarcodeScannerTriggerListenerContainerViewModel>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<Implementation.Presentation.ViewModel.Resource.NoResourceDetailViewModel>()
                .As<INoResourceDetailViewModel>();

            builder.RegisterType<ViewModel.Resource.NoViewItemViewModel>()
                .As<ViewModel.Resource.INoViewItemViewModel>();

            builder.RegisterType<ViewModel.Resource.ResourceIconViewModel>()
                .AsSelf();

            builder.RegisterType<CanAddNewFileLibraryViewModel>()
                .AsSelf();

            builder.RegisterType<CanNotAddNewFileLibraryViewModel>()
                .AsSelf();

            // UsingConstructor pins the constructor by parameter types. Each listed type must
            // itself be resolvable, or resolution fails. If the view model's constructor signature
            // changes, this list must change with it.
            builder.RegisterType<FileLibraryViewModel>()
                .AsSelf()
                .UsingConstructor(typeof(ResourceIdDxoListingProvider),
                        typeof(TaskLibraryDxoListingProvider),
                        typeof(IResourceFileClient),
                        typeof(ITaskLibraryCachingProvider),
                        typeof(IResourceDownloader),
                        typeof(IProgressViewModel),
                        typeof(IResourceDao),
                        typeof(IResourceCachingProvider),
                        typeof(IExceptionHandlerViewModel),
                        typeof(IContext),
                        typeof(IFileLibraryViewModelHelper),
                        typeof(IFileSizeBasedResourceMetadataListMapper),
                        typeof(IFileStorageHelper),
                        typeof(IFileLibraryViewModelListHelper),
                        typeof(IActivityHelper),
                        typeof(ILogger),
                        typeof(INoResourceDetailViewModel),
                        typeof(ResourceIconViewModel),
                        typeof(ResourceToResourceViewModelMapper),
                        typeof(FileToResourceViewModelMapper),
                        typeof(ITaskLibraryDxoAggregator),
                        typeof(IDaoMainItemDxoAggregator),
                        typeof(ICacheableResourceFileClient));

            // Same pinning as above, with a tag-based listing provider and aggregator in place of
            // the task library ones.
            builder.RegisterType<FlatProcessTemplateFileLibraryViewModel>()
                .AsSelf()
                .UsingConstructor(typeof(ResourceIdDxoListingProvider),
                        typeof(TagDxoListingProvider),
                        typeof(IResourceFileClient),
                        typeof(IResourceCachingProvider),
                        typeof(IResourceDownloader),
                        typeof(IProgressViewModel),
                        typeof(IResourceDao),
                        typeof(IExceptionHandlerViewModel),
                        typeof(ILogger),
                        typeof(IContext),
                        typeof(IFileStorageHelper),
                        typeof(IFileLibraryViewModelListHelper),
                        typeof(ResourceIconViewModel),
                        typeof(ResourceToResourceViewModelMapper),
                        typeof(FileToResourceViewModelMapper),
                        typeof(ITagDxoAggregator),
                        typeof(IDaoMainItemDxoAggregator));

            builder.RegisterType<NormalMapViewModel>()
                .AsSelf()
                .SingleInstance();

            builder.RegisterType<PolygonViewModel>()
                .AsSelf()
                .SingleInstance();

            // Only the IDateFormatter parameter is overridden. It gets a DateFormatter built with
            // the format string "d", which .NET treats as the short date pattern. All other
            // constructor parameters resolve normally.
            builder
                .RegisterType<TimeSpanFormatter>()
                .As<ITimeSpanFormatter>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IDateFormatter),
                    (p, c) => c.Resolve<DateFormatter>(TypedParameter.From("d"))));

            // With no As or AsSelf, RegisterType exposes the type as itself. That is equivalent to
            // AsSelf.
            builder
                .RegisterType<CanAddNewEntryViewViewModel>();

            builder
                .RegisterType<CanNotAddNewEntryViewViewModel>();

            builder
                .RegisterType<SignatureViewViewModel>();

            builder
                .RegisterType<SignatureViewSignComponentViewModel>();

            builder
                .RegisterType<TakePictureBlockExceptionHandlingViewModelDecorator>();

            builder
                .RegisterType<ProcessFlatViewViewModel>();

            builder
                .RegisterType<FlatViewProcessLayerContainerComponentViewModel>();

            builder
                .RegisterType<DatetimeViewViewModel>();

            builder
                .RegisterType<CheckboxViewViewModel>();

            builder
                .RegisterType<DeviceViewViewModel>();

            builder
                .RegisterType<EntryViewWithNumberPadViewModel>();

            builder
                .RegisterType<ProcessMapViewViewModel>();

            builder
                .RegisterType<TasksViewTextEditorViewModel>();

            builder
                .RegisterType<SliderViewViewModel>();

            builder
                .RegisterType<PunchViewViewModel>();

            builder
                .RegisterType<CanNotAddNewPunchViewViewModel>();

            builder
                .RegisterType<CanAddNewPunchViewViewModel>();

            builder
                .RegisterType<CanNotAddNewCheckboxViewViewModel>();

            builder
                .RegisterType<CanAddNewCheckboxViewViewModel>();

            builder
                .RegisterType<UpdatableNumberPunchViewViewModel>();

            // Runs after the per-dependency task registrations, so its own registrations become
            // the defaults for their types.
            RegisterTaskViewModels(builder);

            builder
                .RegisterType<MapTextEditorViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<SliderViewCustomManualNumberEditorViewModel>()
                .AsSelf();

            // These singleton registrations come after the per-dependency ones for the same types.
            // Autofac's last-wins rule makes the singleton the default when the type is resolved
            // directly. The earlier registrations still appear when resolving IEnumerable of that
            // type.
            RegisterIssueSingletonViewModels(builder);
            RegisterProcessAreaSingletonViewModels(builder);
            RegisterProcessAnnotationSingletonViewModels(builder);

            // Registers the same types as earlier per-dependency entries. Being later, these
            // single instances are what a plain Resolve returns.
            builder
                .RegisterType<CanAddNewFileLibraryViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<CanNotAddNewFileLibraryViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<TalrerenModeViewModel>()
                .AsSelf()
                .SingleInstance();

            // Unlike the sibling mode view models, this one has no later singleton registration,
            // so each resolve yields a new instance.
            builder
                .RegisterType<HistoryModeViewModel>();

            builder
                .RegisterType<StandardModeViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<AnalyserModeViewModel>()
                .AsSelf()
                .SingleInstance();

            // Overrides the earlier per-dependency TextViewViewModel registration as the default.
            // Every consumer then shares one instance.
            builder.RegisterType<TextViewViewModel>()
                .AsSelf()
                .SingleInstance();

            // Every portrait variant is exposed as ILongReadPortraitViewModel. Resolving
            // IEnumerable<ILongReadPortraitViewModel> returns all six, while a single Resolve
            // returns the last registered. AsSelf keeps each one resolvable by its concrete type.
            builder.RegisterType<PlainTextLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            builder.RegisterType<MediaLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            builder.RegisterType<ImageLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            builder.RegisterType<MarkdownLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            builder.RegisterType<PdfLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            builder.RegisterType<AnyLongReadPortraitViewModel>()
                .As<ILongReadPortraitViewModel>()
                .AsSelf();

            // Later than the per-dependency registration of the same type, so this shared instance
            // is the default.
            builder
                .RegisterType<IssueViewViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<SignatureViewViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<ResourceAreaTextEditorViewModel>()
                .AsSelf()
                .SingleInstance();

            // Overrides the earlier per-dependency FlatViewProcessLayerContainerComponentViewModel
            // as the default.
            builder
                .RegisterType<FlatViewProcessLayerContainerComponentViewModel>()
                .AsSelf()
                .SingleInstance();
        }

        /// <summary>
        /// Registers the issue state view models, the issue screens and the issue template
        /// providers. Singleton overrides for some of these are added later by
        /// RegisterIssueSingletonViewModels.
        /// </summary>
        private static void RegisterIssueViewModels(ContainerBuilder builder)
        {
            // Each state is resolvable by its own interface and is also collected under
            // IIssueStateViewModel. A consumer of IEnumerable<IIssueStateViewModel> gets one
            // instance per state, in this order.
            RegisterIssueStateViewModel<IActiveIssueStateViewModel, ActiveIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IIssuedIssueStateViewModel, IssuedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IClosedIssueStateViewModel, ClosedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IObsoleteIssueStateViewModel, ObsoleteIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IExtendedObsoleteIssueStateViewModel, ExtendedObsoleteIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IRejectedIssueStateViewModel, RejectedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IOutstandingIssueStateViewModel, OutstandingIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IDeferredIssueStateViewModel, DeferredIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IConstructedIssueStateViewModel, ConstructedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IReturnedIssueStateViewModel, ReturnedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IContractedIssueStateViewModel, ContractedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IPayableIssueStateViewModel, PayableIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IApprovedIssueStateViewModel, ApprovedIssueStateViewModel>(builder);
            RegisterIssueStateViewModel<IFinalIssueStateViewModel, FinalIssueStateViewModel>(builder);

            builder.RegisterType<IssueHistoryViewModel>();
            builder.RegisterType<IssueHistoryViewViewModel>();
            builder.RegisterType<IssueHistoryItemViewModel>();
            builder.RegisterType<ModifyIssueViewModel>();
            builder.RegisterType<ViewIssueViewModel>();
            builder.RegisterType<CreateInspectionIssueViewModel>();
            builder.RegisterType<CreateErrorIssueViewModel>();
            builder.RegisterType<CreateOtherIssueViewModel>();
            builder.RegisterType<IssueViewModel>();
            builder.RegisterType<IssueStateStepViewModelListFactory>();

            // This and the sequence provider below share the same service interface. The later one
            // becomes the default; both are returned for IEnumerable.
            builder
                .RegisterType<Implementation.Business.Implementation.Business.Provider.Issue.IssueTemplateDistinctByDescriptionProvider>()
                .As<Business.Contract.Provider.Issue.IIssueTemplateDistinctByDescriptionProvider>();

            builder
                .RegisterType<Implementation.Business.Implementation.Business.Provider.Issue.IssueTemplateCategoryProvider>()
                .As<Business.Contract.Provider.Issue.IIssueTemplateCategoryProvider>();

            builder
                .RegisterType<Implementation.Business.Implementation.Business.Provider.Issue.SequenceIssueTemplateDistinctByDescriptionProvider>()
                .As<Business.Contract.Provider.Issue.IIssueTemplateDistinctByDescriptionProvider>();

            builder
                .RegisterType<Implementation.Business.Implementation.Business.Provider.Issue.SequenceIssueTemplateCategoryProvider>()
                .As<Business.Contract.Provider.Issue.ISequenceIssueTemplateCategoryProvider>();

            builder
                .RegisterType<IssueTaskProvider>()
                .As<IIssueTaskProvider>();

            builder
                .RegisterType<Implementation.Presentation.ViewModel.Task.IssueView.IssueTaskResourcePlaceholderProvider>()
                .As<IIssueTaskResourcePlaceholderProvider>();

            builder
                .RegisterType<Implementation.Presentation.ViewModel.Task.IssueView.NoIssueResoucePlaceholdreProvider>()
                .As<INoIssueResoucePlaceholdreProvider>();

            builder
                .RegisterType<PunchViewItemFileClient>()
                .As<Business.Contract.Repository.File.IPunchViewItemFileClient>();
        }

        /// <summary>
        /// Must run after RegisterIssueViewModels, or the per-dependency registrations there would
        /// become the defaults again.
        /// </summary>
        private static void RegisterIssueSingletonViewModels(ContainerBuilder builder)
        {
            builder
                .RegisterType<ViewIssueViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<IssueHistoryViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<IssueHistoryViewViewModel>()
                .AsSelf()
                .SingleInstance();
        }

        /// <summary>
        /// Registers the implementation under its specific interface, then adds a second
        /// registration that forwards to it under the common base interface.
        /// </summary>
        private static void RegisterIssueStateViewModel<TStateViewModel, TStateViewModelImpl>(ContainerBuilder builder)
            where TStateViewModel : IIssueStateViewModel
        {
            builder
                .RegisterType<TStateViewModelImpl>()
                .As<TStateViewModel>();

            // The lambda's return type decides the registered service. Without the cast this would
            // register TStateViewModel again instead of IIssueStateViewModel.
            builder
                .Register(c =>
                {
                    // Resolving through the specific interface means the base-interface
                    // registration follows whatever lifetime that registration has.
                    TStateViewModel stateViewModel = Autofac.ResolutionExtensions.Resolve<TStateViewModel>(c);
                    return (IIssueStateViewModel) stateViewModel;
                });
        }

        private static void RegisterProcessAreaViewModels(ContainerBuilder builder)
        {
            RegisterProcessAreaViewModel<INormalMapAreaViewModel, NormalMapAreaViewModel>(builder);
            RegisterProcessAreaViewModel<IPolygonViewModel, PolygonViewModel>(builder);
        }

        /// <summary>
        /// Same forwarding pattern as for issue states: the area view model is resolvable by its
        /// own interface and collected under IAreaViewModel.
        /// </summary>
        private static void RegisterProcessAreaViewModel<TStateViewModel, TStateViewModelImpl>(ContainerBuilder builder)
            where TStateViewModel : IAreaViewModel
        {
            builder
                .RegisterType<TStateViewModelImpl>()
                .As<TStateViewModel>();

            builder
                .Register(c =>
                {
                    // Goes through the specific interface, so any later override of that interface
                    // is also what the IAreaViewModel entry yields.
                    TStateViewModel stateViewModel = Autofac.ResolutionExtensions.Resolve<TStateViewModel>(c);
                    return (IAreaViewModel) stateViewModel;
                });
        }

        /// <summary>
        /// Must run after RegisterProcessAreaViewModels so the shared instances win as defaults for
        /// direct concrete-type resolution.
        /// </summary>
        private static void RegisterProcessAreaSingletonViewModels(ContainerBuilder builder)
        {
            builder
                .RegisterType<NormalMapAreaViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<PolygonViewModel>()
                .AsSelf()
                .SingleInstance();
        }

        /// <summary>
        /// Registers the annotation view models under their interfaces and
        /// IProcessAnnotationViewModel, plus the annotation placeholder providers and their
        /// decorator.
        /// </summary>
        private static void RegisterProcessAnnotationViewModels(ContainerBuilder builder)
        {
            RegisterProcessAnnotationViewModel<ITree2AnnotationViewModel, Tree2AnnotationViewModel>(builder);
            RegisterProcessAnnotationViewModel<ILine2AnnotationViewModel, Line2AnnotationViewModel>(builder);
            RegisterProcessAnnotationViewModel<ICircle2AnnotationViewModel, Circle2AnnotationViewModel>(builder);

            builder.RegisterType<ProcessAnnotationResourcePlaceholderProvider>()
                .As<IProcessAnnotationResourcePlaceholderProvider>();

            builder.RegisterType<NoProcessAnnotationPlaceholderProvider>()
                .As<INoProcessAnnotationPlaceholderProvider>();

            builder.RegisterSingleImplementationForType<IProcessAnnotationResourcePlaceholderProvider>();
            builder.RegisterType<ProcessAnnotationResourcePlaceholderProviderDecorator>()
                .As<IProcessAnnotationResourcePlaceholderProviderDecorator>();
        }

        /// <summary>
        /// Must run after RegisterProcessAnnotationViewModels so these shared instances become the
        /// concrete-type defaults.
        /// </summary>
        private static void RegisterProcessAnnotationSingletonViewModels(ContainerBuilder builder)
        {
            builder
                .RegisterType<Tree2AnnotationViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<Line2AnnotationViewModel>()
                .AsSelf()
                .SingleInstance();

            builder
                .RegisterType<Circle2AnnotationViewModel>()
                .AsSelf()
                .SingleInstance();
        }

        /// <summary>
        /// Same forwarding pattern, collecting each annotation view model under
        /// IProcessAnnotationViewModel.
        /// </summary>
        private static void RegisterProcessAnnotationViewModel<TStateViewModel, TStateViewModelImpl>(ContainerBuilder builder)
            where TStateViewModel : IProcessAnnotationViewModel
        {
            builder
                .RegisterType<TStateViewModelImpl>()
                .As<TStateViewModel>();

            builder
                .Register(c =>
                {
                    // The cast to IProcessAnnotationViewModel is what makes the second
                    // registration a base-interface service.
                    TStateViewModel stateViewModel = Autofac.ResolutionExtensions.Resolve<TStateViewModel>(c);
                    return (IProcessAnnotationViewModel) stateViewModel;
                });
        }

        private static void RegisterUnifiedSearchFilterComponentViewModels(ContainerBuilder builder)
        {
            // Only the IUnifiedSearchFiltersStatePersisterProvider parameter is replaced. It gets
            // a lazily created file-backed persister, so nothing touches the file provider until
            // the filter state is first used.
            builder
                .RegisterType<UnifiedSearchIssueFilterViewModel>()
                .AsSelf()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IUnifiedSearchFiltersStatePersisterProvider),
                    (p, c) =>
                    {
                        // The context passed into a registration lambda is only valid during that
                        // resolve. A separate IComponentContext is resolved here so the Lazy can
                        // still resolve after construction has finished.
                        IComponentContext componentContext = c.Resolve<IComponentContext>();

                        // The file name is chosen per subcategory. A null subcategory uses
                        // "unified_search_issue_storage.json". A subcategory with Id 42 uses
                        // "42_storage.json" inside "UnifiedSearchIssueSubcategoryStorage", joined
                        // with the platform path separator. Two subcategories with the same Id
                        // share a file.
                        return new LazyUnifiedSearchFiltersStatePersisterProviderDecorator(new Lazy<IUnifiedSearchFiltersStatePersisterProvider>(() =>
                            Autofac.ResolutionExtensions.Resolve<FileUnifiedSearchFiltersStatePersisterProvider>(componentContext,
                                TypedParameter.From(new Func<ISubcategory, string>(s => s == null
                                    ? "unified_search_issue_storage.json"
                                    : Path.Combine("UnifiedSearchIssueSubcategoryStorage", $"{s.Id}_storage.json"))))));
                    }));

            builder
                .RegisterType<UnifiedSearchFilterControlViewModel>()
                .AsSelf();

            builder
                .RegisterType<UnifiedSearchResultViewModel>()
                .AsSelf();

            builder
                .RegisterType<UnifiedSearchIssueCategoryViewModel>()
                .As<Contract.Provider.ListProvider<IssueCategoryViewModelDxo>>();

            builder
                .RegisterType<UnifiedSearchIssueFilterStatusProvider>()
                .As<Contract.Provider.ListProvider<IssueStatusDxo>>();

            builder
                .RegisterType<UnifiedSearchIssueFilterDateProvider>()
                .As<Contract.Provider.ListProvider<IIssueDateFilterDatePickerItemViewModel>>();

            builder
                .RegisterType<UnifiedSearchIssueFilterContractorProvider>()
                .As<Contract.Provider.ListProvider<IUnifiedSearchIssueFilterItemViewModel>>();

            builder
                .RegisterType<UnifiedSearchIssueFilterNumberProvider>()
                .As<Contract.Provider.ListProvider<string>>();

            builder
                .RegisterType<UnifiedSearchIssueFilterFieldDataProvider>()
                .As<Contract.Provider.ListProvider<FieldDataViewModel>>();

            // Mirrors the issue filter with separate file names and folder, so issue and process
            // filter states never share a file.
            builder
                .RegisterType<UnifiedSearchProcessFilterViewModel>()
                .AsSelf()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(IUnifiedSearchFiltersStatePersisterProvider),
                    (p, c) =>
                    {
                        // Captured for the Lazy, as with the issue filter, because the lambda's
                        // own context cannot be used after resolve.
                        IComponentContext componentContext = c.Resolve<IComponentContext>();

                        // A null subcategory gives "unified_search_process_storage.json".
                        // Otherwise the file is "{Id}_storage.json" under
                        // "UnifiedSearchProcessSubcategoryStorage".
                        return new LazyUnifiedSearchFiltersStatePersisterProviderDecorator(new Lazy<IUnifiedSearchFiltersStatePersisterProvider>(() =>
                            Autofac.ResolutionExtensions.Resolve<FileUnifiedSearchFiltersStatePersisterProvider>(componentContext,
                                TypedParameter.From(new Func<ISubcategory, string>(s => s == null
                                    ? "unified_search_process_storage.json"
                                    : Path.Combine("UnifiedSearchProcessSubcategoryStorage", $"{s.Id}_storage.json"))))));
                    }));

            builder
                .RegisterType<UnifiedSearchProcessCategoryViewModel>()
                .As<Contract.Provider.ListProvider<Dxo.FlatProcessTemplateCategoryViewModelDxo>>();

            builder
                .RegisterType<UnifiedSearchProcessFilterStatusProvider>()
                .As<Contract.Provider.ListProvider<IProcessStatusDxo>>();

            builder
                .RegisterType<UnifiedSearchProcessFilterDateProvider>()
                .As<Contract.Provider.ListProvider<IProcessDateFilterDatePickerItemViewModel>>();

            builder
                .RegisterType<UnifiedSearchProcessFilterContractorProvider>()
                .As<Contract.Provider.ListProvider<IUnifiedSearchProcessFilterItemViewModel>>();

            // Both number providers are registered as ListProvider<string>. The process provider,
            // being last, is the default, and the issue one is reachable only through IEnumerable.
            builder
                .RegisterType<UnifiedSearchProcessFilterNumberProvider>()
                .As<Contract.Provider.ListProvider<string>>();

            builder
                .RegisterType<IssueTemplateFieldTemplatesMapper>()
                .As<Contract.Mapper.IMapper<FormFieldTemplatePickerViewModelDxo, IEnumerable<FieldTemplate>>>();

            // Same service as the issue mapper above. This later process mapper is the default for
            // a single Resolve.
            builder
                .RegisterType<ProcessTemplateFieldTemplatesMapper>()
                .As<Contract.Mapper.IMapper<FormFieldTemplatePickerViewModelDxo, IEnumerable<FieldTemplate>>>();

            builder
                .RegisterType<TextTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<NumberTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<DatetimeTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<GpsTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<PunchTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<ResourceTemplateFieldDataConditionBuilderViewModel>();

            builder
                .RegisterType<TemplateFieldDataConditionBuilderViewModel>();

            // Exposes a factory that passes the picker by type and id, title and templateCode by
            // name. The names must match the constructor's parameter names exactly, or Autofac
            // will try to resolve them as services.
            builder
                .Register(c =>
                {
                    // Resolved separately because the lambda's context must not be kept for calls
                    // made after this resolve.
                    var componentContext = c.Resolve<IComponentContext>();

                    return new Func<IFieldTemplatePicker, string, string, string, TemplateFieldDataConditionBuilderViewModel>((picker, id, title, templateCode) =>
                        Autofac.ResolutionExtensions.Resolve<TemplateFieldDataConditionBuilderViewModel>(componentContext,
                            TypedParameter.From(picker),
                            new NamedParameter("id", id),
                            new NamedParameter("title", title),
                            new NamedParameter("templateCode", templateCode)));
                });

            builder
                .RegisterType<TemplateFieldDataConditionsSynchronizer>()
                .As<ISynchronizer>();

            builder
                .RegisterType<TemplateFieldDataConditionsSynchronizerFormatter>()
                .As<ISynchronizerFormatter>();

            // The factory gives each condition its field template and value by type. It also
            // supplies an operator factory fixed to the chosen operator.
            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    return new Func<FieldTemplate, FieldDataOperator, object, FieldDataConditionViewModel>((ft, o, v) =>
                        Autofac.ResolutionExtensions.Resolve<FieldDataConditionViewModel>(componentContext,
                            TypedParameter.From(ft),
                            TypedParameter.From(v),
                            new ResolvedParameter(
                                (p, _) => p.ParameterType == typeof(Func<FieldType, FieldDataOperatorViewModel>),
                                (_, cc) =>
                                {
                                    // The operator factory is resolved from the context available
                                    // at parameter resolution time.
                                    Func<FieldDataOperator, FieldDataOperatorViewModel> fieldDataOperatorViewModelFactory = cc.Resolve<Func<FieldDataOperator, FieldDataOperatorViewModel>>();

                                    // The FieldType argument is ignored. Whatever type is passed,
                                    // the view model is built from the captured operator o.
                                    return new Func<FieldType, FieldDataOperatorViewModel>(t => fieldDataOperatorViewModelFactory(o));
                                })));
                });

            builder
                .RegisterType<FileSearchTextFilterOperator>();

            builder
                .RegisterType<ResourceSearchTextFilterOperator>();

            builder
                .RegisterType<GpsNoFilterOperator>();

            builder
                .RegisterType<RangeFilterOperator>();

            builder
                .RegisterType<SingleFilterOperator>();

            builder
                .RegisterType<EmptyFilterOperator>();

            builder
                .RegisterType<IdFilterOperator>();

            builder
                .RegisterType<FieldDataOperatorResolver>();

            // These three factories forward to methods of one FieldDataOperatorResolver, so
            // consumers depend on a Func rather than the resolver type.
            builder
                .Register(c =>
                {
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    return new Func<FieldType, FieldDataOperatorViewModel>(resolver.ResolveDefaultFieldDataOperators);
                });

            builder
                .Register(c =>
                {
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    return new Func<FieldType, IEnumerable<IGrouping<string, FieldDataOperatorViewModel>>>(resolver.ResolveFieldDataOperators);
                });

            builder
                .Register(c =>
                {
                    FieldDataOperatorResolver resolver = c.Resolve<FieldDataOperatorResolver>();

                    return new Func<FieldDataOperator, FieldDataOperatorViewModel>(resolver.BuildFieldDataOperatorViewModel);
                });

            builder
                .RegisterType<ValueEditorResolver>();

            // Both value editor factories bind to one resolver instance each time the Func is
            // resolved.
            builder
                .Register(c =>
                {
                    ValueEditorResolver resolver = c.Resolve<ValueEditorResolver>();

                    return new Func<FieldTemplate, FieldDataOperator, object, ValueEditorViewModel>(resolver.ResolveValueEditorWithPreviousValue);
                });

            builder
                .Register(c =>
                {
                    ValueEditorResolver resolver = c.Resolve<ValueEditorResolver>();

                    return new Func<FieldTemplate, FieldDataOperator, ValueEditorViewModel, ValueEditorViewModel>(resolver.ResolveValueEditorWithPreviousEditorViewModel);
                });

            builder
                .RegisterType<IssueFieldTemplatePickerViewModel>();

            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    // issueTemplateCode and selectedIssueTemplateId are passed by name and must
                    // match the picker's constructor parameter names. The observer is matched by
                    // type.
                    return new Func<IObserver<IssueFieldTemplateViewModel>, string, string, IssueFieldTemplatePickerViewModel>((observer, issueTemplateCode, selectedIssueTemplateId) =>
                        Autofac.ResolutionExtensions.Resolve<IssueFieldTemplatePickerViewModel>(componentContext,
                            TypedParameter.From(observer),
                            new NamedParameter("issueTemplateCode", issueTemplateCode),
                            new NamedParameter("selectedIssueTemplateId", selectedIssueTemplateId)));
                });

            builder
                .RegisterType<FormFieldTemplatePickerViewModel>();

            builder
                .Register(c =>
                {
                    var componentContext = c.Resolve<IComponentContext>();

                    // Same as the issue picker factory, with the form template code and selected
                    // form template id matched by name.
                    return new Func<IObserver<IFormFieldTemplate>, string, string, FormFieldTemplatePickerViewModel>((observer, formTemplateCode, selectedFormTemplateId) =>
                        Autofac.ResolutionExtensions.Resolve<FormFieldTemplatePickerViewModel>(componentContext,
                            TypedParameter.From(observer),
                            new NamedParameter("formTemplateCode", formTemplateCode),
                            new NamedParameter("selectedFormTemplateId", selectedFormTemplateId)));
                });

            builder
                .RegisterType<IssueFieldTemplatePickerItemViewModel>();

            builder
                .RegisterType<IssueFieldTemplatePickerViewModel>();

            builder
                .RegisterType<FormFieldTemplatePickerItemViewModel>();

            builder.RegisterType<FormFieldTemplatePickerViewModel>();

            builder
                .RegisterType<UnifiedSearchIssueFilterClientProvider>()
                .As<IFilterClientProvider<IIssueFilterItem, Business.Contract.Model.Project.IProject>>();

            builder
                .RegisterType<UnifiedSearchProcessFilterClientProvider>()
                .As<IFilterClientProvider<IProcessFilterItem, Business.Contract.Model.Project.IProject>>();

            // The base directory is passed as a Func, not a string. It is read on each call, so it
            // follows the user and project current at that moment, not at construction.
            builder
                .RegisterType<FileUnifiedSearchFiltersStatePersisterProvider>()
                .WithParameter(new ResolvedParameter(
                    (p, c) => p.ParameterType == typeof(Func<string>),
                    (p, c) =>
                    {
                        var fileStorageHelper = c.Resolve<IFileStorageHelper>();
                        var userManager = c.Resolve<IUserManager>();
                        var projectManager = c.Resolve<IProjectManager>();

                        // Depends on a logged-in user and a current project being set whenever the
                        // persister asks for its directory.
                        return new Func<string>(() => fileStorageHelper.GetProjectContextDirectoryPath(userManager.LoggedInUser, projectManager.CurrentProject));
                    }));
        }

        private static void RegisterTaskViewModels(ContainerBuilder builder)
        {
            builder.RegisterType<ViewModel.Task.CheckboxView.CheckboxViewViewModel>()
                .AsSelf();
        }
    }
}
