/*
 * Registers the presentation layer's view models, with their delegates, services and factories, in
 * an Autofac container. Load runs the registration steps in a fixed order, and Autofac makes the
 * last registration of a service its default, so a later step overrides an earlier one for the
 * same service. Most components are built anew per resolve, and many constructor arguments come
 * from type-matched parameters or from lambdas that keep a lifetime scope and resolve on each
 * call. The private factory builders return Funcs that bind runtime values, such as a subcategory,
 * a document delegate or an editor mode, into the resolved view model, so screens build children
 * without touching the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using Autofac;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Category;
using Business.Contract.Model.Document;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Presentation.Contract.Context;
using Presentation.Contract.Service.Resource;
using Presentation.Implementation.Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.Document;
using Presentation.ViewModel.DocumentRepository;
using Presentation.ViewModel.FormViewer;
using Presentation.ViewModel.FormViewer.Control;
using Presentation.ViewModel.FormViewer.Control.ExternalEditor;
using Presentation.ViewModel.FormViewer.Control.InlineEditor;
using Presentation.ViewModel.Resource;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.ViewModel.UnifiedSearch.Filter;

namespace Presentation.Module {
    public partial class PresentationViewModelModule : Autofac.Module {
        /// <summary>
        /// Takes no settings, and creating an instance registers nothing; all registration happens
        /// when Autofac calls Load after the module is added to a builder.
        /// </summary>
        public PresentationViewModelModule() {
        }

        /// <summary>
        /// Autofac calls this once for the builder the module is added to. The steps run in the
        /// order below. Where two steps register the same service, the later one answers a single
        /// resolve, while an IEnumerable of that service returns both in registration order.
        /// </summary>
        protected override void Load(ContainerBuilder builder) {
            LoadScreens(builder);
            // The catch-all source added in this step serves only types that have no registration
            // at the moment they are resolved, so types registered by the later steps still use
            // their own registrations.
            LoadResolvedTypes(builder);
            LoadFinders(builder);
            LoadIssueFactories(builder);
            LoadItemFactories(builder);
            LoadPlanViewerFactories(builder);
            LoadPlanViewerControls(builder);
            LoadPlanViewerViewModels(builder);
            LoadFieldHandlers(builder);
            LoadPickers(builder);
            // Runs last, so a search filter registration here would become the default over any
            // earlier registration of the same service.
            LoadSearchFilters(builder);
        }

        /// <summary>
        /// Registers the view model of each screen the view module binds to a page, one instance
        /// per resolve. The pieces' registrations come after, so theirs stay the defaults.
        /// </summary>
        private static void LoadScreens(ContainerBuilder builder) {
            // This handlers object is used only for the form viewer's parameter below; the other
            // handler calls in this file each create their own instance.
            var handlers = new ViewModelRegistrationHandlers();
            // These are open generic registrations: a request for a closed type such as
            // PickerViewModel<T> builds that type for the same T on demand.
            builder.RegisterGeneric(typeof(ViewModel.Picker.GroupedPickerViewModel<>));
            builder.RegisterGeneric(typeof(ViewModel.Picker.PickerViewModel<>));
            // Each plain RegisterType uses Autofac's defaults: it is registered under its own
            // class only and gets a new instance per dependency, and its constructor arguments
            // come from the container or from parameters the caller passes when resolving.
            builder.RegisterType<ViewModel.About.Credit.CreditListViewModel>();
            builder.RegisterType<ViewModel.Account.UserAccountSettingsViewModel>();
            builder.RegisterType<ViewModel.Announcement.AnnouncementListViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationCompanyUrlViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationPasscodeViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationPushAuthenticationApprovalViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationPushAuthenticationApprovalWaitingViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationUserNamePasswordViewModel>();
            builder.RegisterType<ViewModel.Authentication.AuthenticationUserNameViewModel>();
            builder.RegisterType<ViewModel.Authentication.PasscodeGeneratorViewModel>();
            builder.RegisterType<ViewModel.DashboardViewer.DashboardViewerViewModel>();
            builder.RegisterType<ViewModel.DataMigration.DataMigrationViewModel>();
            builder.RegisterType<ViewModel.Debug.DebugViewModel>();
            builder.RegisterType<ViewModel.Debug.LogRecordingSessionViewerViewModel>();
            builder.RegisterType<ViewModel.Debug.OverrideWebViewConfigurationViewModel>();
            builder.RegisterType<ViewModel.Demo.RequestForDemoViewModel>();
            builder.RegisterType<ViewModel.Diagnostic.DiagnosticRunnerViewModel>();
            builder.RegisterType<ViewModel.Dialog.DialogProgressViewModel>();
            builder.RegisterType<ViewModel.DocumentPreview.DocumentPreviewViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.DocumentRepositoryViewModel>();
            builder.RegisterType<ViewModel.Feature.FeaturePreviewListViewModel>();
            builder.RegisterType<ViewModel.Finder.IssueFinderViewModel>();
            builder.RegisterType<ViewModel.Finder.ProcessFinderViewModel>();
            builder.RegisterType<ViewModel.Form.FormCommentMentionedUserListViewModel>();
            builder.RegisterType<ViewModel.FormViewer.AutoFill.FormAutoFillEditorViewModel>();
            builder.RegisterType<ViewModel.FormViewer.FormViewerAddFormCommentViewModel>();
            builder.RegisterType<ViewModel.FormViewer.FormViewerFormCommentHistoryViewModel>();
            builder.RegisterType<ViewModel.FormViewer.FormViewerFormStatusHistoryViewModel>();
            // The predicate picks out the link field list and reference list factory argument, and
            // the value function supplies it; every other constructor argument resolves normally.
            // The issue detail screen below gets the same argument from the class's own members
            // rather than from the handlers object.
            builder.RegisterType<ViewModel.FormViewer.FormViewerViewModel>().WithParameter(handlers.IsLinkFieldListAndReferenceListFactoryParameter, handlers.CreateLinkFieldListAndReferenceListFactory);
            builder.RegisterType<ViewModel.FormViewer.History.FormAggregatedHistoryViewModel>();
            builder.RegisterType<ViewModel.FormViewer.History.FormHistoryViewModel>();
            builder.RegisterType<ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillEditorViewModel>();
            builder.RegisterType<ViewModel.Issue.AddIssueStatusViewModel>();
            builder.RegisterType<ViewModel.Issue.Detail.AddIssueCommentViewModel>();
            builder.RegisterType<ViewModel.Issue.Detail.IssueCommentMentionedUserListViewModel>();
            builder.RegisterType<ViewModel.Issue.Detail.IssueDetailViewModel>().WithParameter(IsLinkFieldListAndReferenceListFactoryParameter, CreateLinkFieldListAndReferenceListFactory);
            builder.RegisterType<ViewModel.Issue.History.IssueAggregatedHistoryViewModel>();
            builder.RegisterType<ViewModel.Issue.History.IssueChronologicalHistoryViewModel>();
            builder.RegisterType<ViewModel.Issue.IssueEditViewModel>();
            builder.RegisterType<ViewModel.ItemAssign.ChangeItemAssigneeViewModel>();
            builder.RegisterType<ViewModel.ItemAssign.ItemAssigneeHistoryViewModel>();
            builder.RegisterType<ViewModel.ItemController.ChangeItemControllerViewModel>();
            builder.RegisterType<ViewModel.ItemController.ItemControllerHistoryViewModel>();
            builder.RegisterType<ViewModel.ItemShare.ItemViewerListViewModel>();
            builder.RegisterType<ViewModel.ItemSubscribe.ItemSubscriberListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.Document.LinkDocumentListPreviewViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.Item.SelectedIssueListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.Item.SelectedProcessListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.LinkExistingIssueViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.LinkExistingProcessViewModel>();
            builder.RegisterType<ViewModel.LinkField.Add.LinkItemFromPlanViewerViewModel>();
            // This unnamed registration serves plain resolves. The Form and Issue variants, each
            // with its own comparer, are registered by name in LoadResolvedTypes.
            builder.RegisterType<ViewModel.LinkField.LinkFieldListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Reference.IssueReferenceListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Reference.LinkFieldListAndReferenceListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Reference.LinkReferenceListViewModel>();
            builder.RegisterType<ViewModel.LinkField.Reference.ProcessReferenceListViewModel>();
            builder.RegisterType<ViewModel.LinkField.ViewEdit.ViewEditAllTypeLinkViewModel>();
            builder.RegisterType<ViewModel.LinkField.ViewEdit.ViewEditDocumentLinkViewModel>();
            builder.RegisterType<ViewModel.LinkField.ViewEdit.ViewEditIssueLinkViewModel>();
            builder.RegisterType<ViewModel.LinkField.ViewEdit.ViewEditProcessLinkViewModel>();
            builder.RegisterType<ViewModel.Location.AddEditLocationViewModel>();
            builder.RegisterType<ViewModel.Menu.MainSideMenuViewModel>();
            builder.RegisterType<ViewModel.Onboarding.OnboardingViewModel>();
            builder.RegisterType<ViewModel.Picker.Category.SubcategoryPickerViewModel>();
            builder.RegisterType<ViewModel.Picker.ExternalCamera.ExternalCameraPickerViewModel>();
            builder.RegisterType<ViewModel.Picker.File.FilePickerViewModel>();
            builder.RegisterType<ViewModel.Picker.Form.FormPickerViewModel>();
            builder.RegisterType<ViewModel.Picker.Issue.IssuePickerViewModel>();
            builder.RegisterType<ViewModel.Picker.Item.Profile.ItemProfilePickerViewModel>();
            builder.RegisterType<ViewModel.Picker.Process.ProcessPickerViewModel>();
            builder.RegisterType<ViewModel.Picker.Project.ProjectSynchronizationModePickerViewModel>();
            builder.RegisterType<ViewModel.PlanViewer.Add.PlanViewerQuickAddItemViewModel>();
            builder.RegisterType<ViewModel.PlanViewer.Add.PlanViewerSelectItemToAddViewModel>();
            // The detail screen's select-item factory argument is taken from the named
            // registration instead of the Func that Autofac would generate from
            // PlanViewerSelectItemToAddViewModel, so the add screens it opens come from that named
            // factory. Resolving this screen needs a registration with that name.
            builder.RegisterType<ViewModel.PlanViewer.Detail.PlanViewerLocationDetailViewModel>()
                .WithParameter((p, c) => p.ParameterType == typeof(Func<ILocationContext, IObserver<ViewModel.PlanViewer.Add.PlanViewerItemToAddSelectionResult>, ViewModel.PlanViewer.Add.PlanViewerSelectItemToAddViewModel>),
                    (p, c) => c.ResolveNamed<Func<ILocationContext, IObserver<ViewModel.PlanViewer.Add.PlanViewerItemToAddSelectionResult>, ViewModel.PlanViewer.Add.PlanViewerSelectItemToAddViewModel>>("PlanViewerSelectItemToAddViewModelRootLocationContextFactory"));
            builder.RegisterType<ViewModel.PlanViewer.SummaryList.IssueSummaryListViewModel>();
            builder.RegisterType<ViewModel.PlanViewer.SummaryList.LocationSummaryListViewModel>();
            builder.RegisterType<ViewModel.PlanViewer.SummaryList.ProcessSummaryListViewModel>();
            builder.RegisterType<ViewModel.Process.AddEdit.AddFormToProcessViewModel>();
            builder.RegisterType<ViewModel.Process.AddEdit.ConfirmAddingProcessViewModel>();
            builder.RegisterType<ViewModel.Process.AddEdit.EditProcessViewModel>();
            builder.RegisterType<ViewModel.Process.Detail.ProcessDetailViewModel>();
            // The project list is also built through the Func that SynchronizedProjectViewModel's
            // parameter looks up in the bootstrapper's container.
            builder.RegisterType<ViewModel.Project.ProjectListViewModel>();
            builder.RegisterType<ViewModel.Settings.DisplaySettings.EditFormDisplaySettingsViewModel>();
            builder.RegisterType<ViewModel.Settings.DisplaySettings.EditIssueDisplaySettingsViewModel>();
            builder.RegisterType<ViewModel.Settings.DisplaySettings.EditProcessDisplaySettingsViewModel>();
            builder.RegisterType<ViewModel.Settings.SettingsViewModel>();
            builder.RegisterType<ViewModel.UnifiedSearch.Persistence.ManagePersistedUnifiedSearchFiltersStatesViewModel>();
            builder.RegisterType<ViewModel.UnifiedSearch.Persistence.NameUnifiedSearchFiltersStateViewModel>();
        }

        /// <summary>
        /// Registers the classes the pieces below resolve by their own type, one instance per
        /// resolve.
        /// </summary>
        private static void LoadResolvedTypes(ContainerBuilder builder) {
            // Each delegate is registered only under its interface, so a screen asking for the
            // interface gets this class, built new on each resolve.
            builder.RegisterType<Implementation.Presentation.ViewModel.Feature.FeaturePreviewListViewModelDelegate>().As<ViewModel.Feature.IFeaturePreviewListViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Diagnostic.DiagnosticRunnerViewModelDelegate>().As<ViewModel.Diagnostic.IDiagnosticRunnerViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Settings.DisplaySettings.FormDisplaySettingsViewModelDelegate>().As<ViewModel.Settings.DisplaySettings.IFormDisplaySettingsViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Settings.DisplaySettings.IssueDisplaySettingsViewModelDelegate>().As<ViewModel.Settings.DisplaySettings.IIssueDisplaySettingsViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Settings.DisplaySettings.ProcessDisplaySettingsViewModelDelegate>().As<ViewModel.Settings.DisplaySettings.IProcessDisplaySettingsViewModelDelegate>();
            // Only the IInputMethod<string> argument is overridden, with the registration named
            // CompanyURL, and the other arguments resolve as usual. The ResolvedParameter is built
            // explicitly here; it is what the two-lambda WithParameter overload used elsewhere in
            // this file creates.
            builder.RegisterType<ViewModel.Company.CompanyUrlViewModel>()
                .WithParameter(new Autofac.Core.ResolvedParameter((p, c) => p.ParameterType == typeof(ViewModel.Common.InputMethod.IInputMethod<string>), (p, c) => c.ResolveNamed<ViewModel.Common.InputMethod.IInputMethod<string>>("CompanyURL")));
            // ProjectViewModel and UserViewModel are registered plainly;
            // SynchronizedProjectViewModel below overrides one of its constructor arguments.
            builder.RegisterType<ViewModel.Project.ProjectViewModel>();
            builder.RegisterType<ViewModel.Project.LaunchPad.UserViewModel>();
            // Its synchronisation clears the current project, which ends the Project scope it is made
            // in, and then makes the project list: in the scope the app is then in (the bootstrapper's).
            builder.RegisterType<ViewModel.Project.LaunchPad.SynchronizedProjectViewModel>()
                .WithParameter((p, c) => p.ParameterType == typeof(Func<IEnumerable<IProject>, ViewModel.Project.ProjectListViewModel>), (p, c) =>
                {
                    // The bootstrapper is resolved while the Project scope is still alive, and
                    // only the reference to it is kept.
                    var bootstrapper = c.Resolve<AppBootstrapper>();
                    // The container lookup runs at each call and not now, so the list factory
                    // comes from whatever the bootstrapper's Container holds at that moment.
                    // Autofac generates the Func from the ProjectListViewModel registration and
                    // passes the projects as its IEnumerable<IProject> argument.
                    return new Func<IEnumerable<IProject>, ViewModel.Project.ProjectListViewModel>(projects => bootstrapper.Container.Resolve<Func<IEnumerable<IProject>, ViewModel.Project.ProjectListViewModel>>()(projects));
                });
            builder.RegisterType<Implementation.Presentation.ViewModel.Project.LaunchPad.SynchronizedProjectViewModelDelegate>().As<ViewModel.Project.LaunchPad.ISynchronizedProjectViewModelDelegate>();
            // This resolver is registered under its own class only; the lazy decorator
            // registration below names it as the inner resolver type for
            // IFormFieldValueSetterResolver.
            builder.RegisterType<ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver>();
            builder.RegisterLazyDecorator<ViewModel.FormViewer.FormFieldValueSetter.IFormFieldValueSetterResolver, ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver, Implementation.Presentation.ViewModel.FormViewer.FormFieldValueSetter.LazyFormFieldValueSetterResolverDecorator>(new ViewModelRegistrationHandlers().CreateLazyFormFieldValueSetterResolver);
            // The form and issue setters the resolvers take, each also as the typed setter a converted-value decorator wraps.
            builder.RegisterAssemblyTypes(typeof(PresentationViewModelModule).Assembly).InNamespaceOf<ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver>()
                .Where(t => t.Name.EndsWith("FormFieldValueSetter")).AsSelf().AsImplementedInterfaces();
            // The converted decorators end in Decorator, so the setter scan above skips them. Here
            // they are registered only as themselves, so no setter interface resolves to a
            // decorator. InNamespaceOf also accepts child namespaces, and RegisterAssemblyTypes
            // takes only concrete classes from this assembly.
            builder.RegisterAssemblyTypes(typeof(PresentationViewModelModule).Assembly).InNamespaceOf<ViewModel.FormViewer.FormFieldValueSetter.FormFieldValueSetterResolver>()
                .Where(t => t.Name.StartsWith("Converted") && t.Name.EndsWith("FormFieldValueSetterDecorator")).AsSelf();
            // This is the same scan for the issue setters. Where several scanned setters implement
            // one interface, a single resolve of that interface gets the last one registered, and
            // an IEnumerable gets all of them.
            builder.RegisterAssemblyTypes(typeof(PresentationViewModelModule).Assembly).InNamespaceOf<ViewModel.Issue.AddEdit.IssueFieldValueSetter.IssueFieldValueSetterResolver>()
                .Where(t => t.Name.EndsWith("IssueFieldValueSetter")).AsSelf().AsImplementedInterfaces();
            builder.RegisterType<ViewModel.FormViewer.FormFieldValueSetter.FormFieldServiceFormFieldValueSetterSession>().As<ViewModel.FormViewer.FormFieldValueSetter.IFormFieldValueSetterSession>();
            // The synchronisation screen and its step view models are new per resolve, while the
            // state manager registered below is one shared instance.
            builder.RegisterType<ViewModel.Project.ProjectSynchronizationViewModel>();
            builder.RegisterType<ViewModel.Project.ProjectSynchronizationStepViewModel>();
            // This is the only SingleInstance in this method. One state manager serves the whole
            // container and outlives the disposal of any Project scope, so whatever it holds is
            // kept from one synchronisation screen to the next.
            builder.RegisterType<Implementation.Presentation.ViewModel.Project.ProjectSynchronizationViewModelStateManager>().As<Implementation.Presentation.ViewModel.Project.IProjectSynchronizationViewModelStateManager>().SingleInstance();
            builder.RegisterType<Implementation.Presentation.ViewModel.Project.ProjectViewModelDelegate>().As<ViewModel.Project.IProjectViewModelDelegate>();
            // The form viewer's editor and history controls, picked by mode.
            builder.Register(new ViewModelRegistrationHandlers().CreateFormViewerControlViewModelFactory);
            builder.Register(new ViewModelRegistrationHandlers().CreateFormHistoryControlViewModelFactory);
            // The comment history's comments: Autofac makes no factory taking two arguments of one type.
            builder.Register(new ViewModelRegistrationHandlers().CreateFormCommentViewModelFactory);
            // The process confirmation, given the single or multi process delegate it runs.
            builder.Register(new ViewModelRegistrationHandlers().CreateSingleProcessConfirmAddingFactory);
            builder.Register(new ViewModelRegistrationHandlers().CreateMultiProcessConfirmAddingFactory);
            // The location screen, in add mode for a drawing and point or in edit mode for a location.
            builder.Register(new ViewModelRegistrationHandlers().CreateAddLocationViewModelFactory);
            builder.Register(new ViewModelRegistrationHandlers().CreateEditLocationViewModelFactory);
            // The item view models, pickers, wrappers and launch pad factories the screens build through
            // their Func factories.
            builder.RegisterSource(new Autofac.Features.ResolveAnything.AnyConcreteTypeNotAlreadyRegisteredSource(t => t.Assembly == typeof(PresentationViewModelModule).Assembly && t.Namespace.Contains("ViewModel")));
            // The delegates, services, handlers and converters the screens take that no piece registers.
            var unregistered = new[] {
                "DashboardViewerViewModelDelegate", "RequestForDemoDelegate", "DocumentPreviewErrorHandler", "FieldPickerSetterProvider",
                "DocumentLinker", "PlanViewerSearchViewModelDelegate", "FieldDataOperatorFontBasedIconConverter", "FieldTypeFontBasedIconConverter",
                "FormFieldTemplateConverter", "FormLinkFieldTemplateConverter", "IssueLinkFieldTemplateConverter",
                "ProjectLaunchPadFeatureGroupProvider", "DashboardViewerErrorHandler", "FormFieldTemplateFieldTypeConverter",
                "IssueFieldTemplateConverter", "IssueLinkFieldHistoryConverter", "FormLinkFieldHistoryConverter",
                "ProjectLaunchPadInformativeMessageProvider", "IssueFieldTemplateContentTypeConverter", "ProjectLaunchPadShortcutProvider",
                "FormAutoFillEditorViewModelDelegate", "IssueAutoFillEditorViewModelDelegate", "FormAutoFillErrorHandler", "FormViewerDelegate", "FilterViewModelValueCollectorAndRestorer",
                "FormAutoFillService", "FormNFCTagMappingDelegate", "FormQRCodeMappingDelegate", "FormViewerComputationDelegate",
                "FormViewerErrorHandler", "IssueDetailViewModelDelegate", "IssueEditViewModelComputationDelegate", "IssueNFCTagMappingDelegate",
                "IssueQRCodeMappingDelegate", "FormAggregatedHistoryErrorHandler", "FormAggregatedHistoryViewModelDelegate",
                "IssueAggregatedHistoryViewModelDelegate", "IssueChronologicalHistoryViewModelDelegate", "FormFieldInteractionHandlerDelegate",
                "HyperlinkInteractionHandlerDelegate", "InlineEditorFormViewerDelegate", "InlineFormHistoryControlViewModelDelegate",
                "ExternalFormHistoryControlViewModelDelegate", "IssueFieldValueSetterResolver", "IssueEditFieldViewModelDelegate",
                "IssueFieldContentTypeFontBasedIconConverter", "PlanViewerErrorHandler", "FormTemplateViewerErrorHandler", "PlanViewerController", "PlanViewerSelectItemToAddViewModelDelegate", "DocumentActionProvider" };
            // Names are matched against the bare class name without its namespace, and the
            // matching classes are registered only under the interfaces they implement. A listed
            // name with no class registers nothing and raises no error. A generic class never
            // matches, because its Name ends in a backtick and arity. Two classes with one name in
            // different namespaces are both registered, and the later one becomes the default.
            builder.RegisterAssemblyTypes(typeof(PresentationViewModelModule).Assembly).Where(t => unregistered.Contains(t.Name)).AsImplementedInterfaces();
            // A document picked for a link field passes the size, image-content and file-type checks
            // (the forbidden-extension check takes a list no file gives).
            builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator.CompositeDocumentValidator>().As<ViewModel.LinkField.Add.Document.IDocumentValidator>()
                .WithParameter((p, c) => p.ParameterType == typeof(IEnumerable<ViewModel.LinkField.Add.Document.IDocumentValidator>), (p, c) => new ViewModel.LinkField.Add.Document.IDocumentValidator[] {
                    c.Resolve<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator.FileSizeDocumentValidator>(),
                    c.Resolve<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator.NsfwImageDocumentValidator>(),
                    c.Resolve<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator.UnknownFileTypeDocumentValidator>() });
            // The actions a picked document offers (preview, markup, compression, encoding, delete).
            builder.RegisterAssemblyTypes(typeof(PresentationViewModelModule).Assembly).AssignableTo<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.IDocumentActionFactory>()
                .As<Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.IDocumentActionFactory>();
            // The screen-local page stack a plan viewer, a link list or a location detail screen navigates in.
            builder.RegisterType<Implementation.Presentation.ViewModel.Common.LocalNavigation.LocalNavigationComponentWithNavigationService>().As<ViewModel.Common.LocalNavigation.ILocalNavigationComponentWithNavigationService>();
            // The composer is an open generic resolved by its own closed type, built for whatever
            // type argument the requesting constructor uses.
            builder.RegisterGeneric(typeof(Implementation.Presentation.ViewModel.UnifiedSearch.FieldData.FieldDataFilterBuilderComposer<>));
            // This open generic is registered under the open interface, so a request for
            // ILinkItemSelectedListener<X> builds EventTrackerLinkItemSelectedListener<X> for the
            // same X.
            builder.RegisterGeneric(typeof(Implementation.Presentation.ViewModel.LinkField.Add.EventTrackerLinkItemSelectedListener<>)).As(typeof(ViewModel.LinkField.Add.ILinkItemSelectedListener<>));
            // The form and issue link field lists the factories resolve by name, each sorting by its own comparer.
            foreach (var (kind, comparer) in new (string, IComparer<ViewModel.LinkField.ILinkFieldTemplate>)[] {
                ("Form", new Implementation.Presentation.ViewModel.LinkField.Form.FormLinkFieldTemplateComparer()), ("Issue", new Implementation.Presentation.ViewModel.LinkField.Issue.IssueLinkFieldTemplateComparer()) })
            {
                // The comparer object from the array is passed to every comparer resolved under
                // this name. All Form wrapper comparers therefore share one
                // FormLinkFieldTemplateComparer, and all Issue ones share one
                // IssueLinkFieldTemplateComparer. On the first pass kind is Form, which gives the
                // name FormLinkFieldWrapperComparer.
                builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.LinkFieldWrapperComparer>().Named<IComparer<ViewModel.LinkField.LinkFieldWrapper>>(kind + "LinkFieldWrapperComparer").WithParameter(TypedParameter.From(comparer));
                // The named list takes its IComparer<LinkFieldWrapper> argument from the comparer
                // of the same kind, so resolving IssueLinkFieldListViewModel sorts with the Issue
                // comparer. Each loop pass declares its own kind, so this lambda keeps the name
                // from its own pass rather than the last one.
                builder.RegisterType<ViewModel.LinkField.LinkFieldListViewModel>().Named<ViewModel.LinkField.LinkFieldListViewModel>(kind + "LinkFieldListViewModel")
                    .WithParameter((p, c) => p.ParameterType == typeof(IComparer<ViewModel.LinkField.LinkFieldWrapper>), (p, c) => c.ResolveNamed<IComparer<ViewModel.LinkField.LinkFieldWrapper>>(kind + "LinkFieldWrapperComparer"));
            }
            builder.RegisterType<Implementation.Presentation.ViewModel.Project.ProjectSynchronizationViewModelDelegate>().As<ViewModel.Project.IProjectSynchronizationViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Authentication.UsernameDataExtractor>().As<ViewModel.Authentication.IUsernameDataExtractor>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Team.TeamPickerViewModelDelegate>().As<ViewModel.Picker.Team.ITeamPickerViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.User.UserPickerViewModelDelegate>().As<ViewModel.Picker.User.IUserPickerViewModelDelegate>();
            // These extractors, like the providers, services and delegates down to the summary
            // sorters, are registered under their own class only. A consumer must ask for the
            // class, and each resolve builds a new instance.
            builder.RegisterType<Implementation.Presentation.ViewModel.Authentication.EmailAddressJsonObjectDataExtractor>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Authentication.EmailAddressQueryStringDataExtractor>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Authentication.EmailAddressStringDataExtractor>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Demo.RequestForDemoCountryProvider>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Demo.RequestForDemoUseCaseProvider>();
            builder.RegisterType<Implementation.Presentation.ViewModel.DocumentRepository.DocumentRepositoryDocumentViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.AutoFill.IssueAutoFillService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.FieldHistoryMandatoryFieldFilledInEvaluator>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.FieldViewModelMandatoryFieldFilledInEvaluator>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.MultiIssueAddIssueStatusViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.MultiIssueIssueEditViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.SingleIssueAddIssueStatusViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Issue.AddEdit.SingleIssueIssueEditViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemAssignee.FormAssigneeService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemAssignee.IssueAssigneeService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemController.IssueControllerService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemController.ProcessControllerService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemShare.FormViewerService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemShare.IssueViewerService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemShare.ProcessViewerService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemSubscribe.FormSubscriberService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.ItemSubscribe.IssueSubscriberService>();
            builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.Add.LinkItemPlanViewerControlDelegateDecorator>();
            builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.Reference.IssueLinkReferenceProvider>();
            builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.Reference.ProcessLinkReferenceProvider>();
            builder.RegisterType<Implementation.Presentation.ViewModel.LinkField.ViewEdit.LinkedDocumentDocumentViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Item.Profile.PassThroughItemProfilePickerViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Item.Profile.SubcategoryItemProfilePickerViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Location.ItemCreationLocationOnDrawingPickerViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Team.TeamOptionPickerSorter>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.Team.TeamProfileOptionPickerSorter>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Picker.User.UserOptionPickerSorter>();
            // Registered both as itself and under its interface; a resolve through either one
            // builds a new instance.
            builder.RegisterType<Implementation.Presentation.ViewModel.PlanViewer.Control.PlanViewerControlDelegate>().AsSelf().As<ViewModel.PlanViewer.Control.IPlanViewerControlDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.PlanViewer.ItemViewModel.PlanViewerDrawingViewModelDelegate>().As<ViewModel.PlanViewer.ItemViewModel.IPlanViewerDrawingViewModelDelegate>();
            // The decorator is registered under its own class only, so in this method a request
            // for IPlanViewerDrawingViewModelDelegate gets the undecorated delegate from the line
            // above. The decorator applies only where a constructor asks for it by class.
            builder.RegisterType<Implementation.Presentation.ViewModel.PlanViewer.ItemViewModel.ImageDownsamplingPlanViewerDrawingViewModelDelegateDecorator>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Process.MultiProcessConfirmAddingProcessViewModelDelegate>();
            builder.RegisterType<Implementation.Presentation.ViewModel.Process.SingleProcessConfirmAddingProcessViewModelDelegate>();
            // The process search builder in this file resolves this provider by class, so each
            // process search screen gets a new one from here.
            builder.RegisterType<Implementation.Presentation.ViewModel.UnifiedSearch.ProcessFinderUnifiedSearchFilterProvider>();
            builder.RegisterType<Implementation.Presentation.ViewModel.UnifiedSearch.ProjectCacheUnifiedSearchFilterProviderDecorator>();
            // These are the document repository tabs and the document view model that
            // DocumentRepositoryViewModelFactory resolves, with typed parameters for their factory
            // arguments.
            builder.RegisterType<ViewModel.DocumentRepository.BundleDocumentListViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.BundleListViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.DocumentListViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.DocumentSearchViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.DocumentViewModel>();
            builder.RegisterType<ViewModel.DocumentRepository.DownloadedDocumentCategoryListViewModel>();
            builder.RegisterType<ViewModel.Form.FormCommentViewModel>();
            builder.RegisterType<ViewModel.FormViewer.AutoFill.Control.ExternalEditor.ExternalFormAutoFillEditorControlViewModel>();
            builder.RegisterType<ViewModel.FormViewer.AutoFill.Control.InlineEditor.InlineFormAutoFillEditorControlViewModel>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.ExternalEditorFormViewerControlViewModel>();
            // The external editor's per-field interaction handlers, each resolved by its own
            // class.
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.CheckboxFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.DateFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.DateTimeFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.DecimalFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.ImageFieldPrimaryHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.ImageFieldSecondaryHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.ListFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.PassFailNaFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.SignatureFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.TeamListFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.TimeFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.ExternalEditor.FormFieldInteractionHandler.UserListFieldHandler>();
            builder.RegisterType<ViewModel.FormViewer.Control.InlineEditor.InlineEditorFormViewerControlViewModel>();
            builder.RegisterType<ViewModel.FormViewer.History.Control.External.ExternalFormHistoryControlViewModel>();
            builder.RegisterType<ViewModel.FormViewer.History.Control.Inline.InlineFormHistoryControlViewModel>();
            builder.RegisterType<ViewModel.Issue.Detail.IssueCommentViewModel>();
            builder.RegisterType<ViewModel.PlanViewer.PlanViewerNavigationViewModel>();
            builder.RegisterType<ViewModel.UnifiedSearch.Filter.FieldData.FieldDataConditionViewModel>();
        }

		/// <summary>
		/// Builds an Autofac parameter value: a factory that makes an issue search screen for a
		/// subcategory and delegate. Every screen gets a fresh filter provider, so the preset
		/// filters are applied anew each time.
		/// </summary>
		private Func<System.Reflection.ParameterInfo, IComponentContext, object> UnifiedSearchIssueFilterProviderDelegate(Action<IEnumerable<FilterViewModel>> filterInitializer) {
			// The outer lambda is an Autofac parameter value function. It runs each time the
			// parameter it is attached to is filled, and its result is the Func handed to that
			// constructor.
			return (p, c) => {
                        // Resolves the component context so the returned factory can keep using it
                        // after this resolve call has finished.
                        var componentContext = c.Resolve<IComponentContext>();
                        // Each call binds its subcategory and delegate as typed parameters. The
                        // initializer captured from the enclosing method is the same for every
                        // screen this Func makes.
                        return new Func<ISubcategory, IIssueUnifiedSearchViewModelDelegate, IssueUnifiedSearchViewModel>((s, d) => {
                            var otherFilterProvider = componentContext.Resolve<IssueFinderUnifiedSearchFilterProvider>();
                            // Wraps the issue filter provider so the preset filters can be set
                            // before the screen sees them. The filters are copied to a list first,
                            // so the initializer changes those same objects and they are the ones
                            // returned.
                            var filterProvider = new LambdaUnifiedSearchFilterProviderInterceptor(otherFilterProvider,filters => {
                                var list = filters.ToList();
                                // The initializer changes the list in place and returns nothing.
                                // Whatever it does to the list, including adding or removing
                                // filters, is what the screen receives.
                                filterInitializer(list);
                                return list;
                            });
                            // The wrapped provider is passed as IUnifiedSearchFilterProvider. It
                            // is used in place of any registered provider for this one screen.
                            return componentContext.Resolve<IssueUnifiedSearchViewModel>(TypedParameter.From<ISubcategory>(s), TypedParameter.From<IIssueUnifiedSearchViewModelDelegate>(d), TypedParameter.From<IUnifiedSearchFilterProvider>(filterProvider));
                        });	
                };
		}


        /// <summary>
        /// Same as the issue version, but for process search with the process filter provider. Keep
        /// the two in step when one changes.
        /// </summary>
        private Func<System.Reflection.ParameterInfo, IComponentContext, object> UnifiedSearchProcessFilterProviderDelegate(Action<IEnumerable<FilterViewModel>> filterInitializer) {
			// This has the same shape as the issue builder: the value function runs when the
			// parameter is filled and returns a Func that builds one process search screen per
			// call.
			return (p, c) => {
                        var componentContext = c.Resolve<IComponentContext>();
                        return new Func<ISubcategory, IProcessUnifiedSearchViewModelDelegate, ProcessUnifiedSearchViewModel>((s, d) => {
                            // Resolved by class through the registration in LoadResolvedTypes, so
                            // each call gets a new provider.
                            var otherFilterProvider = componentContext.Resolve<ProcessFinderUnifiedSearchFilterProvider>();
                            var filterProvider = new LambdaUnifiedSearchFilterProviderInterceptor(otherFilterProvider,filters => {
                                var list = filters.ToList();
                                // The same captured initializer runs on every process search
                                // screen's copied filter list and edits it in place.
                                filterInitializer(list);
                                return list;
                            });
                            // Passing IUnifiedSearchFilterProvider as a typed parameter overrides
                            // whatever the container would supply for that argument; the
                            // subcategory and delegate are bound in the same way.
                            return componentContext.Resolve<ProcessUnifiedSearchViewModel>(TypedParameter.From<ISubcategory>(s), TypedParameter.From<IProcessUnifiedSearchViewModelDelegate>(d), TypedParameter.From<IUnifiedSearchFilterProvider>(filterProvider));
                        });	
                };
		}

        /// <summary>
        /// Each list built here gets the same document delegate, so a document opened from any tab
        /// reports to one place.
        /// </summary>
        private static Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel> DocumentRepositoryViewModelFactory(IComponentContext componentContext) {
                // Each call builds a whole repository screen. Its four tab view models are
                // resolved inside the call, and each tab is given a Func that builds
                // DocumentViewModels for its own documents.
                return new Func<IDocumentViewModelDelegate<IDocumentFromRepository>, DocumentRepositoryViewModel>(dvmd => {
                    // The four tabs are stored, bundled, downloaded and search. Each makes its
                    // DocumentViewModel the same way, so a change to document construction must be
                    // made in all four lambdas.
                    return componentContext.Resolve<DocumentRepositoryViewModel>(
                        TypedParameter.From(componentContext.Resolve<DocumentListViewModel>(TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                            // The document, the observer the list passes in and the shared
                            // delegate are bound by type, so DocumentViewModel's constructor takes
                            // one argument of each of these three types.
                            return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                        })))),
                        TypedParameter.From(componentContext.Resolve<BundleListViewModel>(TypedParameter.From(new Func<IBundle, BundleDocumentListViewModel>(b => {
                            // For the bundle tab, the Func makes a document list for one bundle,
                            // and that list builds its documents the same way the stored tab does.
                            return componentContext.Resolve<BundleDocumentListViewModel>(TypedParameter.From(b), TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                                return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                            })));
                        })))),
                        TypedParameter.From(componentContext.Resolve<DownloadedDocumentCategoryListViewModel>(TypedParameter.From<IEnumerable<FileCategory>>((FileCategory[])Enum.GetValues(typeof(FileCategory))), TypedParameter.From(new Func<FileCategory, DownloadedDocumentListViewModel>(c => {
                            // The category list receives every FileCategory value from
                            // Enum.GetValues, as an array of the enum type, so the cast holds and
                            // there is one entry per value. Here c is the FileCategory passed in,
                            // not a component context.
                            return componentContext.Resolve<DownloadedDocumentListViewModel>(TypedParameter.From(c), TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                                return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                            })));
                        })))),
                        TypedParameter.From(componentContext.Resolve<DocumentSearchViewModel>(TypedParameter.From(new Func<IDocumentFromRepository, IObserver<DocumentViewModel>, DocumentViewModel>((d, o) => {
                            // The search tab gets the same document Func as the other three tabs.
                            return componentContext.Resolve<DocumentViewModel>(TypedParameter.From(d), TypedParameter.From(o), TypedParameter.From(dvmd));
                        }))))
                    );
                });
        }

        /// <summary>
        /// For documents shown outside the repository screens. The observer does nothing, so
        /// selection events from these documents are dropped, and no document delegate is passed.
        /// </summary>
        private static Func<IDocumentFromRepository, DocumentViewModel> DocumentViewModelFactory(IComponentContext componentContext) {
                // Each call resolves a new DocumentViewModel for the given document.
                return new Func<IDocumentFromRepository, DocumentViewModel>(d => {
                    // Only the document and the observer are bound, so the container fills
                    // DocumentViewModel's other arguments, including any delegate argument.
                    // Observer.Create with only an OnNext action rethrows any exception sent to
                    // OnError.
                    return componentContext.Resolve<DocumentViewModel>(
                        TypedParameter.From(d),
                        TypedParameter.From(Observer.Create<DocumentViewModel>(_ => {}))
                    );
                });
        }

        /// <summary>
        /// Fixes the thumbnail options so callers only pass the resource. The options are captured
        /// once, so every resource from this factory uses the same value.
        /// </summary>
        private static Func<IResource, ResourceViewModel> ResourceViewModelFactory(Func<IResource, ThumbnailOptions?, ResourceViewModel> f, ThumbnailOptions options) {
                // Each call forwards the resource and the captured options to the wrapped Func and
                // returns its result. f runs once per resource and never when the wrapper is
                // created.
                return new Func<IResource, ResourceViewModel>((r) => {
                    return f.Invoke(r, options);
                });
        }

        /// <summary>
        /// Picks the form editor by mode. Both editors take the same five parameters, so the caller
        /// does not need to know which one it gets.
        /// </summary>
        private static Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel> FormViewerControlViewModelFactory(IComponentContext componentContext) {
                // The six arguments arrive with each call. The mode only selects the class and is
                // not passed on to the view model.
                return new Func<IFormContext, FormViewerControlMode, IObservable<bool>, IObservable<Unit>, IObservable<IFormStatusHistory>, IObserver<IComputationTrigger>, BaseFormViewerControlViewModel>((formContext, mode, isEditable, reloadControl, latestFormStatusHistory, computationTriggerObserver) => {
                    BaseFormViewerControlViewModel vm;
                    // The inline editor has its own case, and the default covers every other mode.
                    switch (mode) {
                        case FormViewerControlMode.InlineEditor:
                            // Typed parameters match constructor arguments by exact declared type,
                            // so the inline control must declare IFormContext, IObservable<bool>,
                            // IObservable<Unit>, IObservable<IFormStatusHistory> and
                            // IObserver<IComputationTrigger>. The five types differ, so no value
                            // can land in the wrong argument.
                            vm = componentContext.Resolve<InlineEditorFormViewerControlViewModel>(
                                TypedParameter.From(formContext),
                                TypedParameter.From(isEditable),
                                TypedParameter.From(reloadControl),
                                TypedParameter.From(latestFormStatusHistory),
                                TypedParameter.From(computationTriggerObserver)
                            );
                            break;
                        // Any mode other than InlineEditor, including a new one, gets the external
                        // editor.
                        default:
                            // The external control receives the same five values through the same
                            // typed matching.
                            vm = componentContext.Resolve<ExternalEditorFormViewerControlViewModel>(
                                TypedParameter.From(formContext),
                                TypedParameter.From(isEditable),
                                TypedParameter.From(reloadControl),
                                TypedParameter.From(latestFormStatusHistory),
                                TypedParameter.From(computationTriggerObserver)
                            );
                            break;
                    }
                    // Returned as the base type, so the caller works through
                    // BaseFormViewerControlViewModel whichever editor was chosen.
                    return vm;
                });
        }
    }
}
