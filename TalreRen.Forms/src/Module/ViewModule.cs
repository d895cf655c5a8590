/*
 * Registers with Autofac an IViewActivator<TViewModel> for each navigable view model, together
 * with the web view wrappers and content views that the resulting Xamarin.Forms pages need. Most
 * view model and page pairs go through RegisterContentPageActivator. It wraps the page's
 * parameterless constructor and an optional initializer, which fills factory or resolver
 * properties from the container once the page exists. Four open generic picker view models
 * (single, barcode scanning, multi and grouped) are mapped to nested activator classes, so each
 * closed picker view model resolves without a line of its own. A list of weak references, shared
 * by two registrations, records every PlanViewerWebViewWrapper the container creates and serves
 * IPlanViewerLegendImageProvider from it. Nothing is resolved until the container is built, so the
 * order of registrations inside Load does not decide which dependencies can be found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Presentation.Contract.Provider;
using Presentation.UI.Generic.DashboardViewer;
using Presentation.UI.Generic.FormTemplateViewer;
using Presentation.UI.Generic.FormViewer.AutoFill.Control.ExternalEditor;
using Presentation.UI.Generic.FormViewer.Control.ExternalEditor;
using Presentation.UI.Generic.FormViewer.History.Control.External;
using Presentation.UI.Generic.ImageViewer;
using Presentation.UI.Generic.PlanViewer.Control;
using Presentation.ViewModel.About.Credit;
using Presentation.ViewModel.Account;
using Presentation.ViewModel.Announcement;
using Presentation.ViewModel.Authentication;
using Presentation.ViewModel.DataMigration;
using Presentation.ViewModel.DashboardViewer;
using Presentation.ViewModel.Debug;
using Presentation.ViewModel.Demo;
using Presentation.ViewModel.Diagnostic;
using Presentation.ViewModel.Dialog;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.Feature;
using Presentation.ViewModel.Finder;
using Presentation.ViewModel.Form;
using Presentation.ViewModel.FormTemplateViewer;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.AutoFill;
using Presentation.ViewModel.FormViewer.History;
using Presentation.ViewModel.Issue;
using Presentation.ViewModel.Issue.AddEdit;
using Presentation.ViewModel.Issue.AddEdit.AutoFill;
using Presentation.ViewModel.Issue.Detail;
using Presentation.ViewModel.Issue.History;
using Presentation.ViewModel.ItemAssign;
using Presentation.ViewModel.ItemController;
using Presentation.ViewModel.ItemShare;
using Presentation.ViewModel.ItemSubscribe;
using Presentation.ViewModel.LinkField;
using Presentation.ViewModel.LinkField.Add;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Item;
using Presentation.ViewModel.LinkField.Reference;
using Presentation.ViewModel.LinkField.ViewEdit;
using Presentation.ViewModel.Location;
using Presentation.ViewModel.Menu;
using Presentation.ViewModel.Onboarding;
using Presentation.ViewModel.Picker;
using Presentation.ViewModel.Picker.Category;
using Presentation.ViewModel.Picker.ExternalCamera;
using Presentation.ViewModel.Picker.File;
using Presentation.ViewModel.Picker.Form;
using Presentation.ViewModel.Picker.Issue;
using Presentation.ViewModel.Picker.Item.Profile;
using Presentation.ViewModel.Picker.Location;
using Presentation.ViewModel.Picker.Process;
using Presentation.ViewModel.Picker.Project;
using Presentation.ViewModel.Picker.Team;
using Presentation.ViewModel.Picker.User;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.PlanViewer.Add;
using Presentation.ViewModel.PlanViewer.Control;
using Presentation.ViewModel.PlanViewer.Detail;
using Presentation.ViewModel.PlanViewer.SummaryList;
using Presentation.ViewModel.Process;
using Presentation.ViewModel.Process.AddEdit;
using Presentation.ViewModel.Process.Detail;
using Presentation.ViewModel.Project;
using Presentation.ViewModel.Project.LaunchPad;
using Presentation.ViewModel.Settings;
using Presentation.ViewModel.Settings.DisplaySettings;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Form;
using Presentation.ViewModel.UnifiedSearch.Filter.FieldData.Issue;
using Presentation.ViewModel.UnifiedSearch.Persistence;
using ApplicationService.Navigation.Resolver;
using TalreRen.Forms.View.About.Credit;
using TalreRen.Forms.View.Account;
using TalreRen.Forms.View.Announcement;
using TalreRen.Forms.View.Authentication;
using TalreRen.Forms.View.DataMigration;
using TalreRen.Forms.View.DashboardViewer;
using TalreRen.Forms.View.Debug;
using TalreRen.Forms.View.Demo;
using TalreRen.Forms.View.Diagnostic;
using TalreRen.Forms.View.Dialog;
using TalreRen.Forms.View.DocumentPreview;
using TalreRen.Forms.View.DocumentRepository;
using TalreRen.Forms.View.Feature;
using TalreRen.Forms.View.Finder;
using TalreRen.Forms.View.Form;
using TalreRen.Forms.View.Settings;
using TalreRen.Forms.View.FormViewer;
using TalreRen.Forms.View.FormViewer.AutoFill;
using TalreRen.Forms.View.FormViewer.AutoFill.Control.ExternalEditor;
using TalreRen.Forms.View.FormViewer.AutoFill.Control.InlineEditor;
using TalreRen.Forms.View.FormViewer.Control.ExternalEditor;
using TalreRen.Forms.View.FormViewer.Control.InlineEditor;
using TalreRen.Forms.View.FormViewer.History;
using TalreRen.Forms.View.FormViewer.History.Control.External;
using TalreRen.Forms.View.FormViewer.History.Control.Inline;
using TalreRen.Forms.View.Issue.AddEdit;
using TalreRen.Forms.View.Issue.AddEdit.AutoFill;
using TalreRen.Forms.View.Issue.Detail;
using TalreRen.Forms.View.Issue.History;
using TalreRen.Forms.View.ItemAssign;
using TalreRen.Forms.View.ItemController;
using TalreRen.Forms.View.ItemShare;
using TalreRen.Forms.View.ItemSubscribe;
using TalreRen.Forms.View.LinkField;
using TalreRen.Forms.View.LinkField.Add;
using TalreRen.Forms.View.LinkField.Add.Document;
using TalreRen.Forms.View.LinkField.Add.Item;
using TalreRen.Forms.View.LinkField.Reference;
using TalreRen.Forms.View.LinkField.ViewEdit;
using TalreRen.Forms.View.Location;
using TalreRen.Forms.View.Menu;
using TalreRen.Forms.View.Onboarding;
using TalreRen.Forms.View.Picker;
using TalreRen.Forms.View.Picker.Category;
using TalreRen.Forms.View.Picker.ExternalCamera;
using TalreRen.Forms.View.Picker.File;
using TalreRen.Forms.View.Picker.Form;
using TalreRen.Forms.View.Picker.Issue;
using TalreRen.Forms.View.Picker.Item.Profile;
using TalreRen.Forms.View.Picker.Location;
using TalreRen.Forms.View.Picker.Process;
using TalreRen.Forms.View.Picker.Project;
using TalreRen.Forms.View.Picker.Team;
using TalreRen.Forms.View.Picker.User;
using TalreRen.Forms.View.PlanViewer;
using TalreRen.Forms.View.PlanViewer.Add;
using TalreRen.Forms.View.PlanViewer.Detail;
using TalreRen.Forms.View.PlanViewer.Legend;
using TalreRen.Forms.View.PlanViewer.SummaryList;
using TalreRen.Forms.View.Process;
using TalreRen.Forms.View.Process.AddEdit;
using TalreRen.Forms.View.Process.Detail;
using TalreRen.Forms.View.Project;
using TalreRen.Forms.View.Project.LaunchPad;
using TalreRen.Forms.View.UnifiedSearch;
using TalreRen.Forms.View.UnifiedSearch.FieldData;
using TalreRen.Forms.View.UnifiedSearch.FieldData.Form;
using TalreRen.Forms.View.UnifiedSearch.FieldData.Issue;
using TalreRen.Forms.View.UnifiedSearch.Persistence;
using TalreRen.Toolkit.XF.Extensions;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using TalreRen.Forms.View.Settings.DisplaySettings;
using Presentation.UI.Generic.Contract.DashboardViewer;
using Presentation.UI.Generic.Contract.FormTemplateViewer;
using Presentation.UI.Generic.Contract.PlanViewer;
using Presentation.UI.Generic.PlanViewer;
using Xamarin.Forms;

namespace TalreRen.Forms.Module
{
    /// <summary>
    /// An Autofac module: passing it to RegisterModule on a ContainerBuilder runs Load against that
    /// builder while the container is being built.
    /// </summary>
    public class ViewModule : Autofac.Module
    {
        /// <summary>
        /// None of the registrations below sets a lifetime, so all of them are per-dependency
        /// components. Each resolution therefore yields a new activator, view or wrapper.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Register XamarinPageViewActivators for each INavigableViewModel

            RegisterContentPageActivator<CreditListViewModel, CreditListContentPage>(builder);
            // The helper only requires the page type to derive from Page and implement IViewFor of
            // its view model. Popup pages, backdrop pages and tabbed pages therefore go through
            // the same call as content pages.
            RegisterContentPageActivator<UserAccountSettingsViewModel, UserAccountSettingsPopupPage>(builder);
            RegisterContentPageActivator<AnnouncementListViewModel, AnnouncementListContentPage>(builder);
            // Each authentication step has its own view model type, so each step gets its own
            // IViewActivator registration and page.
            RegisterContentPageActivator<AuthenticationCompanyUrlViewModel, AuthenticationCompanyUrlContentPage>(builder);
            RegisterContentPageActivator<AuthenticationUserNameViewModel, AuthenticationUserNameContentPage>(builder);
            RegisterContentPageActivator<AuthenticationUserNamePasswordViewModel, AuthenticationUserNamePasswordContentPage>(builder);
            RegisterContentPageActivator<AuthenticationPasscodeViewModel, AuthenticationPasscodeContentPage>(builder);
            RegisterContentPageActivator<AuthenticationPushAuthenticationApprovalWaitingViewModel, AuthenticationPushAuthenticationApprovalWaitingContentPage>(builder);
            RegisterContentPageActivator<AuthenticationPushAuthenticationApprovalViewModel, AuthenticationPushAuthenticationApprovalContentPage>(builder);
            RegisterContentPageActivator<PasscodeGeneratorViewModel, PasscodeGeneratorContentPage>(builder);
            RegisterContentPageActivator<DataMigrationViewModel, DataMigrationContentPage>(builder);

            // Registered so the three-argument Func resolved below can build it. Autofac's
            // parameterized Func matches the view model and the delegate to the wrapper's
            // constructor parameters by type, so each call returns a new wrapper bound to the
            // arguments given.
            builder.RegisterType<DashboardViewerWebViewWrapper>();
            RegisterContentPageActivator<DashboardViewerViewModel, DashboardViewerContentPage>(builder, (page, c) =>
            {
                // The factory is resolved once, when the page is created, and stored on the page.
                // The page can then create wrappers later without any reference to the container.
                page.DashboardViewerWebViewWrapperFactory = c.Resolve<Func<DashboardViewerViewModel, IDashboardViewerWebViewDelegate, DashboardViewerWebViewWrapper>>();
            });
            // Pages registered without an initializer are built by their parameterless constructor
            // alone, with no property set afterwards by this module.
            RegisterContentPageActivator<DebugViewModel, DebugContentPage>(builder);
            RegisterContentPageActivator<LogRecordingSessionViewerViewModel, LogRecordingSessionViewerContentPage>(builder);
            RegisterContentPageActivator<OverrideWebViewConfigurationViewModel, OverrideWebViewConfigurationContentPage>(builder);

            RegisterContentPageActivator<RequestForDemoViewModel, RequestForDemoContentPage>(builder);

            RegisterContentPageActivator<DiagnosticRunnerViewModel, DiagnosticRunnerContentPage>(builder);
            RegisterContentPageActivator<DialogProgressViewModel, DialogProgressPopupPage>(builder);
            // Registered so the Func<GenericDocumentPreviewContentView> given to the document
            // preview page below can create it.
            builder.RegisterType<GenericDocumentPreviewContentView>();
            // The predicate limits property injection to the single wrapper factory property.
            // Autofac leaves every other public settable property of the view as it is.
            builder.RegisterType<PanoramaImagePreviewContentView>().PropertiesAutowired((p, _) =>
                p.Name == nameof(PanoramaImagePreviewContentView.PanoramaImageViewerWebViewWrapperFactory));
            // Plain type registration; the preview page gets a Func for it, so each call creates a
            // new PDF preview view.
            builder.RegisterType<SyncFusionPdfDocumentPreviewContentView>();
            // This is registered after the view whose factory property needs it. The order is
            // irrelevant, because Autofac resolves nothing until the container is built.
            builder.RegisterType<PanoramaImageViewerWebViewWrapper>();
            // Each of the three factories creates a new view on each call. Which one the page
            // calls for a given document is decided inside the page, not here.
            RegisterContentPageActivator<DocumentPreviewViewModel, DocumentPreviewContentPage>(builder, (page, c) =>
            {
                page.GenericDocumentPreviewContentViewFactory = c.Resolve<Func<GenericDocumentPreviewContentView>>();
                page.PanoramaImagePreviewContentViewViewFactory = c.Resolve<Func<PanoramaImagePreviewContentView>>();
                page.PdfDocumentPreviewContentViewFactory = c.Resolve<Func<SyncFusionPdfDocumentPreviewContentView>>();
            });

            RegisterContentPageActivator<DocumentRepositoryViewModel, DocumentRepositoryTabbedPage>(builder);
            RegisterContentPageActivator<FeaturePreviewListViewModel, FeaturePreviewListContentPage>(builder);
            RegisterContentPageActivator<IssueFinderViewModel, IssueFinderBackdropContentPage>(builder);
            RegisterContentPageActivator<ProcessFinderViewModel, ProcessFinderBackdropContentPage>(builder);
            RegisterContentPageActivator<FormCommentMentionedUserListViewModel, FormCommentMentionedUserListPopupPage>(builder);

            // This uses the same pattern as the panorama preview: the wrapper is registered so
            // that the content view's single autowired factory property can create it.
            builder.RegisterType<ExternalEditorFormAutoFillEditorControlWebViewWrapper>();
            // Only the wrapper factory property is injected, so the view's other settable
            // properties keep their defaults.
            builder.RegisterType<ExternalFormAutoFillEditorControlContentView>().PropertiesAutowired((p, _) =>
                p.Name == nameof(ExternalFormAutoFillEditorControlContentView.ExternalEditorFormAutoFillEditorControlWebViewWrapperFactory));
            // The inline editor view is registered without property injection; Autofac builds it
            // through its constructor and sets nothing afterwards.
            builder.RegisterType<InlineFormAutoFillEditorControlContentView>();
            builder.RegisterType<ExternalFormHistoryViewerWebViewWrapper>();
            // Injection is limited to the history viewer wrapper factory property, as for the
            // other external controls.
            builder.RegisterType<ExternalFormHistoryControlContentView>().PropertiesAutowired((p, _) =>
                p.Name == nameof(ExternalFormHistoryControlContentView.ExternalFormHistoryViewerWebViewWrapperFactory));
            builder.RegisterType<InlineFormHistoryControlContentView>();


            // Both form history pages receive the same pair of external and inline history control
            // factories, and each call produces a new control.
            RegisterContentPageActivator<FormAggregatedHistoryViewModel, FormAggregatedHistoryContentPage>(builder, (page, c) =>
            {
                page.ExternalFormHistoryControlContentViewFactory = c.Resolve<Func<ExternalFormHistoryControlContentView>>();
                page.InlineFormHistoryControlContentViewFactory = c.Resolve<Func<InlineFormHistoryControlContentView>>();
            });
            // The registered page type here is a proxy class. It still has to meet the Page,
            // IViewFor<FormHistoryViewModel> and new() constraints of the helper.
            RegisterContentPageActivator<FormHistoryViewModel, FormHistoryContentPageProxy>(builder, (page, c) =>
            {
                page.ExternalFormHistoryControlContentViewFactory = c.Resolve<Func<ExternalFormHistoryControlContentView>>();
                page.InlineFormHistoryControlContentViewFactory = c.Resolve<Func<InlineFormHistoryControlContentView>>();
            });

            // The auto-fill editor page gets factories for both the external and the inline
            // auto-fill editor controls registered above.
            RegisterContentPageActivator<FormAutoFillEditorViewModel, FormAutoFillEditorContentPage>(builder, (page, c) =>
            {
                page.ExternalFormAutoFillEditorControlContentViewFactory = c.Resolve<Func<ExternalFormAutoFillEditorControlContentView>>();
                page.InlineFormAutoFillEditorControlContentViewFactory = c.Resolve<Func<InlineFormAutoFillEditorControlContentView>>();
            });

            // Registered so the external editor control view's factory property, the only one
            // autowired, can create wrappers.
            builder.RegisterType<ExternalEditorFormViewerControlWebViewWrapper>();
            builder.RegisterType<ExternalEditorFormViewerControlContentView>().PropertiesAutowired((p, _) =>
                p.Name == nameof(ExternalEditorFormViewerControlContentView.ExternalEditorFormViewerControlWebViewWrapperFactory));
            builder.RegisterType<InlineEditorFormViewerControlContentView>();
            // The form viewer page receives both editor control factories, so it can build either
            // kind of control itself after construction.
            RegisterContentPageActivator<FormViewerViewModel, FormViewerContentPage>(builder, (page, c) =>
            {
                page.ExternalEditorFormViewerControlContentViewFactory = c.Resolve<Func<ExternalEditorFormViewerControlContentView>>();
                page.InlineEditorFormViewerControlContentViewFactory = c.Resolve<Func<InlineEditorFormViewerControlContentView>>();
            });

            RegisterContentPageActivator<FormViewerFormStatusHistoryViewModel, FormViewerFormStatusHistoryPopupPage>(builder);
            RegisterContentPageActivator<FormViewerFormCommentHistoryViewModel, FormViewerFormCommentHistoryPopupPage>(builder);
            RegisterContentPageActivator<FormViewerAddFormCommentViewModel, FormViewerAddFormCommentPopupPage>(builder);
            RegisterContentPageActivator<IssueAutoFillEditorViewModel, IssueAutoFillEditorContentPage>(builder);
            RegisterContentPageActivator<AddIssueStatusViewModel, AddIssueStatusPopupPage>(builder);
            RegisterContentPageActivator<IssueEditViewModel, IssueEditContentPage>(builder);
            // Besides the plan viewer wrapper factory, this activator overrides the default
            // EagerInitWithInitialNavigationStack strategy. The value is only handed to
            // XamarinPageViewActivator, which decides what it means.
            RegisterContentPageActivator<IssueDetailViewModel, IssueDetailContentPage>(builder,
                (page, c) =>
                {
                    // The factory goes through the PlanViewerWebViewWrapper self registration
                    // further down. That registration also records each new wrapper in the weak
                    // reference list used for the legend image provider.
                    page.PlanViewerWebViewWrapperFactory = c.Resolve<Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper>>();
                },
                ActivationStrategy.LazyInitAndReplaceNavigationStack);
            RegisterContentPageActivator<AddIssueCommentViewModel, IssueDetailAddCommentPopupPage>(builder);
            RegisterContentPageActivator<IssueCommentMentionedUserListViewModel, IssueCommentMentionedUserListPopupPage>(builder);
            RegisterContentPageActivator<IssueAggregatedHistoryViewModel, IssueAggregatedHistoryContentPage>(builder);
            RegisterContentPageActivator<IssueChronologicalHistoryViewModel, IssueChronologicalHistoryContentPage>(builder);
            // This page receives the IViewActivatorResolver itself rather than specific view
            // factories. It can then obtain activators for other view models after it has been
            // created.
            RegisterContentPageActivator<IssueHistoryViewModel, IssueHistoryContentPage>(builder, (page, c) =>
            {
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<ChangeItemAssigneeViewModel, ChangeItemAssigneePopupPage>(builder);
            RegisterContentPageActivator<ItemAssigneeHistoryViewModel, ItemAssigneeHistoryPopupPage>(builder);
            RegisterContentPageActivator<ChangeItemControllerViewModel, ChangeItemControllerPopupPage>(builder);
            RegisterContentPageActivator<ItemControllerHistoryViewModel, ItemControllerHistoryPopupPage>(builder);
            RegisterContentPageActivator<ItemViewerListViewModel, ItemViewerListPopupPage>(builder);
            RegisterContentPageActivator<ItemSubscriberListViewModel, ItemSubscriberListPopupPage>(builder);
            RegisterContentPageActivator<ChangeItemControllerViewModel, ChangeItemControllerPopupPage>(builder);
            RegisterContentPageActivator<ItemControllerHistoryViewModel, ItemControllerHistoryPopupPage>(builder);
            RegisterContentPageActivator<ItemViewerListViewModel, ItemViewerListPopupPage>(builder);
            RegisterContentPageActivator<LinkDocumentListPreviewViewModel, LinkDocumentListPreviewContentPage>(builder);
            RegisterContentPageActivator<LinkExistingIssueViewModel, LinkExistingIssueBackdropContentPage>(builder);
            RegisterContentPageActivator<LinkExistingProcessViewModel, LinkExistingProcessBackdropContentPage>(builder);
            RegisterContentPageActivator<SelectedIssueListViewModel, SelectedIssueListContentPage>(builder);
            RegisterContentPageActivator<SelectedProcessListViewModel, SelectedProcessListContentPage>(builder);
            // Like the issue history page, this page is given the activator resolver instead of
            // individual factories.
            RegisterContentPageActivator<LinkItemFromPlanViewerViewModel, LinkItemFromPlanViewerContentPage>(builder, (page, c) =>
            {
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<ViewEditAllTypeLinkViewModel, ViewEditAllTypeLinkContentPage>(builder);
            RegisterContentPageActivator<ViewEditIssueLinkViewModel, ViewEditIssueLinkContentPage>(builder);
            RegisterContentPageActivator<ViewEditProcessLinkViewModel, ViewEditProcessLinkContentPage>(builder);
            RegisterContentPageActivator<ViewEditDocumentLinkViewModel, ViewEditDocumentLinkContentPage>(builder);
            RegisterContentPageActivator<IssueReferenceListViewModel, IssueReferenceListContentPage>(builder);
            RegisterContentPageActivator<ProcessReferenceListViewModel, ProcessReferenceListContentPage>(builder);
            // A tabbed page that also receives the activator resolver through its initializer.
            RegisterContentPageActivator<LinkFieldListAndReferenceListViewModel, LinkFieldListAndReferenceListTabbedPage>(builder, (page, c) =>
            {
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<LinkReferenceListViewModel, LinkReferenceListContentPage>(builder, (page, c) =>
            {
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<LinkFieldListViewModel, LinkFieldListContentPage>(builder);
            RegisterContentPageActivator<AddEditLocationViewModel, AddEditLocationPopupPage>(builder);
            RegisterContentPageActivator<MainSideMenuViewModel, MainSideMenuContentPage>(builder);
            RegisterContentPageActivator<OnboardingViewModel, OnboardingContentPage>(builder);
            RegisterContentPageActivator<SubcategoryPickerViewModel, SubcategoryPickerContentPage>(builder);
            RegisterContentPageActivator<ExternalCameraPickerViewModel, ExternalCameraPickerPopupPage>(builder);
            RegisterContentPageActivator<FilePickerViewModel, FilePickerContentPage>(builder);
            RegisterContentPageActivator<FormPickerViewModel, FormPickerPopupPage>(builder);
            RegisterContentPageActivator<IssuePickerViewModel, IssuePickerBackdropContentPage>(builder);
            RegisterContentPageActivator<ItemProfilePickerViewModel, ItemProfileGroupedPickerPopupPage>(builder);
            // Both drawing pickers receive the same plan viewer wrapper factory. The wrappers they
            // create are therefore also recorded in the weak reference list below.
            RegisterContentPageActivator<LocationOnDrawingPickerViewModel, LocationOnDrawingPickerContentPage>(builder,
                (page, c) =>
                {
                    page.PlanViewerWebViewWrapperFactory = c.Resolve<Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper>>();
                }
            );
            RegisterContentPageActivator<LocationAndCoordinatesOnDrawingPickerViewModel, LocationAndCoordinatesOnDrawingPickerContentPage>(builder,
                (page, c) =>
                {
                    page.PlanViewerWebViewWrapperFactory = c.Resolve<Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper>>();
                }
            );
            RegisterContentPageActivator<ProcessPickerViewModel, ProcessPickerBackdropContentPage>(builder);
            RegisterContentPageActivator<ProjectSynchronizationModePickerViewModel, ProjectSynchronizationModePickerPopupContentPage>(builder);
            RegisterContentPageActivator<TeamPickerViewModel, TeamPickerPopupPage>(builder);
            RegisterContentPageActivator<UserPickerViewModel, UserPickerPopupPage>(builder);

            // typeof on an unbound generic gives the open definition IViewActivator<>.
            Type xfPickerViewActivatorGenericType = typeof(IViewActivator<>);
            Type xfOpenPickerViewModelGenericType = typeof(PickerViewModel<>);
            // MakeGenericType with the open PickerViewModel<> yields
            // IViewActivator<PickerViewModel<T>> with T still open. Autofac accepts this as the
            // service of an open generic registration. A request for
            // IViewActivator<PickerViewModel<X>> then closes XFOpenPickerViewActivator<X>,
            // provided X is a class implementing IOptionViewModel.
            Type xfOpenPickerViewActivatorInterfaceGenericType = xfPickerViewActivatorGenericType.MakeGenericType(xfOpenPickerViewModelGenericType);
            // RegisterGeneric creates the activator by reflection and cannot take a lambda. This
            // is why each nested activator class puts its page factory in its own parameterless
            // constructor.
            builder.RegisterGeneric(typeof(XFOpenPickerViewActivator<>)).As(xfOpenPickerViewActivatorInterfaceGenericType);

            // This builds the same shape of service for barcode scanning pickers; IViewActivator<>
            // is fetched again under a new name but is the same type.
            Type xfPickerWithBarcodeScanningViewActivatorGenericType = typeof(IViewActivator<>);
            Type xfOpenPickerWithBarcodeScanningViewModelGenericType = typeof(PickerWithBarcodeScanningViewModel<>);
            Type xfOpenPickerWithBarcodeScanningViewActivatorInterfaceGenericType =
                xfPickerWithBarcodeScanningViewActivatorGenericType.MakeGenericType(
                    xfOpenPickerWithBarcodeScanningViewModelGenericType);
            builder.RegisterGeneric(typeof(XFOpenPickerWithBarcodeScanningViewActivator<>))
                .As(xfOpenPickerWithBarcodeScanningViewActivatorInterfaceGenericType);

            // Open generic mapping for multi-selection pickers, built the same way.
            Type xfMultiPickerViewActivatorGenericType = typeof(IViewActivator<>);
            Type xfOpenMultiPickerViewModelGenericType = typeof(MultiPickerViewModel<>);
            Type xfOpenMultiPickerViewActivatorInterfaceGenericType = xfMultiPickerViewActivatorGenericType.MakeGenericType(xfOpenMultiPickerViewModelGenericType);
            builder.RegisterGeneric(typeof(XFOpenMultiPickerViewActivator<>)).As(xfOpenMultiPickerViewActivatorInterfaceGenericType);

            // Open generic mapping for grouped pickers, built the same way.
            Type xfGroupedPickerViewActivatorGenericType = typeof(IViewActivator<>);
            Type xfOpenGroupedPickerViewModelGenericType = typeof(GroupedPickerViewModel<>);
            Type xfOpenGroupedPickerViewActivatorInterfaceGenericType =
                xfGroupedPickerViewActivatorGenericType.MakeGenericType(xfOpenGroupedPickerViewModelGenericType);
            builder.RegisterGeneric(typeof(XFOpenGroupedPickerViewActivator<>)).As(xfOpenGroupedPickerViewActivatorInterfaceGenericType);

            RegisterContentPageActivator<PlanViewerQuickAddItemViewModel, PlanViewerQuickAddItemPopupPage>(builder);
            RegisterContentPageActivator<PlanViewerSelectItemToAddViewModel, PlanViewerSelectItemToAddContentPage>(builder);
            // The location detail page gets the activator resolver, like the other pages that open
            // further views themselves.
            RegisterContentPageActivator<PlanViewerLocationDetailViewModel, PlanViewerLocationDetailContentPage>(builder, (page, c) =>
            {
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<IssueSummaryListViewModel, IssueSummaryListContentPage>(builder);
            RegisterContentPageActivator<LocationSummaryListViewModel, LocationSummaryListContentPage>(builder);
            RegisterContentPageActivator<ProcessSummaryListViewModel, ProcessSummaryListContentPage>(builder);

            {
                /* The PlanViewerWebViewWrapper instances are tracked through weak references so that the
                   IPlanViewerLegendImageProvider can be served by the first live, non-disposed wrapper.
                   Entries whose wrapper was collected or disposed are dropped on each resolution.
                */

                /*NOTE: IPlanViewerLegendImageProvider contract breaks the Plan Viewer View/ViewModel architecture design convention a little bit though we attempted to keep
                          it minimal and justified by injecting an IPlanViewerLegendImageProvider and not a view model instance.
                          An alternative would be to send the legend state back and forth to the view model in JavaScript, however the PlanViewerLegend
                          implementation happens in JS on the web view side as per our existing architecture.
                       */

                List<WeakReference<PlanViewerWebViewWrapper>> planViewerWebWrappers =
                    new List<WeakReference<PlanViewerWebViewWrapper>>();

                builder
                    .Register<PlanViewerWebViewWrapper>(c =>
                    {
                        // The scan runs in insertion order and keeps the first wrapper whose
                        // target is still alive and not disposed. For example, entries [collected,
                        // disposed, live A, live B] yield A.
                        PlanViewerWebViewWrapper planViewerWebViewWrapper = planViewerWebWrappers
                            .Select(wr =>
                            {
                                if (wr.TryGetTarget(out PlanViewerWebViewWrapper p))
                                {
                                    if (!p.IsDisposed)
                                    {
                                        return p;
                                    }
                                }

                                // A collected or disposed entry maps to null, so FirstOrDefault
                                // skips it. If no entry qualifies, including an empty list, the
                                // lambda returns null.
                                return null;
                            })
                            .FirstOrDefault(w => w != null);

                        // Pruning runs after the selection on each resolution, so the example
                        // above leaves [A, B]. Without it, entries for collected or disposed
                        // wrappers would pile up in the list for as long as the container lives.
                        planViewerWebWrappers.RemoveAll(wr =>
                            !wr.TryGetTarget(out PlanViewerWebViewWrapper p) ||
                            p.IsDisposed);

                        // Nothing is cached: the provider has no lifetime set, so each resolution
                        // repeats the scan. Once the earlier wrapper is disposed, a later
                        // resolution can return a different one.
                        return planViewerWebViewWrapper;
                    })
                    .As<IPlanViewerLegendImageProvider>();

                // Only this registration exposes PlanViewerWebViewWrapper as itself, so every
                // wrapper factory in this module goes through it. OnActivated appends a weak
                // reference, so the list does not keep a wrapper alive by itself.
                builder.RegisterType<PlanViewerWebViewWrapper>().AsSelf().OnActivated(args =>
                    planViewerWebWrappers.Add(new WeakReference<PlanViewerWebViewWrapper>(args.Instance)));
            }

            // Registered for the Func<PlanViewerLegendContentView> factory that the plan viewer
            // page receives.
            builder.RegisterType<PlanViewerLegendContentView>();
            // The plan viewer page receives three things: the wrapper factory, whose wrappers feed
            // the tracked list, the legend view factory and the activator resolver.
            RegisterContentPageActivator<PlanViewerViewModel, PlanViewerContentPage>(builder, (page, c) =>
            {
                page.PlanViewerWebViewWrapperFactory = c.Resolve<Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper>>();
                page.PlanViewerLegendContentViewFactory = c.Resolve<Func<PlanViewerLegendContentView>>();
                page.ViewActivatorResolver = c.Resolve<IViewActivatorResolver>();
            });
            RegisterContentPageActivator<ProjectLaunchPadViewModel, ProjectLaunchPadContentPage>(builder);
            RegisterContentPageActivator<ProjectListViewModel, ProjectListContentPage>(builder);
            RegisterContentPageActivator<ConfirmAddingProcessViewModel, ConfirmAddingProcessPopupPage>(builder);
            RegisterContentPageActivator<EditProcessViewModel, EditProcessPopupPage>(builder);
            RegisterContentPageActivator<AddFormToProcessViewModel, AddFormToProcessPopupPage>(builder);
            // Like the issue detail page, this page takes the plan viewer wrapper factory and the
            // LazyInitAndReplaceNavigationStack strategy instead of the default.
            RegisterContentPageActivator<ProcessDetailViewModel, ProcessDetailContentPage>(builder,
                (page, c) =>
                {
                    page.PlanViewerWebViewWrapperFactory =
                        c.Resolve<Func<PlanViewerControlViewModel, IPlanViewerWebViewDelegate, PlanViewerWebViewWrapper>>();
                },
                ActivationStrategy.LazyInitAndReplaceNavigationStack);
            RegisterContentPageActivator<EditFormDisplaySettingsViewModel, EditFormDisplaySettingsPopupPage>(builder);
            RegisterContentPageActivator<EditIssueDisplaySettingsViewModel, EditIssueDisplaySettingsPopupPage>(builder);
            RegisterContentPageActivator<EditProcessDisplaySettingsViewModel, EditProcessDisplaySettingsPopupPage>(builder);
            RegisterContentPageActivator<SettingsViewModel, SettingsContentPage>(builder);
            // A closed PickerViewModel registration for this one option type. It maps that view
            // model to a dedicated page rather than to the nested generic picker activator.
            RegisterContentPageActivator<PickerViewModel<UnifiedSearchFilterOption>, UnifiedSearchFilterPickerPopupPage>(builder);
            // A closed grouped picker registration that gives the field data operator options
            // their own popup page.
            RegisterContentPageActivator<GroupedPickerViewModel<FieldDataOperatorViewModel>, FieldDataOperatorPickerPopupPage>(builder);
            RegisterContentPageActivator<TemplateFieldDataConditionBuilderViewModel, TemplateFieldDataConditionBuilderPopupPage>(builder);
            RegisterContentPageActivator<IssueFieldTemplatePickerViewModel, IssueFieldTemplatePickerPopupPage>(builder);
            // Registered so the three-argument Func below can create form template viewer wrappers
            // for a given view model and delegate.
            builder.RegisterType<FormTemplateViewerWebViewWrapper>();
            // The template picker page gets only the form template viewer wrapper factory,
            // resolved once when the page is created.
            RegisterContentPageActivator<FormFieldTemplatePickerViewModel, FormFieldTemplatePickerPopupPage>(builder, (page, c) =>
            {
                page.FormTemplateViewerWebViewWrapperFactory = c.Resolve<Func<FormTemplateViewerViewModel, IFormTemplateViewerWebViewDelegate, FormTemplateViewerWebViewWrapper>>();
            });
            RegisterContentPageActivator<ManagePersistedUnifiedSearchFiltersStatesViewModel, ManagePersistedUnifiedSearchFiltersStatesPopupPage>(builder);
            RegisterContentPageActivator<NameUnifiedSearchFiltersStateViewModel, NameUnifiedSearchFiltersStatePopupPage>(builder);
        }

        /// <summary>
        /// Registers IViewActivator&lt;TViewModel&gt; as a delegate that returns a new
        /// XamarinPageViewActivator on each resolution. Autofac never builds the page: the new()
        /// constraint lets the factory call the parameterless constructor. Any dependencies are set
        /// afterwards by the optional initializer, which receives the page and a container context.
        /// </summary>
        private void RegisterContentPageActivator<TViewModel, TContentPage>(ContainerBuilder builder,
            Action<TContentPage, IComponentContext> contentPageInitializer = null, ActivationStrategy activationStrategy = ActivationStrategy.EagerInitWithInitialNavigationStack)
            where TViewModel : class, ApplicationService.Contract.Navigation.INavigableViewModel
            where TContentPage : Page, ReactiveUI.IViewFor<TViewModel>, new()
        {
            builder.Register(c =>
            {
                // This stays null when there is no initializer, so pages registered without one
                // are handed no container context.
                IComponentContext componentContext = null;
                if (contentPageInitializer != null)
                {
                    // The context c passed to a registration delegate is only valid while the
                    // current resolution runs. Resolving IComponentContext gives a context the
                    // page factory can still use when it runs later.
                    componentContext = c.Resolve<IComponentContext>();
                }

                // The activator stores the page factory; when and how often it runs is up to
                // XamarinPageViewActivator. Each run produces a new page.
                return new XamarinPageViewActivator<TViewModel, TContentPage>(() =>
                {
                    TContentPage instance = new TContentPage();
                    // Both conditions agree here, since componentContext is set exactly when an
                    // initializer was supplied.
                    if (contentPageInitializer != null && componentContext != null)
                    {
                        // The initializer runs after the constructor, so the properties it sets
                        // are not yet available while the page is being constructed.
                        contentPageInitializer(instance, componentContext);
                    }

                    return instance;
                }, activationStrategy);
            }).As<IViewActivator<TViewModel>>();
        }

        // These activators map each open generic picker view model to its popup page, created with the
        // shared "PickerPopupPageStyle" style from the application resources.
        private class XFOpenPickerViewActivator<T> :
            XamarinPageViewActivator<PickerViewModel<T>, PickerPopupPage<T>> where T : class, IOptionViewModel
        {
            /// <summary>
            /// The style is looked up in Application.Current resources each time a page is created,
            /// not when the container is built. The application and its resources must therefore
            /// exist before a picker page is opened.
            /// </summary>
            public XFOpenPickerViewActivator() : base(
                () => new PickerPopupPage<T>
                {
                    Style = TalreRen.Toolkit.XF.Extensions.ApplicationExtensions.FromResources<Style>(Xamarin.Forms.Application.Current, "PickerPopupPageStyle")
                }
            )
            {
            }
        }

        /// <summary>
        /// Serves barcode scanning pickers in the same way, creating the matching popup page with
        /// the shared picker style.
        /// </summary>
        private class XFOpenPickerWithBarcodeScanningViewActivator<T> :
            XamarinPageViewActivator<PickerWithBarcodeScanningViewModel<T>, PickerWithBarcodeScanningPopupPage<T>> where T : class, IOptionViewModel
        {
            public XFOpenPickerWithBarcodeScanningViewActivator() : base(
                () => new PickerWithBarcodeScanningPopupPage<T>
                {
                    Style = TalreRen.Toolkit.XF.Extensions.ApplicationExtensions.FromResources<Style>(Xamarin.Forms.Application.Current, "PickerPopupPageStyle")
                }
            )
            {
            }
        }

        /// <summary>
        /// Serves multi-selection pickers; each created page receives the same shared picker popup
        /// style.
        /// </summary>
        private class XFOpenMultiPickerViewActivator<T> :
            XamarinPageViewActivator<MultiPickerViewModel<T>, MultiPickerPopupPage<T>> where T : class, IOptionViewModel
        {
            public XFOpenMultiPickerViewActivator() : base(
                () => new MultiPickerPopupPage<T>
                {
                    Style = TalreRen.Toolkit.XF.Extensions.ApplicationExtensions.FromResources<Style>(Xamarin.Forms.Application.Current, "PickerPopupPageStyle")
                }
            )
            {
            }
        }

        /// <summary>
        /// Serves grouped pickers; the style lookup is deferred to page creation, as in the single
        /// picker activator.
        /// </summary>
        private class XFOpenGroupedPickerViewActivator<T> :
            XamarinPageViewActivator<GroupedPickerViewModel<T>, GroupedPickerPopupPage<T>> where T : class, IOptionViewModel
        {
            public XFOpenGroupedPickerViewActivator() : base(
                () => new GroupedPickerPopupPage<T>
                {
                    Style = TalreRen.Toolkit.XF.Extensions.ApplicationExtensions.FromResources<Style>(Xamarin.Forms.Application.Current, "PickerPopupPageStyle")
                }
            )
            {
            }
        }
    }
}
