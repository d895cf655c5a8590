using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Reactive.Linq;
using Autofac;
using Autofac.Core;
using Business.Contract.Model;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Layout;
using Business.Contract.Model.Process;
using Business.Contract.Model.View;
using Business.Contract.Model.User;
using Business.Contract.Query;
using DynamicData;
using Common.Contract.Converter;
using Presentation.Contract.Context;
using Presentation.Contract.Context.Enum;
using Presentation.Contract.Context.Query;
using Presentation.Contract.Navigation;
using Presentation.Contract.Resource;
using Presentation.Implementation.Business.Connection;
using Presentation.Implementation.Conversion;
using Presentation.Implementation.Conversion.ViewModel;
using Presentation.Implementation.Navigation;
using Presentation.Implementation.Presentation.Resource.Issue;
using Presentation.Implementation.Presentation.ViewModel.AssetHome;
using Presentation.Implementation.Presentation.ViewModel.Common;
using Presentation.Contract.Resource.Helper;
using Presentation.Implementation.Presentation.ViewModel.FormContent;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Core;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Core.Composite;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Factory;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Factory.Provider;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Field.Selection;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Field.Text;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Field.Text.Filter;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Field.Text.Filter.Factory;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Page.Tab;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Page.Tab.Page;
using Presentation.Implementation.Presentation.ViewModel.FormContent.Section;
using Presentation.Implementation.Presentation.ViewModel.FormFieldSetting;
using Presentation.Implementation.Presentation.ViewModel.FormRelationship;
using Presentation.Implementation.Presentation.ViewModel.ItemAssignee;
using Presentation.Implementation.Presentation.ViewModel.ItemController;
using Presentation.Implementation.Presentation.ViewModel.ItemSubscribe;
using Presentation.Implementation.Presentation.ViewModel.ItemOwner;
using Presentation.Implementation.Presentation.ViewModel.ItemShare;
using Presentation.Implementation.Presentation.ViewModel.IssueContent;
using Presentation.Implementation.Presentation.ViewModel.IssueHome;
using Presentation.Implementation.Presentation.ViewModel.IssueRelationship;
using Presentation.Implementation.Presentation.ViewModel.LinkField;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Form;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Issue;
using Presentation.Implementation.Presentation.ViewModel.LinkField.Reference;
using Presentation.Implementation.Presentation.ViewModel.LinkReference;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingHome;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingHome.Dashboard;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingHome.View;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.Content;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.RightSidebar;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.RightSidebar.ConnectivityTree;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.RightSidebar.ConnectivityTree.DragAndDrop;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.RightSidebar.IoP;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.TagItem;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.TagItem.Tab;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.TemplateAssignment;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.TepmplateAssignment.CheckedList;
using Presentation.Implementation.Presentation.ViewModel.LocationSettingView.Toolbar;
using Presentation.Implementation.Presentation.ViewModel.Login;
using Presentation.Implementation.Presentation.ViewModel.MarkupPage;
using Presentation.Implementation.Presentation.ViewModel.NotificationTrigger;
using Presentation.Implementation.Presentation.ViewModel.PermissionProfile;
using Presentation.Implementation.Presentation.ViewModel.Process.AddEdit;
using Presentation.Implementation.Presentation.ViewModel.Process.Home;
using Presentation.Implementation.Presentation.ViewModel.Process.State;
using Presentation.Implementation.Presentation.ViewModel.Process.View;
using Presentation.Implementation.Presentation.ViewModel.ProjectImport;
using Presentation.Implementation.Presentation.ViewModel.ProjectImport.Template;
using Presentation.Implementation.Presentation.ViewModel.ReportSetting;
using Presentation.Implementation.Presentation.ViewModel.SearchPageContent;
using Presentation.Implementation.Presentation.ViewModel.Settings;
using Presentation.Implementation.Presentation.ViewModel.Util;
using Presentation.Implementation.Presentation.ViewModel.ViewerHome;
using Presentation.Implementation.ViewModel.Select.Item;
using Presentation.Resource;
using Presentation.Resource.Factory;
using Presentation.Resource.Factory.FormulaField.Issue;
using Presentation.Resource.ModuleRegistration;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.Issue.AddEdit.Field;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.ItemOwner;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Field;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.Query;
using Presentation.ViewModel.Query.AggregationFee;
using Presentation.ViewModel.Query.AggregationTime;
using Presentation.ViewModel.Settings;
using Presentation.ViewModel.UrlProtcolLaunch;

namespace Presentation.Module
{
    /// <summary>
    /// This module registers the presentation layer's view models, navigation and resource
    /// services, and the factories that bind shared view models to a form, issue or process.
    /// </summary>
    public class PresentationViewModelModule : Autofac.Module
    {
        /// <summary>
        /// Lifetimes decide sharing. SingleInstance types live as long as the root container and
        /// keep their state across screens. InstancePerLifetimeScope types are shared within one
        /// scope only. InstancePerDependency types are new on every resolve.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Home screens are singletons, so returning to a screen reuses the same view model and
            // its state.
            builder.RegisterType<AssetHomeViewModel>().AsSelf().SingleInstance();
            // The tree picker is created fresh on each resolve, so separate pickers don't share a
            // selection.
            builder.RegisterType<LocationTreePickerViewModel>().AsSelf().InstancePerDependency();

            builder.RegisterType<ViewerHomeViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<ViewerCalenderExportViewModel>().AsSelf().InstancePerLifetimeScope();

            builder.RegisterType<SelectLocationViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<SelectLocationItemViewModel>().AsSelf().SingleInstance();

            // A new login view model is created each time, so earlier input is not carried over.
            builder.RegisterType<LoginViewModel>().AsSelf().InstancePerDependency();

            builder.RegisterType<LocationSettingHomeViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<TagItemContentViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<DashboardViewModel>().AsSelf().InstancePerLifetimeScope();

            // The location setting view and its content, toolbar and sidebar share one lifetime
            // scope. Resolving them in the same scope gives one set of instances that belong
            // together.
            builder.RegisterType<LocationSettingViewViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<LocationSettingViewContentViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<LocationSettingViewToolbarViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<LocationSettingViewRightSidebarViewModel>().AsSelf().InstancePerLifetimeScope();

            builder.RegisterType<FormFieldSettingViewModel>().AsSelf().SingleInstance();

            builder.RegisterType<FormFormFormViewModel>().AsSelf().SingleInstance();

            builder.RegisterType<TagItemTabContentViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<ConnectivityTreeViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<DragAndDropViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<IopViewModel>().AsSelf().InstancePerLifetimeScope();
            builder.RegisterType<CheckedListContentViewModel>().AsSelf().SingleInstance();

            builder.RegisterType<DeletedAssetContentViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<TrashBinViewModel>().AsSelf().InstancePerLifetimeScope();

            builder.RegisterType<SearchPageContentViewModel>().AsSelf().SingleInstance();

            builder.RegisterType<IssueHomeViewModel>().AsSelf().SingleInstance();
            // Without AsSelf or As, Autofac still exposes the type as itself, so this is
            // resolvable by its concrete type.
            builder.RegisterType<AggregationFeeMenuContent>().SingleInstance();

            // No lifetime is given, so Autofac's default applies and every resolve builds a new
            // factory.
            builder.RegisterType<DefaultFormViewerFactory>().As<IFormViewerFactory>();
            builder.RegisterType<DefaultFormViewerScreenFactory>().As<IFormViewerScreenFactory>();
            builder.RegisterType<ChannelFormViewerFactory>().SingleInstance();
            builder.RegisterType<FormLayoutFactory>().SingleInstance();

            // The resource manager and navigation services are singletons, so every view model
            // resolves the same instance.
            builder.RegisterType<ResourceManager>().As<IResourceManager>().SingleInstance();
            builder.RegisterType<DefaultLinkTypeIconResourceProvider>().As<ILinkTypeIconPathProvider>().SingleInstance();

            builder.RegisterType<ApplicationViewService>().As<IApplicationViewService>().SingleInstance();
            builder.RegisterType<ApplicationScreenService>().As<IApplicationScreenService>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
            // A new native factory is built for each dependency that asks for one.
            builder.RegisterType<NativeFactory>().As<INativeFactory>().InstancePerDependency();

            // The assignee, controller, viewer and subscriber list and detail view models are
            // singletons. Their converters are registered AsSelf, so only the concrete types can
            // be resolved.
            builder.RegisterType<ItemAssigneeWithItemListViewModel>().SingleInstance();
            builder.RegisterType<ItemAssigneeWithItemDetailViewModel>().SingleInstance();
            builder.RegisterType<DefaultItemAssigneeConverter>().AsSelf().SingleInstance();

            builder.RegisterType<ItemControllerWithItemListViewModel>().SingleInstance();
            builder.RegisterType<ItemControllerWithItemDetailViewModel>().SingleInstance();
            builder.RegisterType<DefaultItemControllerConverter>().AsSelf().SingleInstance();

            builder.RegisterType<ItemListViewerViewModel>().SingleInstance();
            builder.RegisterType<ItemDetailViewerViewModel>().SingleInstance();
            builder.RegisterType<DefaultItemViewerConverter>().AsSelf().SingleInstance();

            builder.RegisterType<ItemListSubscriberViewModel>().SingleInstance();
            builder.RegisterType<ItemDetailSubscriberViewModel>().SingleInstance();
            builder.RegisterType<DefaultItemSubscriberConverter>().AsSelf().SingleInstance();

            builder.RegisterType<ProjectImportViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<PuidTemplateViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<ZipTemplateViewModel>().InstancePerLifetimeScope();

            builder.RegisterType<RelationshipsViewModel>().SingleInstance();
            builder.RegisterType<IssueRelationshipViewModel>().SingleInstance();
            builder.RegisterType<IssueRelationshipsViewModel>().SingleInstance();
            builder.RegisterType<OutputPathBarViewModel>().SingleInstance();

            builder.RegisterType<SharedViewSettingsViewModel>().AsSelf().InstancePerLifetimeScope();

            builder.RegisterType<IssueContentViewModel>().InstancePerLifetimeScope();

            builder.RegisterType<ProcessHomeViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<ProcessViewViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<ProcessContentViewModel>().InstancePerLifetimeScope();
            builder.RegisterType<StateContentViewModel>().InstancePerLifetimeScope();

            builder.RegisterType<PermissionProfileContentViewModel>().InstancePerLifetimeScope();

            builder.RegisterType<UrlProtocolLaunchProcessor>().SingleInstance();

            builder.RegisterType<MarkupPageContentViewModel>().AsSelf().SingleInstance();
            builder.RegisterType<NotificationTriggerViewModel>().AsSelf().SingleInstance();

            builder.Register<Func<IIssueContext, ItemAssigneeHistoryViewModel>>(c =>
            {
                // The registration lambda's own context is only valid while this delegate is being
                // built, so a separate IComponentContext is resolved here and captured instead.
                // The returned factory runs later, after registration has finished, and resolving
                // through the captured c at that point would fail. Every factory below follows the
                // same pattern.
                var context = c.Resolve<IComponentContext>();
                // Each call builds a fresh assignee service bound to the given issue context, then
                // a view model around it. Two calls with the same context still produce two
                // separate services and view models.
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueAssigneeService>(TypedParameter.From(issueContext));
                    // The service is passed as a TypedParameter of the interface type, not of the
                    // concrete IssueAssigneeService type. Autofac matches a TypedParameter by its
                    // declared type, so it only binds to a constructor parameter declared as
                    // IItemAssigneeService when the generic argument names the interface.
                    return context.Resolve<ItemAssigneeHistoryViewModel>(TypedParameter.From<IItemAssigneeService>(service));
                };
            });
            builder.Register<Func<IFormContext, ItemAssigneeHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormAssigneeService>(TypedParameter.From(form));
                    return context.Resolve<ItemAssigneeHistoryViewModel>(TypedParameter.From<IItemAssigneeService>(service));
                };
            });

            builder.Register<Func<IIssueContext, ItemControllerHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueControllerService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemControllerHistoryViewModel>(TypedParameter.From<IItemControllerService>(service));
                };
            });
            // The process variant resolves a ProcessControllerService, so controller history for
            // processes and issues shares one view model type backed by different services.
            builder.Register<Func<IProcessContext, ItemControllerHistoryViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (ctx) =>
                {
                    var service = context.Resolve<ProcessControllerService>(TypedParameter.From(ctx));
                    return context.Resolve<ItemControllerHistoryViewModel>(TypedParameter.From<IItemControllerService>(service));
                };
            });

            // Viewer lists have form, issue and process variants. Autofac tells them apart only by
            // the delegate's parameter type, so each Func signature must stay unique.
            builder.Register<Func<IFormContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormViewerService>(TypedParameter.From(form));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });
            builder.Register<Func<IIssueContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueViewerService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });
            builder.Register<Func<IProcessContext, ItemViewerListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (processContext) =>
                {
                    var service = context.Resolve<ProcessViewerService>(TypedParameter.From(processContext));
                    return context.Resolve<ItemViewerListViewModel>(TypedParameter.From<IItemViewerService>(service));
                };
            });

            // Subscriber lists only have form and issue variants. Resolving Func<IProcessContext,
            // ItemSubscriberListViewModel> would not use any registration here.
            builder.Register<Func<IFormContext, ItemSubscriberListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (form) =>
                {
                    var service = context.Resolve<FormSubscriberService>(TypedParameter.From(form));
                    return context.Resolve<ItemSubscriberListViewModel>(TypedParameter.From<IItemSubscriberService>(service));
                };
            });
            builder.Register<Func<IIssueContext, ItemSubscriberListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                return (issueContext) =>
                {
                    var service = context.Resolve<IssueSubscriberService>(TypedParameter.From(issueContext));
                    return context.Resolve<ItemSubscriberListViewModel>(TypedParameter.From<IItemSubscriberService>(service));
                };
            });

            // Registered without a lifetime, so each resolve yields a new instance.
            // OptionElementContent is exposed only through its interfaces and cannot be resolved
            // by its concrete type.
            builder.RegisterType<CommentOptionContent>();
            builder.RegisterType<OptionElementContent>().AsImplementedInterfaces();

            // Nested Factory types are registered as themselves with the default per-dependency
            // lifetime.
            builder.RegisterType<ServerIdUniqueAssetSetView.Factory>();
            builder.RegisterType<ServerIdUniqueIssueSetView.Factory>();
            // Forms use a single, unkeyed sorting provider. Unlike link fields, no comparer is
            // chosen here, so the constructor's dependencies are resolved in the usual way.
            builder.RegisterType<GeneralSortingProvider<Form>>().As<ISortingProvider<Form>>();

            // The same generic type is registered twice, keyed by LinkFieldType, so Form and Issue
            // each get their own provider with a different comparer. Resolving
            // ISortingProvider<ILinkFieldTemplate> without a key finds no unkeyed registration
            // here. The named comparer is looked up only when the provider is built, so a missing
            // "FormLinkFieldTemplateComparer" surfaces at resolve time, not when the container is
            // built.
            builder.RegisterType<GeneralSortingProvider<ILinkFieldTemplate>>()
                .Keyed<ISortingProvider<ILinkFieldTemplate>>(LinkFieldType.Form)
                .WithParameter((p, c) => p.ParameterType == typeof(IComparer<ILinkFieldTemplate>),
                    (p, c) => c.ResolveNamed<IComparer<ILinkFieldTemplate>>("FormLinkFieldTemplateComparer"));
            builder.RegisterType<GeneralSortingProvider<ILinkFieldTemplate>>()
                .Keyed<ISortingProvider<ILinkFieldTemplate>>(LinkFieldType.Issue)
                .WithParameter((p, c) => p.ParameterType == typeof(IComparer<ILinkFieldTemplate>),
                    (p, c) => c.ResolveNamed<IComparer<ILinkFieldTemplate>>("IssueLinkFieldTemplateComparer"));
            // This block mirrors the template providers above but for LinkFieldWrapper. The
            // comparer names must match the names used where those comparers are registered.
            builder.RegisterType<GeneralSortingProvider<LinkFieldWrapper>>()
                .Keyed<ISortingProvider<LinkFieldWrapper>>(LinkFieldType.Form)
                .WithParameter((p, c) => p.ParameterType == typeof(IComparer<LinkFieldWrapper>),
                    (p, c) => c.ResolveNamed<IComparer<LinkFieldWrapper>>("FormLinkFieldWrapperComparer"));
            builder.RegisterType<GeneralSortingProvider<LinkFieldWrapper>>()
                .Keyed<ISortingProvider<LinkFieldWrapper>>(LinkFieldType.Issue)
                .WithParameter((p, c) => p.ParameterType == typeof(IComparer<LinkFieldWrapper>),
                    (p, c) => c.ResolveNamed<IComparer<LinkFieldWrapper>>("IssueLinkFieldWrapperComparer"));

            // Each call resolves an IssueLinkReferenceProvider for the given issue and passes it
            // to the list view model, typed as ILinkReferenceProvider so it matches the
            // constructor parameter.
            builder.Register<Func<IIssue, LinkReferenceListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                var resolveFunc = c.Resolve<Func<ILinkReferenceProvider, LinkReferenceListViewModel>>();
                return (issue) =>
                {
                    var provider = context.Resolve<IssueLinkReferenceProvider>(TypedParameter.From(issue));
                    return context.Resolve<LinkReferenceListViewModel>(TypedParameter.From<ILinkReferenceProvider>(provider));
                };
            });

            // This is the same construction as the issue variant, with a
            // ProcessLinkReferenceProvider bound to the process.
            builder.Register<Func<IProcess, LinkReferenceListViewModel>>(c =>
            {
                var context = c.Resolve<IComponentContext>();
                var resolveFunc = c.Resolve<Func<ILinkReferenceProvider, LinkReferenceListViewModel>>();
                return (process) =>
                {
                    var provider = context.Resolve<ProcessLinkReferenceProvider>(TypedParameter.From(process));
                    return context.Resolve<LinkReferenceListViewModel>(TypedParameter.From<ILinkReferenceProvider>(provider));
                };
            });

            // The converters and factories are resolved once when this delegate is built and are
            // reused on every call of the returned function.
            builder.Register<Func<FormFieldWrapper, LinkFieldWrapper>>(c =>
            {
                var templateConverter = c.Resolve<IConverter<IFormFieldTemplate, ILinkFieldTemplate<IFormFieldTemplate>>>();
                var historyConverter = c.Resolve<IConverter<IFormFieldHistory, ILinkFieldHistory<IFormFieldHistory>>>();

                var linkFieldWrapperFactory = c
                    .Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController, IObservable<ILinkFieldHistory>,
                        IObservable<bool>, LinkFieldWrapper>>();

                var linkFieldControllerFactory = c.Resolve<Func<IFormContext, ILinkFieldTemplate<IFormFieldTemplate>, FormLinkFieldController>>();
                var drawingContextResolverFactory = c.Resolve<Func<IFormContext, FormLocationContextResolver>>();

                // This factory turns a form field wrapper into a link field wrapper whose
                // controller can edit the form field.
                return (fw) =>
                {
                    // The template is converted once, and the same instance goes to both the
                    // wrapper and the controller factory.
                    var template = templateConverter.Convert(fw.FormFieldTemplate);
                    // One FormContext is created per call and shared by the location resolver and
                    // the controller, so both see the same Form. Creating a separate context for
                    // each would leave them holding unrelated objects.
                    var formContext = new Implementation.Context.FormContext() {Form = fw.Form};

                    return linkFieldWrapperFactory(fw.Form,
                        drawingContextResolverFactory(formContext),
                        template,
                        linkFieldControllerFactory(formContext, template),
                        fw.LatestFormFieldHistoryObservable.Select(h => h != null ? historyConverter.Convert(h) : null),
                        fw.IsEditable
                    );
                };
            });

            // This factory is for issue link fields shown without an edit view model. The
            // controller comes from a factory with no arguments, so it is bound to neither the
            // issue nor the template.
            builder.Register<Func<IIssue, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>>(c =>
            {
                var templateConverter = c.Resolve<IConverter<IIssueFieldTemplate, ILinkFieldTemplate<IIssueFieldTemplate>>>();
                var historyConverter = c.Resolve<IConverter<IIssueFieldHistory, ILinkFieldHistory<IIssueFieldHistory>>>();

                var linkFieldWrapperFactory = c.Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController,
                    IObservable<ILinkFieldHistory>, IObservable<bool>, LinkFieldWrapper>>();

                // Every wrapper built by this factory gets a NotEditableLinkFieldController,
                // whatever the IObservable<bool> editability stream says.
                var linkFieldControllerFactory = c.Resolve<Func<NotEditableLinkFieldController>>();
                var drawingContextResolverFactory = c.Resolve<Func<IIssue, IssueLocationContextResolver>>();

                return (i, t, h, e) => linkFieldWrapperFactory(
                    i,
                    drawingContextResolverFactory(i),
                    templateConverter.Convert(t),
                    linkFieldControllerFactory(),
                    h.Select(a => a != null ? historyConverter.Convert(a) : null),
                    e
                );
            });

            // This factory is for issues being edited. The edit view model supplies the issue and
            // is handed to the controller, so the controller can act on that view model.
            builder.Register<Func<IssueEditLinkFieldViewModel, IIssueFieldTemplate, IObservable<IIssueFieldHistory>, IObservable<bool>, LinkFieldWrapper>>(
                c =>
                {
                    var templateConverter = c.Resolve<IConverter<IIssueFieldTemplate, ILinkFieldTemplate<IIssueFieldTemplate>>>();
                    var historyConverter = c.Resolve<IConverter<IIssueFieldHistory, ILinkFieldHistory<IIssueFieldHistory>>>();

                    var linkFieldWrapperFactory = c.Resolve<Func<IEntity, ILocationContextResolver, ILinkFieldTemplate, ILinkFieldController,
                        IObservable<ILinkFieldHistory>, IObservable<bool>, LinkFieldWrapper>>();

                    var linkFieldControllerFactory =
                        c.Resolve<Func<ILinkFieldTemplate<IIssueFieldTemplate>, IssueEditLinkFieldViewModel, IssueEditLinkFieldController>>();
                    var drawingContextResolverFactory = c.Resolve<Func<IIssue, IssueLocationContextResolver>>();

                    return (i, t, h, e) =>
                    {
                        // The converted template is kept in a local because the wrapper and the
                        // controller must receive the same instance.
                        var template = templateConverter.Convert(t);

                        return linkFieldWrapperFactory(
                            i.Issue,
                            drawingContextResolverFactory(i.Issue),
                            template,
                            linkFieldControllerFactory(template, i),
                            h.Select(b => b != null ? historyConverter.Convert(b) : null),
                            e
                        );
                    };
                });
        }
    }
}
