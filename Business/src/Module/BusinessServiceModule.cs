/*
 * Wires the business layer into an Autofac container. It pulls in two other modules, then
 * registers the business services, helpers, projection builders, search filter builders and data
 * migrators. Most services are singletons and are exposed under their public interface, often also
 * under an internal interface or their concrete class. Several registrations use parameter lambdas
 * that run when the component is first activated, not when Load runs. These lambdas build
 * per-content-type field helper lists, turn entity-created streams into "added" streams, and adapt
 * a shared string store for push notification data.
 */
using Autofac;
using Business.Contract.Manager;
using Business.Contract.Model.Common;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Helper.Field;
using Business.Implementation.Helper.Field.Form;
using Business.Implementation.Helper.Field.Issue;
using Business.Manager;
using Business.Provider;
using Business.Service.ComputedField;
using Business.Service.DataMigration;
using Business.Service.Form;
using Business.Service.ItemPercentageComplete;
using Common.Contract.Converter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using EntitySynchronizer.Contract.Observer;
using System.Reflection;
using Business.Contract.Helper.Field;
using Business.Contract.Helper.Field.Form;
using Business.Contract.Helper.Field.Issue;
using Business.Contract.Model.Document;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Authentication;
using Business.Contract.Service.Bundle;
using Business.Contract.Service.Category;
using Business.Contract.Service.Company;
using Business.Contract.Service.Compatibility;
using Business.Contract.Service.ComputedField;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Dashboard;
using Business.Contract.Service.DataMigration;
using Business.Contract.Service.Demo;
using Business.Contract.Service.Device;
using Business.Contract.Service.Document;
using Business.Contract.Service.Drawing;
using Business.Contract.Service.ExternalDataCapture;
using Business.Contract.Service.Form;
using Business.Contract.Service.Installation;
using Business.Contract.Service.Issue;
using Business.Contract.Service.LinkField;
using Business.Contract.Service.Location;
using Business.Contract.Service.Preset;
using Business.Contract.Service.Process;
using Business.Contract.Service.Projection;
using Business.Contract.Service.PushNotification;
using Business.Contract.Service.Resource;
using Business.Contract.Service.Search;
using Business.Contract.Service.Support;
using Business.Contract.Service.Team;
using Business.Contract.Service.User;
using Business.Delegate;
using Business.Implementation.Service.DataMigration.DataMigrator;
using Business.Implementation.Service.ItemPercentageComplete;
using Business.Implementation.Service.ItemPercentageComplete.Form;
using Business.Implementation.Service.ItemPercentageComplete.Issue;
using Business.Implementation.Service.ItemStatus;
using Business.Implementation.Service.Projection.ProjectionBuilder;
using Business.Implementation.Service.Resource;
using Business.Implementation.Service.Support;
using Business.Model;
using Business.Model.Converter.EnumConverter.Resource;
using Business.Service.Authentication;
using Business.Service.Bundle;
using Business.Service.Category;
using Business.Service.Company;
using Business.Service.Compatibility;
using Business.Service.ContentEncryption;
using Business.Service.Dashboard;
using Business.Service.Demo;
using Business.Service.Device;
using Business.Service.Document;
using Business.Service.Drawing;
using Business.Service.ErrorTracking;
using Business.Service.ExternalDataCapture;
using Business.Service.Installation;
using Business.Service.Issue;
using Business.Service.ItemStatus;
using Business.Service.LinkField;
using Business.Service.Location;
using Business.Service.Preset;
using Business.Service.Process;
using Business.Service.Projection;
using Business.Service.PushNotification;
using Business.Service.Resource;
using Business.Service.Search;
using Business.Service.Storage;
using Business.Service.Support;
using Business.Service.Team;
using Business.Service.User;
using Common.Contract.Helper;
using Common.Contract.Storage;
using Common.Storage;

namespace Business.Module
{
    /// <summary>
    /// Autofac module for the business layer. It is internal, so it takes effect only where code in
    /// this assembly registers it with a container builder.
    /// </summary>
    internal class BusinessServiceModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Registrations from these two modules go into the same builder, so their components
            // sit in the same container as everything below and can be injected into it.
            builder.RegisterModule(new DataApiModule());
            builder.RegisterModule(new DataModule());

            // The first lambda matches the constructor parameter whose type is exactly the
            // enumerable of form typed helpers, and the second lambda supplies that value. Autofac
            // resolves every other constructor parameter as usual. A constructor that asked for a
            // different collection type, such as a list or array, would not match this predicate.
            builder.RegisterType<FormFieldTemplateHelper>().WithParameter((p, c) =>
                {
                    // The test is exact type equality, so the parameter must be declared as
                    // IEnumerable of this closed generic interface.
                    return p.ParameterType == typeof(IEnumerable<ITypedFieldTemplateHelper<IFormFieldTemplate, IFormFieldHistory, FormFieldTemplateContentType>>);
                },
                (p, c) =>
                {
                    // The context is resolved once here, and the resulting culture helper is
                    // shared by every date, date-time and time helper in the array below.
                    var cultureInfoHelper = c.Resolve<ICultureInfoHelper>();

                    // The array has thirty helpers, each constructed with the content type it
                    // serves. The same generic text helper is reused for plain kinds such as
                    // Checkbox, Url, Tel, YesNo and List. Read-only kinds use the same helper
                    // classes as their editable counterparts. Entity-valued kinds take a lambda
                    // that returns a (found, text) pair: a null team gives (false, null), and a
                    // team gives (true, its Name). The link helper is the one entry built without
                    // a content type argument. Because the registration is SingleInstance, this
                    // array is built once and one helper instance is shared behind both
                    // interfaces.
                    return new ITypedFieldTemplateHelper<IFormFieldTemplate, IFormFieldHistory, FormFieldTemplateContentType>[]
                    {
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.Text),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.TextMultiLine),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.Checkbox),
                        new GenericFormFieldTextTypedFieldTemplateHelper<ITeam>(
                            FormFieldTemplateContentType.TeamList,
                            team => (team != null, team?.Name)),
                        new GenericFormFieldTextTypedFieldTemplateHelper<IUser>(
                            FormFieldTemplateContentType.UserList,
                            user => (user != null, user?.DisplayName)),
                        new GenericFormFieldDateTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.Date),
                        new GenericFormFieldDateTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.DateYearMandatory),
                        new GenericFormFieldDateTimeTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.DateTime),
                        new GenericFormFieldDecimalTypedFieldTemplateHelper(FormFieldTemplateContentType.Decimal),
                        new GenericFormFieldTextTypedFieldTemplateHelper<IDrawing>(
                            FormFieldTemplateContentType.Drawing,
                            drawing => (drawing != null, drawing?.Title)),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.Url),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.Tel),
                        new GenericFormFieldIntegerTypedFieldTemplateHelper(FormFieldTemplateContentType.Integer),
                        new GenericFormFieldLinkTypedFieldTemplateHelper(),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.ReferenceFormId),
                        new GenericFormFieldTextTypedFieldTemplateHelper<ILocation>(
                            FormFieldTemplateContentType.Location,
                            location => (location != null, location?.Title)),
                        new GenericFormFieldPassFailNaTypedFieldTemplateHelper(c.Resolve<IEnumConverter<PassFailNa>>()),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.YesNo),
                        new GenericFormFieldDateTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.ReadOnlyDate),
                        new GenericFormFieldDateTimeTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.ReadOnlyDateTime),
                        new GenericFormFieldDecimalTypedFieldTemplateHelper(FormFieldTemplateContentType.ReadOnlyDecimal),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.ReadOnlyText),
                        new GenericFormFieldIntegerTypedFieldTemplateHelper(FormFieldTemplateContentType.ReadOnlyInteger),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.CaptureProcessTitle),
                        new GenericFormFieldTimeTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.Time),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.List),
                        new GenericFormFieldTextTypedFieldTemplateHelper<ITeam>(
                            FormFieldTemplateContentType.CreatedByTeam,
                            team => (team != null, team?.Name)),
                        new GenericFormFieldTextTypedFieldTemplateHelper(FormFieldTemplateContentType.CurrentSelection),
                        new GenericFormFieldTimeTypedFieldTemplateHelper(cultureInfoHelper, FormFieldTemplateContentType.ReadOnlyTime),
                        new GenericFormFieldTextTypedFieldTemplateHelper<IUser>(
                            FormFieldTemplateContentType.CreatedByUser,
                            user => (user != null, user?.DisplayName))
                    };
                }).As<IFormFieldTemplateHelper>().As<IFieldTemplateHelper<IFormFieldTemplate, IFormFieldHistory>>().SingleInstance();

            // Issue counterpart of the form registration above, with the same matching by exact
            // parameter type. The result is again one shared instance, exposed as the issue helper
            // interface and the generic field template helper interface.
            builder.RegisterType<IssueFieldTemplateHelper>().WithParameter((p, c) =>
                {
                    // Exact match on the enumerable of issue typed helpers. The form typed helper
                    // list cannot satisfy this parameter.
                    return p.ParameterType == typeof(IEnumerable<ITypedFieldTemplateHelper<IIssueFieldTemplate, IIssueFieldHistory, IssueFieldTemplateContentType>>);
                },
                (p, c) =>
                {
                    // One culture helper, shared by the date and time helpers in this array.
                    var cultureInfoHelper = c.Resolve<ICultureInfoHelper>();

                    // The array has twenty-six helpers. It mirrors the form list but has no
                    // Drawing, Tel, Location or YesNo entries. A field of one of those kinds on an
                    // issue therefore has no typed helper in this list. Entity-valued kinds use
                    // the same (found, text) lambdas as the form list.
                    return new ITypedFieldTemplateHelper<IIssueFieldTemplate, IIssueFieldHistory, IssueFieldTemplateContentType>[]
                    {
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.Text),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.TextMultiLine),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.Checkbox),
                        new GenericIssueFieldTextTypedFieldTemplateHelper<ITeam>(
                            IssueFieldTemplateContentType.TeamList,
                            team => (team != null, team?.Name)),
                        new GenericIssueFieldTextTypedFieldTemplateHelper<IUser>(
                            IssueFieldTemplateContentType.UserList,
                            user => (user != null, user?.DisplayName)),
                        new GenericIssueFieldDateTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.Date),
                        new GenericIssueFieldDateTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.DateYearMandatory),
                        new GenericIssueFieldDateTimeTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.DateTime),
                        new GenericIssueFieldDecimalTypedFieldTemplateHelper(IssueFieldTemplateContentType.Decimal),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.Url),
                        new GenericIssueFieldIntegerTypedFieldTemplateHelper(IssueFieldTemplateContentType.Integer),
                        new GenericIssueFieldLinkTypedFieldTemplateHelper(),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.ReferenceFormId),
                        new GenericIssueFieldPassFailNaTypedFieldTemplateHelper(c.Resolve<IEnumConverter<PassFailNa>>()),
                        new GenericIssueFieldDateTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.ReadOnlyDate),
                        new GenericIssueFieldDateTimeTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.ReadOnlyDateTime),
                        new GenericIssueFieldDecimalTypedFieldTemplateHelper(IssueFieldTemplateContentType.ReadOnlyDecimal),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.ReadOnlyText),
                        new GenericIssueFieldIntegerTypedFieldTemplateHelper(IssueFieldTemplateContentType.ReadOnlyInteger),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.CaptureProcessTitle),
                        new GenericIssueFieldTimeTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.Time),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.List),
                        new GenericIssueFieldTextTypedFieldTemplateHelper<ITeam>(
                            IssueFieldTemplateContentType.CreatedByTeam,
                            team => (team != null, team?.Name)),
                        new GenericIssueFieldTextTypedFieldTemplateHelper(IssueFieldTemplateContentType.CurrentSelection),
                        new GenericIssueFieldTimeTypedFieldTemplateHelper(cultureInfoHelper, IssueFieldTemplateContentType.ReadOnlyTime),
                        new GenericIssueFieldTextTypedFieldTemplateHelper<IUser>(
                            IssueFieldTemplateContentType.CreatedByUser,
                            user => (user != null, user?.DisplayName))
                    };
                }).As<IIssueFieldTemplateHelper>().As<IFieldTemplateHelper<IIssueFieldTemplate, IIssueFieldHistory>>().SingleInstance();

            // Using As plus AsSelf on one SingleInstance registration means that the interface and
            // the concrete class resolve to the same object.
            builder.RegisterType<BusinessContextManager>().As<IBusinessContextManager>().AsSelf().SingleInstance();
            builder.RegisterType<CurrentProjectContextProvider>().As<ICurrentProjectContextProvider>().AsSelf().SingleInstance();

            // Registered as both interface and concrete class, with one instance per container.
            builder.RegisterType<NonCriticalServiceErrorTrackingService>()
                .As<INonCriticalServiceErrorTrackingService>().AsSelf().SingleInstance();
            // From here on, a registration that chains several As/AsSelf calls exposes one
            // singleton under all of those services. Separate registrations of the same type
            // produce separate instances.
            builder.RegisterType<DataMigrationService>().As<IDataMigrationService>().AsSelf().SingleInstance();
            builder.RegisterType<AuthenticationService>().As<IAuthenticationService>().AsSelf().SingleInstance();
            builder.RegisterType<CompanyService>().As<ICompanyService>().AsSelf().SingleInstance();
            builder.RegisterType<ServerCompatibilityService>().As<IServerCompatibilityService>().AsSelf().SingleInstance();
            builder.RegisterType<ComputedFieldService>().As<IComputedFieldService>().AsSelf().SingleInstance();
            builder.RegisterType<DeviceRegistrationService>().As<IDeviceRegistrationService>().AsSelf().SingleInstance();
            builder.RegisterType<BundleService>().As<IBundleService>().AsSelf().SingleInstance();
            builder.RegisterType<CategoryService>().As<ICategoryService>().AsSelf().SingleInstance();
            builder.RegisterType<DemoProjectService>().As<IDemoProjectService>().AsSelf().SingleInstance();
            builder.RegisterType<DeviceInfoService>().As<IDeviceInfoService>().AsSelf().SingleInstance();
            // Without AsSelf, this registration makes the component resolvable only through its
            // interface. A constructor that asks for the concrete class does not match it.
            builder.RegisterType<DashboardService>().As<IDashboardService>().SingleInstance();
            builder.RegisterType<DocumentRepositoryService>().As<IDocumentRepositoryService>().SingleInstance();
            builder.RegisterType<DocumentService>().As<IDocumentService>().SingleInstance();
            builder.RegisterType<LinkedDocumentService>().As<LinkedDocumentService>().SingleInstance();
            builder.RegisterType<DrawingSearchService>().As<IDrawingSearchService>().AsSelf().SingleInstance();
            builder.RegisterType<DrawingService>().As<IDrawingService>().AsSelf().SingleInstance();
            // The external data capture interface is generic. Consumers choose the form or the
            // issue implementation by the template type argument: IFormTemplate here,
            // IIssueTemplate on the next line.
            builder.RegisterType<FormExternalDataCaptureService>().As<IExternalDataCaptureService<IFormTemplate>>().SingleInstance();
            builder.RegisterType<IssueExternalDataCaptureService>().As<IExternalDataCaptureService<IIssueTemplate>>().SingleInstance();
            builder.RegisterType<FormAssigneeService>().As<IFormAssigneeService>().AsSelf().SingleInstance();
            builder.RegisterType<FormCommentService>().As<IFormCommentService>().AsSelf().SingleInstance();
            // One instance backs the public interface, the internal interface and the concrete
            // class, so state set through one of them is seen through the others.
            builder.RegisterType<FormFieldService>().As<IFormFieldService>().As<IFormFieldServiceInternal>().AsSelf().SingleInstance();
            builder.RegisterType<FormHistoryService>().As<IFormHistoryService>().AsSelf().SingleInstance();
            // With no lifetime given, Autofac uses its default of one instance per dependency, so
            // every consumer gets its own rank helper.
            builder.RegisterType<FormRankHelper>().As<IFormRankHelper>();
            builder.RegisterType<FormRealmHelper>().As<IFormRealmHelper>().AsSelf().SingleInstance();
            // The IObservable<IForm> constructor parameter is matched by exact type and built from
            // the form created/deleted listener. The rest of the constructor is resolved normally.
            builder.RegisterType<FormService>().WithParameter(
                (p, c) => p.ParameterType == typeof(IObservable<IForm>),
                (p, c) =>
                {
                    // Keeps only events whose action is Added and maps each one to its entity, so
                    // the service sees newly added forms and no deletions. The Where/Select chain
                    // is lazy and does nothing until the service subscribes.
                    return c.Resolve<EntityCreatedDeletedListener<IForm>>().EntityObservable
                        .Where(x => x.Action == DependencyAction.Added)
                        .Select(x => x.Entity);
                }).As<IFormService>().As<IFormServiceInternal>().AsSelf().SingleInstance();
            // Exposed under the public interface and the internal generic percentage-complete
            // interface closed over IForm. Both return the same singleton, and the concrete class
            // is not exposed.
            builder.RegisterType<FormPercentageCompleteService>()
                .As<IFormPercentageCompleteService>().As<IInternalItemPercentageCompleteService<IForm>>()
                .SingleInstance();
            // The evaluator's typed sub-evaluators come from a factory created with new. The
            // factory is not resolved from the container, so it cannot receive injected
            // dependencies. Its list is created once, when this singleton is first activated.
            builder
                .RegisterType<FormFieldHistoryPercentageCompleteEvaluator>()
                .WithParameter((p, c) =>
                    {
                        // Exact type match on the enumerable of form typed field-history
                        // evaluators.
                        return p.ParameterType == typeof(IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, FormFieldTemplateContentType, IFormFieldHistory>>);
                    },
                    (p, c) => new FormTypedItemFieldHistoryPercentageCompleteEvaluatorFactory().CreateEvaluators())
                .As<IItemFieldHistoryPercentageCompleteEvaluator<IFormFieldTemplate, IFormFieldHistory>>().SingleInstance();
            // One status service instance is shared by the public interface, the internal
            // interface and the concrete class.
            builder.RegisterType<FormStatusService>().As<IFormStatusService>().As<IFormStatusServiceInternal>()
                .AsSelf().SingleInstance();
            builder.RegisterType<FormSubscriberService>().As<IFormSubscriberService>().AsSelf().SingleInstance();
            builder.RegisterType<FormViewerService>().As<IFormViewerService>().AsSelf().SingleInstance();
            builder.RegisterType<IssueAssigneeService>().As<IIssueAssigneeService>().AsSelf().SingleInstance();
            // Interface-only registration, so the concrete class cannot be injected from this
            // registration.
            builder.RegisterType<IssueCommentService>().As<IIssueCommentService>().SingleInstance();
            builder.RegisterType<IssueControllerService>().As<IIssueControllerService>().AsSelf().SingleInstance();
            builder.RegisterType<IssueDisplaySettingsService>().As<IIssueDisplaySettingsService>().AsSelf().SingleInstance();
            // The public and internal field service interfaces share one instance. There is no
            // AsSelf here, unlike the form counterpart.
            builder.RegisterType<IssueFieldService>().As<IIssueFieldService>().As<IIssueFieldServiceInternal>().SingleInstance();
            builder.RegisterType<IssueHistoryService>().As<IIssueHistoryService>().SingleInstance();
            builder.RegisterType<IssuePercentageCompleteService>().As<IIssuePercentageCompleteService>().As<IInternalItemPercentageCompleteService<IIssue>>().SingleInstance();
            // Issue typed field-history evaluators come from their own factory. The list is built
            // once, at first activation of this singleton.
            builder
                .RegisterType<IssueFieldHistoryPercentageCompleteEvaluator>()
                .WithParameter((p, c) => p.ParameterType == typeof(IEnumerable<ITypedItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IssueFieldTemplateContentType, IIssueFieldHistory>>),
                    (p, c) => new IssueTypedItemFieldHistoryPercentageCompleteEvaluatorFactory().CreateEvaluators())
                .As<IItemFieldHistoryPercentageCompleteEvaluator<IIssueFieldTemplate, IIssueFieldHistory>>().SingleInstance();
            // Also exposed as the generic Realm search service keyed by the Realm issue model and
            // the issue contract, so code written against the generic search interface receives
            // this same instance.
            builder.RegisterType<IssueSearchService>().As<IIssueSearchService>()
                .As<IRealmSearchService<Data.RealmDatabase.Model.Issue.RealmIssue, IIssue>>()
                .AsSelf().SingleInstance();
            // Singleton realm helper, shared by the interface and the concrete class.
            builder.RegisterType<IssueRealmHelper>().As<IIssueRealmHelper>().AsSelf().SingleInstance();
            // Same construction as the form service: the IObservable<IIssue> parameter becomes the
            // stream of added issues from the issue created/deleted listener. This registration
            // exposes only IIssueService.
            builder.RegisterType<IssueService>().WithParameter(
                (p, c) => p.ParameterType == typeof(IObservable<IIssue>),
                (p, c) =>
                {
                    // Drops every action other than Added and yields the entity itself. The chain
                    // stays lazy until the issue service subscribes.
                    return c.Resolve<EntityCreatedDeletedListener<IIssue>>().EntityObservable
                        .Where(x => x.Action == DependencyAction.Added)
                        .Select(x => x.Entity);
                }).As<IIssueService>().SingleInstance();
            // Public and internal issue status interfaces share one singleton.
            builder.RegisterType<IssueStatusService>().As<IIssueStatusService>().As<IIssueStatusServiceInternal>().SingleInstance();
            builder.RegisterType<IssueSubscriberService>().As<IIssueSubscriberService>().AsSelf().SingleInstance();
            builder.RegisterType<IssueViewerService>().As<IIssueViewerService>().AsSelf().SingleInstance();
            // The status evaluators have no SingleInstance, so each resolve builds a new one. Each
            // is exposed under its specific interface and under the generic evaluator closed over
            // its Realm entity and its status type.
            builder.RegisterType<RealmIssueStatusEvaluator>().As<IRealmIssueStatusEvaluator>()
                .As<IRealmItemStatusEvaluator<Data.RealmDatabase.Model.Issue.RealmIssue, Data.RealmDatabase.Model.Issue.RealmIssueStatusHistory>>();
            // Form evaluator closed over the Realm form and its status history type. It is a new
            // instance per resolve.
            builder.RegisterType<RealmFormStatusEvaluator>().As<IRealmFormStatusEvaluator>()
                .As<IRealmItemStatusEvaluator<Data.RealmDatabase.Model.Form.RealmForm, Data.RealmDatabase.Model.Form.FormStatus.RealmFormStatusHistory>>();
            // For processes, the second type argument is VirtualProcessStatus rather than a Realm
            // history class.
            builder.RegisterType<RealmProcessStatusEvaluator>().As<IRealmProcessStatusEvaluator>()
                .As<IRealmItemStatusEvaluator<Data.RealmDatabase.Model.Process.RealmProcess, VirtualProcessStatus>>();
            builder.RegisterType<LinkFieldService>().As<ILinkFieldService>().SingleInstance();
            // Exposed through the generic Realm search interface keyed by location types, as well
            // as directly.
            builder.RegisterType<LocationSearchService>().As<ILocationSearchService>()
                .As<IRealmSearchService<Data.RealmDatabase.Model.Location.RealmLocation, ILocation>>()
                .AsSelf().SingleInstance();
            builder.RegisterType<LocationService>().As<ILocationService>().AsSelf().SingleInstance();
            builder.RegisterType<PresetService>().As<IPresetService>().AsSelf().SingleInstance();
            // The public and internal process interfaces and the concrete class share one
            // instance.
            builder.RegisterType<ProcessService>().As<IProcessService>().As<IProcessServiceInternal>().AsSelf().SingleInstance();
            // Process search shares the generic Realm search interface pattern, keyed by the Realm
            // process model and the process contract.
            builder.RegisterType<ProcessSearchService>().As<IProcessSearchService>()
                .As<IRealmSearchService<Data.RealmDatabase.Model.Process.RealmProcess, IProcess>>()
                .AsSelf().SingleInstance();
            builder.RegisterType<ProcessStatusService>().As<IProcessStatusService>().AsSelf().SingleInstance();
            builder.RegisterType<ProcessControllerService>().As<IProcessControllerService>().AsSelf().SingleInstance();
            builder.RegisterType<ProcessDisplaySettingsService>().As<IProcessDisplaySettingsService>().AsSelf().SingleInstance();
            // Interface-only singleton.
            builder.RegisterType<ProcessPercentageCompleteService>().As<IProcessPercentageCompleteService>().SingleInstance();
            builder.RegisterType<ProcessViewerService>().As<IProcessViewerService>().AsSelf().SingleInstance();

            // Three typed parameters are supplied here: a Func<string> for the application id, a
            // string store for the installation id, and a string-list store for subscribed project
            // ids. Each is matched by exact parameter type.
            builder.RegisterType<ProjectPushNotificationSubscriptionService>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(Func<string>),
                    (p, c) =>
                    {
                        // The id is read once, when the parameter is built. The returned Func
                        // gives back that captured value on every call, so it does not call the
                        // delegate again.
                        var appId = c.Resolve<IBusinessApplicationInfoDelegate>().GetApplicationId();

                        return new Func<string>(() => appId);
                    })
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(IStorageService<string>),
                    (p, c) => new StorageServiceAdapter<string, string>(
                        c.Resolve<IStorageService<string, string>>(),
                        "PushNotificationInstallationId"))
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(IStorageService<IEnumerable<string>>),
                    (p, c) =>
                    {
                        var source = c.Resolve<IStorageService<string, string>>();
                        // Project ids are kept as one delimited string, so an id that contains
                        // this character would be read back as two ids.
                        const char separator = ';';

                        // Reading: a null stored value gives an empty sequence, and "a;;b;" splits
                        // into "a", "", "b", "" and is filtered to "a", "b". Writing: ["a","b"]
                        // becomes "a;b", and null is written as an empty string. The Where is
                        // lazy, so the filter runs when the result is enumerated.
                        return new StorageServiceAdapter<string, string, IEnumerable<string>>(
                            source,
                            "PushNotificationSubscribedProjectIds",
                            s => s?.Split(separator).Where(x => !string.IsNullOrEmpty(x)) ??
                                 Enumerable.Empty<string>(),
                            values => string.Join(separator.ToString(), values ?? Enumerable.Empty<string>()));
                    })
                .As<IProjectPushNotificationSubscriptionService>().SingleInstance();
            // Uses the same captured application id pattern, with its own resolve of the
            // application info delegate. It has no storage parameters.
            builder.RegisterType<PushAuthenticationSubscriptionService>()
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(Func<string>),
                    (p, c) =>
                    {
                        var appId = c.Resolve<IBusinessApplicationInfoDelegate>().GetApplicationId();

                        return new Func<string>(() => appId);
                    })
                .As<IPushAuthenticationSubscriptionService>().SingleInstance();

            builder.RegisterType<InstallationInfoService>().As<IInstallationInfoService>().AsSelf().SingleInstance();
            builder.RegisterType<DocumentService>().As<IDocumentService>().SingleInstance();
            // Also exposed as the generic document service closed over IDocumentFromRepository. As
            // the later registration, it is what a single resolve of IDocumentRepositoryService
            // returns.
            builder.RegisterType<DocumentRepositoryService>().As<IDocumentService<IDocumentFromRepository>>()
                .As<IDocumentRepositoryService>().SingleInstance();
            builder.RegisterType<LinkedDocumentService>().As<IDocumentService<ILinkedDocument>>()
                .As<ILinkedDocumentService>().SingleInstance();

            // The delegate and the converter use the default per-dependency lifetime. The
            // singleton configuration service therefore keeps the one instance of each that it
            // received for its whole lifetime.
            builder.RegisterType<SupportConfigurationServiceDelegate>().As<ISupportConfigurationServiceDelegate>();
            builder.RegisterType<FreshchatSupportConfigurationConverter>().As<ISupportConfigurationConverter>();
            builder.RegisterType<SupportConfigurationService>().As<ISupportConfigurationService>().AsSelf().SingleInstance();

            builder.RegisterType<TeamService>().As<ITeamService>().AsSelf().SingleInstance();
            builder.RegisterType<UserService>().As<IUserService>().AsSelf().SingleInstance();
            // The projection service's public interface, internal interface and concrete class
            // share one instance.
            builder.RegisterType<ProjectionService>().As<IProjectionService>().As<IProjectionServiceInternal>().AsSelf().SingleInstance();
            // Five components are registered under IProjectionBuilder, each new per resolve. An
            // IEnumerable<IProjectionBuilder> contains all five in this registration order. A
            // single resolve returns the last one, the total field weighting builder.
            builder.RegisterType<FieldHistoryScanningProjectionBuilder>().As<IProjectionBuilder>();
            builder.RegisterType<ItemPercentageCompleteProjectionBuilder>().As<IProjectionBuilder>();
            builder.RegisterType<ItemStatusProjectionBuilder>().As<IProjectionBuilder>();
            builder.RegisterType<LinkReferenceProjectionBuilder>().As<IProjectionBuilder>();
            builder.RegisterType<ItemTemplateTotalFieldWeightingProjectionBuilder>().As<IProjectionBuilder>();
            // Interface-only singletons for resource access.
            builder.RegisterType<ProjectResourceService>().As<IProjectResourceService>().SingleInstance();
            builder.RegisterType<LazyLoadingResourceService>().As<ILazyLoadingResourceService>().SingleInstance();

            // The TypedParameter fixes the enum converter for IEnumConverter<ResourceType> to the
            // REST API converter, whatever else the container registers for that type. The
            // converter is created once, while Load runs, and is held by the single provider
            // instance.
            builder.RegisterType<PresignedURIResourceDescriptionUriProvider>().As<IResourceDescriptionUriProvider>()
                .WithParameter(new TypedParameter(typeof(IEnumConverter<ResourceType>), new RestApiResourceTypeEnumConverter()))
                .SingleInstance();

            // Open generic registration: each ISearchFilterBuilder<T> resolves to
            // SearchFilterBuilder<T> for the same T, with a new instance per resolve.
            builder.RegisterGeneric(typeof(SearchFilterBuilder<>)).As(typeof(ISearchFilterBuilder<>));
            // The same open generic mapping for builders that also filter on fields.
            builder.RegisterGeneric(typeof(SearchWithFieldFilterBuilder<>)).As(typeof(ISearchWithFieldFilterBuilder<>));

            // One instance serves both as the content encryption service and as the Realm
            // encryption key provider.
            builder.RegisterType<ContentEncryptionService>().As<IContentEncryptionService>()
                .As<IRealmEncryptionKeyProvider>()
                .SingleInstance();
            // Both delegates are registered under their concrete classes only, with a new instance
            // per resolve.
            builder.RegisterType<ContentEncryptionDelegate>();
            builder.RegisterType<ContentEncryptionPassthroughDelegate>();

            builder.RegisterType<StringStorageService>().As<IStorageService<string, string>>().SingleInstance();

            // Each migrator goes from one source version to version 20 and is registered under the
            // same IDataMigrator service. Consumers of IEnumerable<IDataMigrator> get all twenty
            // in this order, from 0 up to 19. A single resolve returns the 19-to-20 migrator. A
            // migrator that is not registered here is absent from that enumeration.
            builder.RegisterType<DataMigratorFrom0To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom1To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom2To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom3To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom4To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom5To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom6To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom7To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom8To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom9To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom10To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom11To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom12To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom13To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom14To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom15To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom16To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom17To20>().As<IDataMigrator>().SingleInstance();
            builder.RegisterType<DataMigratorFrom18To20>().As<IDataMigrator>().SingleInstance();
            // As the last IDataMigrator registration, this is the one returned when a single
            // IDataMigrator is resolved.
            builder.RegisterType<DataMigratorFrom19To20>().As<IDataMigrator>().SingleInstance();
        }
    }
}
