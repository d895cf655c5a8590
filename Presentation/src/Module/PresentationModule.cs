/*
 * Registers the presentation layer's converters, deleters, helpers, sorters, factories,
 * extractors, formatters, app initializers, managers, providers, metadata collectors,
 * push-notification handlers and services with an Autofac ContainerBuilder. Most entries map a
 * concrete type to one or more contract interfaces, with lifetimes that are container singletons,
 * per-resolution instances, or one helper shared per tagged lifetime scope. Several entries fill
 * specific constructor parameters by predicate or type, build decorator chains whose registration
 * order sets the wrapping order, or put a composite over several implementations. A local
 * predicate handed to the HTTP unauthorized handler returns true only for a non-null URI whose
 * absolute path contains none of five fixed endpoint fragments, matched as substrings.
 */
namespace Presentation.Module
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Autofac;
    using Common.Caching.Contract;
    using Common.Contract.Converter;
    using Common.Contract.Logger;
    using Presentation.EventTracking;
    using Presentation.Helper;
    using Presentation.Helper.Permission;
    using Presentation.Implementation.ApplicationService.Support;
    using Presentation.Implementation.Common;
    using Presentation.Implementation.Common.Caching;
    using Presentation.Implementation.Presentation.Converter.DateTime;
    using Presentation.Implementation.Presentation.Converter.Geolocation;
    using Presentation.Implementation.Presentation.Converter.Geolocation.RecordDateLabel;
    using Presentation.Implementation.Presentation.Deleter;
    using Presentation.Implementation.Presentation.ErrorTracking;
    using Presentation.Implementation.Presentation.Extractor;
    using Presentation.Implementation.Presentation.Extractor.DeepLink;
    using Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.NFC;
    using Presentation.Implementation.Presentation.Extractor.FieldVersionReferenceAndValue.QRCode;
    using Presentation.Implementation.Presentation.Extractor.NFC;
    using Presentation.Implementation.Presentation.Factory.DataExtractor.ExternalDataCapture;
    using Presentation.Implementation.Presentation.Factory.Dialog;
    using Presentation.Implementation.Presentation.Factory.Icon;
    using Presentation.Implementation.Presentation.Factory.ToastMessage;
    using Presentation.Implementation.Presentation.Formatter;
    using Presentation.Implementation.Presentation.Formatter.Culture;
    using Presentation.Implementation.Presentation.Formatter.CreatedBy;
    using Presentation.Implementation.Presentation.Formatter.DateTime;
    using Presentation.Implementation.Presentation.Formatter.Exception;
    using Presentation.Implementation.Presentation.Formatter.File;
    using Presentation.Implementation.Presentation.Formatter.NFC;
    using Presentation.Implementation.Presentation.Formatter.Project;
    using Presentation.Implementation.Presentation.Handler.Http;
    using Presentation.Implementation.Presentation.Helper.Issue;
    using Presentation.Implementation.Presentation.Helper.Process;
    using Presentation.Implementation.Presentation.Initializer;
    using Presentation.Implementation.Presentation.Manager;
    using Presentation.Implementation.Presentation.Manager.DisplaySettings;
    using Presentation.Implementation.Presentation.NavigationTracking;
    using Presentation.Implementation.Presentation.Provider;
    using Presentation.Implementation.Presentation.Provider.CompanyDomain;
    using Presentation.Implementation.Presentation.Provider.CompanyDomain.Extractor;
    using Presentation.Implementation.Presentation.Provider.CompanyDomain.Processor;
    using Presentation.Implementation.Presentation.Provider.CompanyDomain.Validator;
    using Presentation.Implementation.Presentation.Provider.MetaData;
    using Presentation.Implementation.Presentation.Provider.Resource;
    using Presentation.Implementation.Presentation.PushNotification;
    using Presentation.Implementation.Presentation.Sorter.Issue;
    using Presentation.Implementation.Presentation.Sorter.Location;
    using Presentation.Implementation.Presentation.Sorter.Preset;
    using Presentation.Implementation.Presentation.Sorter.Process;
    using Presentation.Implementation.Presentation.Service;
    using Presentation.Implementation.Presentation.Service.Announcement;
    using Presentation.Implementation.Presentation.Service.Application;
    using Presentation.Implementation.Presentation.Service.AuthenticatedOperation;
    using Presentation.Implementation.Presentation.Service.Debug;
    using Presentation.Implementation.Presentation.Service.DeepLink;
    using Presentation.Implementation.Presentation.Service.DeepLink.ContextRestorer;
    using Presentation.Implementation.Presentation.Service.Diagnostic;
    using Presentation.Implementation.Presentation.Service.Diagnostic.Scenario;
    using Presentation.Implementation.Presentation.Service.Document;
    using Presentation.Implementation.Presentation.Service.Geolocation;
    using Presentation.Implementation.Presentation.Service.Hyperlink;
    using Presentation.Implementation.Presentation.Service.Item;
    using Presentation.Implementation.Presentation.Service.Item.Field.History;
    using Presentation.Implementation.Presentation.Service.Item.Field.Link;
    using Presentation.Implementation.Presentation.Service.Media;
    using Presentation.Implementation.Presentation.Service.Media.NFC;
    using Presentation.Implementation.Presentation.Service.PlanViewer;
    using Presentation.Implementation.Presentation.Service.Project;
    using Presentation.Implementation.Presentation.Service.PushAuthentication;
    using Presentation.Implementation.Presentation.Service.Resource;
    using Presentation.Implementation.Presentation.Service.Search;
    using Presentation.Implementation.Presentation.Service.Settings;
    using Presentation.Implementation.Presentation.Service.SignOut;
    using Presentation.Implementation.Presentation.Service.UI;
    using Presentation.Implementation.Presentation.ViewModel.Debug;
    using Presentation.Implementation.Presentation.ViewModel.DocumentRepository;
    using Presentation.Implementation.Presentation.ViewModel.PlanViewer;
    using Presentation.Contract.Converter.DateTime;
    using Presentation.Contract.Converter.RecordDateLabel;
    using Presentation.Contract.Deleter;
    using Presentation.Contract.ErrorTracking;
    using Presentation.Contract.EventTracking;
    using Presentation.Contract.Extractor;
    using Presentation.Contract.Factory.Dialog;
    using Presentation.Contract.Factory.ToastMessage;
    using Presentation.Contract.Formatter;
    using Presentation.Contract.Formatter.CreatedBy;
    using Presentation.Contract.Formatter.DateTime;
    using Presentation.Contract.Formatter.Exception;
    using Presentation.Contract.Formatter.File;
    using Presentation.Contract.Handler.Http;
    using Presentation.Contract.Helper;
    using Presentation.Contract.Helper.Issue;
    using Presentation.Contract.Helper.Permission;
    using Presentation.Contract.Helper.Process;
    using Presentation.Contract.Icon;
    using Presentation.Contract.Initializer;
    using Presentation.Contract.Manager;
    using Presentation.Contract.Provider;
    using Presentation.Contract.PushNotification;
    using Presentation.Contract.Service.Announcement;
    using Presentation.Contract.Service.Application;
    using Presentation.Contract.Service.AR;
    using Presentation.Contract.Service.AuthenticatedOperation;
    using Presentation.Contract.Service.Debug;
    using Presentation.Contract.Service.DeepLink;
    using Presentation.Contract.Service.Diagnostic;
    using Presentation.Contract.Service.Document;
    using Presentation.Contract.Service.Hyperlink;
    using Presentation.Contract.Service.Item;
    using Presentation.Contract.Service.Item.Field.History;
    using Presentation.Contract.Service.Item.Field.Link;
    using Presentation.Contract.Service.Media;
    using Presentation.Contract.Service.Media.NFC;
    using Presentation.Contract.Service.PlanViewer;
    using Presentation.Contract.Service.Project;
    using Presentation.Contract.Service.PushAuthentication;
    using Presentation.Contract.Service.Resource;
    using Presentation.Contract.Service.Search;
    using Presentation.Contract.Service.Settings;
    using Presentation.Contract.Service.SignOut;
    using Presentation.Contract.Service.UI;
    using Presentation.Contract.Sorter;
    using Presentation.Contract.Sorter.Preset;
    using Presentation.Extension;
    using Presentation.Icon;
    using Presentation.ViewModel.Debug;
    using Presentation.ViewModel.PlanViewer;

    /// <summary>
    /// Autofac module; when it is registered with a ContainerBuilder, Autofac calls Load once with
    /// that builder, so every registration below lands in the same container.
    /// </summary>
    public class PresentationModule : Module
    {
        /// <summary>
        /// Registration order matters in three ways here: decorators wrap in the order they are
        /// registered, an IEnumerable of a service lists implementations in registration order, and
        /// a single request for a service with several registrations returns the last one.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Autofac's base Module.Load adds no registrations, so everything this module
            // contributes comes from the statements that follow.
            base.Load(builder);

            // Common

            // Event

            builder.RegisterType<EventTracker>().As<IEventTracker>().SingleInstance();

            // ApplicationService
            // None

            // Business
            // None

            // Presentation

            // Converter
            
            // DateTime Converter
            builder.RegisterType<DateTimeConverter>()
                   .As<Presentation.Contract.Converter.DateTime.IDateTimeConverter>()
                   .SingleInstance();

            // Geolocation Converter
            builder.RegisterType<ResultWithGeolocationToGeolocationCaptureConverter>()
                   .As<IConverter<Contract.Service.IResultWithGeolocation, Business.Contract.Model.Common.GeolocationCapture>>();
            // Neither geolocation converter has a lifetime call, so Autofac builds a new instance
            // per resolution; this one's output is the nullable Business Geolocation, so its
            // consumers must handle a null result.
            builder.RegisterType<LocationToBusinessGeolocationConverter>()
                   .As<IConverter<ApplicationService.Contract.Geolocation.ILocation, Business.Contract.Model.Common.Geolocation?>>();

            // RecordDateLabel Converter
            builder.RegisterType<Implementation.Presentation.Converter.Geolocation.RecordDateLabel.RecordDateLabelConverter>()
                   .As<IRecordDateLabelConverter<ViewModel.Common.RecordDateLabel>>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(Presentation.Contract.Formatter.DateTime.IDateTimeFormatter) &&
                                 p.Name == "tooltipDateTimeFormatter",
                       (p, c) => {
                           // Quoted separators are literals in .NET custom format strings, so the
                           // colons are not replaced by the culture's time separator; the pattern
                           // gives zero-padded 24-hour text with a four-digit year, so 9:05:07 in
                           // the afternoon prints as 21:05:07.
                           var format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
                           // DateTimeFormatter is registered AsSelf with no lifetime, so this
                           // builds a fresh formatter whose string constructor parameter gets the
                           // fixed pattern; since the converter is a singleton this runs once, and
                           // only the parameter named tooltipDateTimeFormatter receives it while
                           // the converter's other parameters resolve normally.
                           return c.Resolve<DateTimeFormatter>(new TypedParameter(typeof(string), format));
                       }
                   )
                   .SingleInstance();

            // Deleter

            builder.RegisterType<IssueDeleter>()
                   .As<IEntityDeleter<Business.Contract.Model.Issue.IIssue>>();

            // Each deleter is keyed by the closed IEntityDeleter<T> for its entity type, so
            // consumers select one through the generic argument; none has a lifetime call, so each
            // resolution creates a new instance.
            builder.RegisterType<ProcessDeleter>()
                   .As<IEntityDeleter<Business.Contract.Model.Process.IProcess>>();

            builder.RegisterType<LocationDeleter>()
                   .As<IEntityDeleter<Business.Contract.Model.Location.ILocation>>();

            // Helper

            builder.RegisterType<FileStorageHelper>()
                   .As<Presentation.Contract.Helper.IFileStorageHelper>()
                   .SingleInstance();

            // Issue Related Helpers

            builder.RegisterType<IssueDisplayFieldTemplateHelper>()
                   .As<IIssueDisplayFieldTemplateHelper>()
                   .InstancePerMatchingLifetimeScope(ContainerLifetime.App);

            // Unlike the display-field helper just before it, which is shared only inside a
            // lifetime scope tagged ContainerLifetime.App and cannot be resolved outside such a
            // scope, this header helper is one instance for the whole container.
            builder.RegisterType<IssueHeaderDisplayFieldTemplateHelper>()
                   .As<IIssueHeaderDisplayFieldTemplateHelper>()
                   .SingleInstance();

            // Singleton whose ValidContextPermissionRuleManagementPermissions property also
            // supplies the permissions list of DevicePermissionMetaDataCollector further down.
            builder.RegisterType<PermissionContextHelper>()
                   .As<IPermissionContextHelper>()
                   .SingleInstance();

            // Sorter
            
            // Issue Context

            builder.RegisterType<IssueContextSorter>()
                   .As<ISorter<Contract.Context.IIssueContext>>()
                   .As<ISorter<Contract.Context.IIssueWithStatusContext>>();

            // Location Context

            builder.RegisterType<LocationContextSorter>()
                   .As<ISorter<Contract.Context.ILocationContext>>();
            
            // Preset list

            builder.RegisterType<PresetListSorter>()
                   .As<IPresetListSorter>();

            // Process Context

            builder.RegisterType<ProcessContextSorter>()
                   .As<ISorter<Contract.Context.IProcessContext>>()
                   .As<ISorter<Contract.Context.IProcessWithStatusContext>>();

            // Process Related Helpers

            builder.RegisterType<ProcessHeaderDisplayFieldTemplateHelper>()
                   .As<IProcessHeaderDisplayFieldTemplateHelper>()
                   .SingleInstance();

            // Factory

            // Dialog

            builder.RegisterType<DialogConfigurationFactory>()
                   .As<IDialogConfigurationFactory>()
                   .SingleInstance();

            // Toast Messages
            
            builder.RegisterType<ToastMessageConfigurationFactory>()
                   .As<IToastMessageConfigurationFactory>()
                   .SingleInstance();
            
            builder.RegisterType<SnackbarMessageConfigurationFactory>()
                   .As<ISnackbarMessageConfigurationFactory>()
                   .SingleInstance();
            
            // Icon Factory
            
            builder.RegisterType<FontBasedIconCompositeFactory>()
                   .WithParameter(TypedParameter.From<IEnumerable<IFontBasedIconFactory>>(new List<IFontBasedIconFactory>()
                   {
                       new FontBasedIconLambdaFactory(code => FontAwesomeHelper.FromCode(code)),
                       new FontBasedIconLambdaFactory(code => IcoFontHelper.FromCode(code)),
                       new FontBasedIconLambdaFactory(code => MaterialDesignIconsHelper.FromCode(code)),
                       new FontBasedIconLambdaFactory(code => MaterialIconsHelper.FromCode(code)),
                   }))
                   .As<IFontBasedIconFactory>()
                   .SingleInstance();

            // Resolving IFontBasedIconFactory now returns
            // FontBasedIconFactoryErrorHandlerDecorator wrapping the composite. The composite's
            // four lambda factories come from a list built once here in Load and passed by type,
            // so other IFontBasedIconFactory registrations are not added to that list.
            builder.RegisterDecorator<FontBasedIconFactoryErrorHandlerDecorator, IFontBasedIconFactory>();

            // External Data Capture Data Extractor
            builder.RegisterType<NFCTagExternalDataCaptureDataExtractorFactory>();
            // Exposes the NFC factory's method as a Func taking a template; the factory type has
            // no lifetime, but since this Func registration is a singleton the lambda runs once,
            // so one factory instance backs every extractor made through the delegate for the
            // container's life.
            builder.Register(c => new Func<Business.Contract.Model.ExternalDataCapture.IExternalDataCaptureTemplate, IDataExtractor<ApplicationService.Contract.Media.NFC.INFCTag, IDictionary<string, string>>>(c.Resolve<NFCTagExternalDataCaptureDataExtractorFactory>().CreateDataExtractorFromNFCTagExternalDataCapture))
                   .SingleInstance();

            builder.RegisterType<QRCodeExternalDataCaptureDataExtractorFactory>();
            // Same pattern as the NFC delegate, but the produced extractor reads a string input,
            // so the two Func services differ in their second type argument and do not collide.
            builder.Register(c => new Func<Business.Contract.Model.ExternalDataCapture.IExternalDataCaptureTemplate, IDataExtractor<string, IDictionary<string, string>>>(c.Resolve<QRCodeExternalDataCaptureDataExtractorFactory>().CreateDataExtractorFromQRCodeExternalDataCapture))
                   .SingleInstance();

            // Initializer

            builder.RegisterType<SupportUserFactory>()
                   .As<Presentation.Implementation.Presentation.Initializer.ISupportUserFactory>()
                   .SingleInstance();

            // ErrorTracking
            builder.RegisterType<CrashReportingErrorTracker>()
                   .As<IErrorTracker>()
                   .SingleInstance();
            // Autofac applies decorators in registration order, so this logger decorator wraps the
            // crash-reporting tracker directly and is itself wrapped by the two decorators
            // registered after it.
            builder.RegisterDecorator<LoggerErrorTrackerDecorator, IErrorTracker>();
            // Middle layer of the chain: it sits inside the best-effort decorator and outside the
            // logger decorator, so whatever it forwards reaches logging and then crash reporting.
            builder.RegisterDecorator<RestAPIExceptionMessageExtractorErrorTrackerDecorator, IErrorTracker>();
            // Registered last, so it is the outermost IErrorTracker: a call passes best effort,
            // then REST API exception message extraction, then logging, then crash reporting.
            // Reordering these three decorator lines changes that chain.
            builder.RegisterDecorator<BestEffortErrorTrackerDecorator, IErrorTracker>();

            // Extractor

            // DeepLink

            builder.RegisterType<ViewModelDeepLinkContextDataExtractor>()
                   .As<IDataExtractor<ApplicationService.Contract.Navigation.INavigableViewModel, Presentation.Contract.Service.DeepLink.Context.IDeepLinkContext>>();

            // FieldVersionReferenceAndValue.NFC

            builder.RegisterType<NFCTagMemoryDumpContentDataExtractor>()
                   .AsSelf();

            // The NFC and QR field value extractors are registered only as their concrete types
            // with no lifetime, so they are resolvable by class, each request builds a new one,
            // and none is returned for an interface request.
            builder.RegisterType<NFCTagPropertyDataExtractor>()
                   .AsSelf();

            builder.RegisterType<NFCTagRecordConcatenateContentDataExtractor>()
                   .AsSelf();

            builder.RegisterType<NFCTagRecordIndexContentDataExtractor>()
                   .AsSelf();

            // FieldVersionReferenceAndValue.QRCode

            builder.RegisterType<ArrayFieldVersionReferenceAndValueDataExtractor>()
                   .AsSelf();

            builder.RegisterType<JsonObjectFieldVersionReferenceAndValueDataExtractor>()
                   .AsSelf();

            builder.RegisterType<QueryStringFieldVersionReferenceAndValueDataExtractor>()
                   .AsSelf();

            // NFC

            // Uri Extractor
            // Ndef Payload

            builder.RegisterType<NdefPayloadNFCTagUriDataExtractor>()
                   .AsSelf();

            // NFC Raw Payload

            builder.RegisterType<NFCRawPayloadNFCTagUriDataExtractor>()
                   .AsSelf();

            // NFC Block Raw Payload

            builder.RegisterType<NFCBlockRawPayloadNFCTagUriDataExtractor>()
                   .AsSelf();

            // NFCTag

            builder.RegisterType<NFCTagUriDataExtractor>()
                   .AsSelf()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IEnumerable<IDataExtractor<ApplicationService.Contract.Media.NFC.INFCTag, string>>),
                       (p, c) => new IDataExtractor<ApplicationService.Contract.Media.NFC.INFCTag, string>[]
                       {
                           c.Resolve<NdefPayloadNFCTagUriDataExtractor>(),
                           c.Resolve<NFCRawPayloadNFCTagUriDataExtractor>(),
                           c.Resolve<NFCBlockRawPayloadNFCTagUriDataExtractor>(),
                       }
                   );

            // Registered AsSelf only, like its neighbours; the NFC tag URI extractor does not
            // receive it, because that extractor's IEnumerable parameter is replaced by an
            // explicit array of exactly three extractors: Ndef payload, raw payload and block raw
            // payload, in that order.
            builder.RegisterType<UriStringDataExtractor>()
                   .AsSelf();

            // Open generic registration: any closed PassThroughDataExtractor<T> can be resolved by
            // its concrete type, with Autofac closing the generic when it is first requested.
            builder.RegisterGeneric(typeof(PassThroughDataExtractor<>))
                   .AsSelf();

            // Formatter

            // Ndef Paylaod Formatter

            builder.RegisterType<ConcatenatorNFCNdefTagPayloadFormatter>()
                   .AsSelf()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INFCNdefTagPayload>>();

            // Ndef Record Formatter

            builder.RegisterType<NdefRecordFormatter>()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INdefRecord>>();

            // NFC Block Raw Payload Formatter

            builder.RegisterType<NFCBlockRawTagPayloadFormatter>()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INFCBlockRawTagPayload>>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IFormatter<byte[]>),
                       (p, c) => c.Resolve<NFCRawTagByteFormatter>()
                   );

            // NFC Raw Payload Formatter

            builder.RegisterType<NFCRawTagPayloadFormatter>()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INFCRawTagPayload>>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IFormatter<byte[]>),
                       (p, c) => c.Resolve<NFCRawTagByteFormatter>()
                   );

            // NFCTag

            bool shouldAuthenticationDialogBeShown(Uri uri) =>
                uri != null &&
                new[]
                {
                    "/device-permission-rules",
                    "/devices/register-push-notification",
                    "/multiple-factor-authentication/register-push-authentication",
                    "/power-bi/dashboards",
                    "/app/asset/pre-signed-url",
                }.All(endpoint => !uri.AbsolutePath.Contains(endpoint));

            // Registered as itself and as the formatter for both INFCTagPayload and INFCTag, with
            // no lifetime, so each of those three requests builds a separate instance.
            builder.RegisterType<NFCTagPayloadFormatter>()
                   .AsSelf()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INFCTagPayload>>()
                   .As<IFormatter<ApplicationService.Contract.Media.NFC.INFCTag>>();

            // The raw and block-raw payload formatters resolve this class by its concrete type
            // rather than through IFormatter<byte[]>, so they keep receiving it even if another
            // IFormatter<byte[]> registered later takes over the interface.
            builder.RegisterType<NFCRawTagByteFormatter>()
                   .AsSelf()
                   .As<IFormatter<byte[]>>();

            // Culture

            builder.RegisterType<CultureInfoFormatter>()
                   .As<IFormatter<System.Globalization.CultureInfo>>()
                   .SingleInstance();

            // DateTime

            builder.RegisterType<DateFormatter>()
                   .AsSelf()
                   .As<IDateFormatter>();
            builder.RegisterType<TimeFormatter>()
                   .As<ITimeFormatter>();
            // AsSelf is needed because the record date label converter resolves DateTimeFormatter
            // by concrete type with a format parameter; without a lifetime call, each
            // IDateTimeFormatter request gets a new instance.
            builder.RegisterType<DateTimeFormatter>()
                   .AsSelf()
                   .As<IDateTimeFormatter>();
            builder.RegisterType<TimeSpanFormatter>()
                   .As<ITimeSpanFormatter>();

            // Exception

            builder.RegisterType<ServiceErrorExceptionFormatter>()
                   .As<IServiceErrorExceptionFormatter>()
                   .SingleInstance();

            // File Formatter

            builder.RegisterType<FileSizeFormatter>()
                   .As<IFileSizeFormatter>()
                   .SingleInstance();

            // CreatedByFormatter

            builder.RegisterType<CreatedByFormatter>()
                   .As(typeof(ICreatedByFormatter));

            // GenericCreatedByFormatter (given the type)
            builder.RegisterGeneric(typeof(CreatedByFormatter<>))
                   .As(typeof(ICreatedByFormatter<>))
                   .SingleInstance();

            // Project

            builder.RegisterType<ProjectSynchronizationModeFormatter>()
                   .As<IFormatter<Business.Contract.Service.Project.Synchronization.ProjectSynchronizationMode>>()
                   .SingleInstance();

            // Handler

            // Http

            // Unauthorized

            builder.RegisterType<HttpUnauthorizedHandler>()
                   .WithParameter(TypedParameter.From<Func<Uri, bool>>(shouldAuthenticationDialogBeShown))
                   .As<IHttpUnauthorizedHandler>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(Presentation.Contract.Service.SignOut.ISignOutService),
                       (p, c) => new Implementation.Presentation.Service.SignOut.LazySignOutService(
                           new Lazy<Presentation.Contract.Service.SignOut.ISignOutService>(c.Resolve<Func<Presentation.Contract.Service.SignOut.ISignOutService>>())
                       )
                   );

            // Initializer

            // App Initializer
            
            // Analytics
            
            builder.RegisterType<AnalyticsServiceAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Crash Reporting
            
            builder.RegisterType<CrashReportingServiceAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Library

            builder.RegisterType<LibraryAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Logging

            builder.RegisterType<ApplicationLifecycleLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Every app initializer in this module is a singleton registered only as
            // IAppInitializer; a consumer of IEnumerable<IAppInitializer> receives them in the
            // order of these registrations, so moving a block changes its place in that sequence.
            builder.RegisterType<AuthenticationEventHandlerAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<ConnectivityLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<UIStyleAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // The CPU, memory and storage logging initializers and the device vitals initializer
            // are independent singletons, each a separate entry in the initializer sequence.
            builder.RegisterType<DeviceCPULoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<DeviceMemoryLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<DeviceStorageInfoLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<DeviceVitalsServiceInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<ForceGarbageCollectionOnMemoryLowAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<FormComputationOnCreationAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<HeadUpDisplayDisplayConfigurationInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // The computation of a created issue edits it through the single-issue delegate of its
            // context (nothing registers the delegate contract the initializer's factory names).
            builder.RegisterType<IssueComputationOnCreationAppInitializer>()
                   .WithParameter(new Autofac.Core.ResolvedParameter(
                       (p, c) => p.ParameterType == typeof(System.Func<global::Presentation.Contract.Context.IIssueContext, global::Presentation.ViewModel.Issue.IIssueEditViewModelDelegate>),
                       (p, c) =>
                       {
                           // Autofac's implicit Func<TArg, T> relationship for
                           // SingleIssueIssueEditViewModelDelegate passes the context argument
                           // into its constructor by type; it is resolved once, because the
                           // initializer that receives it is a singleton.
                           var delegateFactory = c.Resolve<System.Func<global::Presentation.Contract.Context.IIssueContext, Implementation.Presentation.ViewModel.Issue.AddEdit.SingleIssueIssueEditViewModelDelegate>>();
                           // Wraps the concrete-typed factory in a Func with the interface return
                           // type that the constructor parameter declares, forwarding the context
                           // unchanged on each call.
                           return new System.Func<global::Presentation.Contract.Context.IIssueContext, global::Presentation.ViewModel.Issue.IIssueEditViewModelDelegate>(context => delegateFactory(context));
                       }))
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<MessengerSupportServiceAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<NavigationTrackingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<NavigationTrackingDeepLinkContextRestorerAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<ProjectConsistencyCheckerLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<ProjectProjectionStatusNotifierAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<TempFileCleaningAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<TempFileLoggingAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Registered as its concrete type only, with no lifetime; the push notification
            // initializer resolves it to ask which handlers are enabled.
            builder.RegisterType<PushNotificationHandlerProvider>();

            // Open generic with no As call, so each closed CompositePushNotificationHandler<T> is
            // resolvable by its own type, which is how the push initializer builds one.
            builder.RegisterGeneric(typeof(CompositePushNotificationHandler<>));

            // Push Notifications
            builder.RegisterType<PushNotificationServiceAppInitializer>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>),
                       (p, c) => {
                           // Runs once, when the singleton initializer is first built, so the set
                           // of enabled handlers is read at that moment and not read again
                           // afterwards.
                           var pushNotificationHandlerProvider = c.Resolve<PushNotificationHandlerProvider>();
                           // The TypedParameter fills the composite's IEnumerable handler argument
                           // with the provider's enabled handlers; without it Autofac would inject
                           // every IPushNotificationHandler registered for IPushNotification,
                           // including the logger, toast, deep-link and push authentication
                           // handlers further down.
                           return c.Resolve<CompositePushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>(
                               new TypedParameter(typeof(IEnumerable<IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>), pushNotificationHandlerProvider.GetEnabledHandlers()));
                       }
                   )
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<UserAppCultureAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            builder.RegisterType<VersionTrackingServiceAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Last IAppInitializer registration in this module, so a single, non-enumerable
            // IAppInitializer request returns it unless a later registration adds another.
            builder.RegisterType<UnsyncedDataUserWarningAppInitializer>()
                   .As<IAppInitializer>()
                   .SingleInstance();

            // Manager

            // Display Settings

            builder.RegisterType<FormDisplaySettingsManager>()
                   .As<IDisplaySettingsManager<ViewModel.Form.Summary.IFormDisplaySettings>>()
                   .AutoActivate()
                   .SingleInstance();

            // AutoActivate makes Autofac build each display settings manager when the container is
            // built, not at first request; with SingleInstance, that early instance is the one
            // every consumer later shares.
            builder.RegisterType<IssueDisplaySettingsManager>()
                   .As<IDisplaySettingsManager<ViewModel.Issue.Summary.IIssueDisplaySettings>>()
                   .AutoActivate()
                   .SingleInstance();

            builder.RegisterType<ProcessDisplaySettingsManager>()
                   .As<IDisplaySettingsManager<ViewModel.Process.Summary.IProcessDisplaySettings>>()
                   .AutoActivate()
                   .SingleInstance();

            builder.RegisterType<PersistentConfigurationManager>()
                   .As<IConfigurationManager>()
                   .SingleInstance();

            builder.RegisterType<FeaturePreviewConfigurationManager>()
                   .As<IFeaturePreviewConfigurationManager>()
                   .SingleInstance();

            builder.RegisterType<ExternalCameraManager>()
                   .As<IExternalCameraManager>()
                   .SingleInstance();

            // Lambda registration run once for the singleton: the logger is fetched by name from
            // ILoggerService and the cultures are created here; a culture name the platform does
            // not know makes CultureInfo throw CultureNotFoundException at this first resolution.
            // What each culture position means is set by the CultureManager constructor.
            builder.Register(c => new CultureManager(
                                      c.Resolve<ILoggerService>().GetLogger(nameof(CultureManager)),
                                      new CultureInfo("en"),
                                      new CultureInfo("de"),
                                      new CultureInfo("en"),
                                      new CultureInfo("fr"),
                                      new CultureInfo("it"),
                                      new CultureInfo("nl"),
                                      new CultureInfo("pl"),
                                      new CultureInfo("pt-BR"),
                                      new CultureInfo("th"),
                                      new CultureInfo("zh-Hant"),
                                      new CultureInfo("zh-Hans"))
                   )
                   .As<ICultureManager>()
                   .SingleInstance();

            builder.RegisterType<UIStyleManager>()
                   .As<IUIStyleManager>()
                   .SingleInstance();

            builder.RegisterType<UserManager>()
                   .As<IUserManager>()
                   .SingleInstance();

            builder.RegisterType<ProjectManager>()
                   .As<IProjectManager>()
                   .SingleInstance();

            // RegisterComposite makes a single INavigationTracker request return
            // CompositeNavigationTracker over the other INavigationTracker registrations, while
            // IEnumerable<INavigationTracker> requests still list those implementations without
            // the composite.
            builder.RegisterComposite<CompositeNavigationTracker, Presentation.Contract.NavigationTracking.INavigationTracker>();

            // Provider

            // Company Domain
            
            builder.RegisterType<CompanyDomainProvider>()
                   .WithParameter(TypedParameter.From(this.GetType().Assembly.GetManifestResourceStream("Presentation.Resources.BuildConfig.companyDomainsConfig.json")))
                   .As<ICompanyDomainProvider>()
                   .AutoActivate()
                   .SingleInstance();
            // The JSON type config factories for company domains, URL validators, URL processors
            // and company code extractors are singletons keyed by the closed
            // IJsonTypeConfigFactory<T>. The AutoActivated CompanyDomainProvider just before them
            // gets a stream from GetManifestResourceStream, which runs once inside Load and
            // returns null when no embedded resource has that name.
            builder.RegisterType<CompanyDomainJsonTypeConfigFactory>()
                   .As<Common.Contract.JsonConverter.IJsonTypeConfigFactory<ICompanyDomain>>()
                   .SingleInstance();

            // Validator
            builder.RegisterType<UrlValidatorJsonTypeConfigFactory>()
                   .As<Common.Contract.JsonConverter.IJsonTypeConfigFactory<IUrlValidator>>()
                   .SingleInstance();

            // Processor
            builder.RegisterType<UrlProcessorJsonTypeConfigFactory>()
                   .As<Common.Contract.JsonConverter.IJsonTypeConfigFactory<IUrlProcessor>>()
                   .SingleInstance();

            // Extractor
            builder.RegisterType<CompanyCodeExtractorJsonTypeConfigFactory>()
                   .As<Common.Contract.JsonConverter.IJsonTypeConfigFactory<ICompanyCodeExtractor>>()
                   .SingleInstance();

            // Singleton; the drawing image file cache at the end of this module reads its
            // DrawingImageCacheSize to size the allocated-size retention strategy.
            builder.RegisterType<ConstantProvider>()
                   .As<IConstantProvider>()
                   .SingleInstance();

            // App Metadata and data storage path providers
            builder.RegisterType<AppMetaDataProvider>();
            // AppMetaDataProvider is registered transient on the line before; this lambda resolves
            // one the first time IAppMetaDataProvider is requested and SingleInstance keeps it, so
            // interface consumers share it while a direct request for the concrete type gets a new
            // object.
            builder.Register(c => c.Resolve<AppMetaDataProvider>())
                   .As<IAppMetaDataProvider>()
                   .SingleInstance();
            builder.RegisterType<AppDataStorageRootPathProvider>()
                   .As<IAppDataStorageRootPathProvider>()
                   .SingleInstance();
            builder.RegisterType<LogDirectoryPathProvider>()
                   .As<ILogDirectoryPathProvider>()
                   .SingleInstance();

            // Resource

            builder.RegisterType<ResourcePlaceHolderProvider>()
                   .As<IResourcePlaceHolderProvider>()
                   .SingleInstance();

            // Registered only as its own type, not through RegisterDecorator, so
            // IResourcePlaceHolderProvider requests return the plain ResourcePlaceHolderProvider;
            // this class is obtained only by resolving it by name.
            builder.RegisterType<SnackbarWarningResourcePlaceHolderProviderDecorator>();

            // Other

            builder.RegisterType<LocalNotificationEnabledMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            // Each metadata collector is one registration exposed as itself and as
            // IMetaDataCollector; because SingleInstance belongs to the registration, the concrete
            // request and the matching entry in IEnumerable<IMetaDataCollector> are the same
            // object.
            builder.RegisterType<PushNotificationMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<PushNotificationSubscribedProjectIdsMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<AppVersionMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<ARMeasurementServiceMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<AppBuildCodeMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<AppStoreMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<DeviceInfoMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<DeviceMemoryInfoMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            // The permissions argument comes from the permission context helper's property and is
            // read once, when this singleton collector is constructed.
            builder.RegisterType<DevicePermissionMetaDataCollector>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IEnumerable<ApplicationService.Contract.Permission.Permission>),
                       (p, c) => c.Resolve<Contract.Helper.Permission.IPermissionContextHelper>().ValidContextPermissionRuleManagementPermissions
                   )
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<DeviceStorageInfoMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<FeaturePreviewConfigurationMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<CurrentCultureMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<CurrentProjectInconsistencyMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<CompanyURLMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<ConnectivityMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<CurrentUserMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<CurrentProjectMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            builder.RegisterType<SelectedTeamMetaDataCollector>()
                   .AsSelf()
                   .As<IMetaDataCollector>()
                   .SingleInstance();

            // Resolving IComponentContext yields a lifetime scope rather than the temporary
            // context c, which Autofac does not allow to be used after the resolve finishes; for
            // this singleton that scope is the root container, which the resolver can keep.
            builder.RegisterType<Presentation.Implementation.ApplicationService.MenuResolver>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(IComponentContext),
                       (p, c) => c.Resolve<IComponentContext>()
                   )
                   .SingleInstance()
                   .As<ApplicationService.Navigation.Resolver.IMenuResolver>();

            // Resolution Provider

            builder.RegisterType<AddIssueImageResolutionProvider>()
                   .SingleInstance();

            builder.RegisterType<AppVersionProvider>()
                   .SingleInstance();
            
            // ViewModel

            // Debug

            builder.RegisterType<WebViewConfigurationOverridingService>()
                   .AsSelf()
                   .As<IWebViewConfigurationOverridingService>();

            // Decorates the existing IWebViewConfigurationProvider registration; the decorator
            // instance is built as part of that decorated resolution, separately from the
            // transient registration just before it.
            builder.RegisterDecorator<Implementation.Presentation.ViewModel.Debug.WebViewConfigurationOverridingService, IWebViewConfigurationProvider>();

            // Push Notification

            builder.RegisterType<LoggerPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .As<IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .SingleInstance();

            // With the logger handler before it and the two after it, four handlers share the
            // IPushNotificationHandler<IPushNotification> service; the push initializer takes only
            // the subset the handler provider reports as enabled, not this full list.
            builder.RegisterType<ToastMessagePushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .As<IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .SingleInstance();

            builder.RegisterType<DeepLinkingMessagePushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .As<IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .SingleInstance();

            builder.RegisterType<PushAuthenticationNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .As<IPushNotificationHandler<ApplicationService.PushNotification.Contract.IPushNotification>>()
                   .SingleInstance();

            builder.RegisterType<FileCategoryConverter>()
                   .SingleInstance();
            
            // Plan Viewer Navigation Location Resolver
            builder.RegisterType<PlanViewerNavigationLocationResolver>();
            // The concrete resolver is registered transient and only as itself, and the extension
            // is given the service interface, that concrete type and the decorator type, plus a
            // lambda that builds LazyPlanViewerLocationResolverDecorator from the instance it is
            // handed.
            builder.RegisterLazyDecorator<IPlanViewerLocationResolver, PlanViewerNavigationLocationResolver, LazyPlanViewerLocationResolverDecorator>(
                lazyInstance => new LazyPlanViewerLocationResolverDecorator(lazyInstance)
            );

            // Service

            // App Announcement
            
            builder.RegisterType<AppAnnouncementAcknowledgementPersister>()
                   .As<IAppAnnouncementAcknowledgementPersister>()
                   .SingleInstance();
            
            builder.RegisterType<AppAnnouncementService>()
                   .As<IAppAnnouncementService>()
                   .SingleInstance();

            // Application Updater
            
            builder.RegisterType<ApplicationUpdaterService>()
                   .As<IApplicationUpdaterService>()
                   .SingleInstance();

            // AR
            
            builder.RegisterType<ARMeasurementWithGeolocationService>()
                   .As<IARMeasurementWithGeolocationService>()
                   .SingleInstance();

            // AuthenticatedOperation

            builder.RegisterType<FormStatusChangeAuthenticatedOperationService>()
                   .As<IAuthenticatedOperationService<IFormStatusChangeOperationContext>>()
                   .SingleInstance();

            // The form and issue status-change services are separate singletons, told apart by
            // their operation context type in IAuthenticatedOperationService<T>.
            builder.RegisterType<IssueStatusChangeAuthenticatedOperationService>()
                   .As<IAuthenticatedOperationService<IIssueStatusChangeOperationContext>>()
                   .SingleInstance();

            // DeepLink

            builder.RegisterType<DeepLinkContextRestorerProvider>()
                   .As<IDeepLinkContextRestorerProvider>();

            // DeepLink Context Restorer

            builder.RegisterType<ProjectDeepLinkContextRestorer>();
            // Deep link context restorers are registered as concrete types only, with no lifetime,
            // so each is obtained by resolving its class and none is offered through an interface
            // or an enumerable.
            builder.RegisterType<PlanViewerDeepLinkContextRestorer>();
            builder.RegisterType<IssueDeepLinkContextRestorer>();
            builder.RegisterType<ProcessDeepLinkContextRestorer>();
            builder.RegisterType<FormDeepLinkContextRestorer>();
            builder.RegisterType<ItemFinderDeepLinkContextRestorer>();
            
            // DeepLinkService and the context persister have no lifetime call, so every request
            // builds a new instance, and the restorer provider is transient as well.
            builder.RegisterType<Presentation.Implementation.Presentation.Service.DeepLink.DeepLinkService>()
                   .As<IDeepLinkService>();

            builder.RegisterType<DeepLinkContextPersister>()
                   .As<IDeepLinkContextPersister>();

            // Debug

            builder.RegisterType<ComputationEngineDiagnosticScenario>();
            // Diagnostic scenarios follow the same concrete-only, per-resolution pattern, and
            // DiagnosticService after them is transient too.
            builder.RegisterType<CrashReportingReportErrorDiagnosticScenario>();
            builder.RegisterType<CrashReportingTestCrashDiagnosticScenario>();
            builder.RegisterType<ProjectConsistencyDiagnosticScenario>();
            builder.RegisterType<ProjectCorruptionDiagnosticScenario>();
            builder.RegisterType<ServerReachableDiagnosticScenario>();
            builder.RegisterType<DiagnosticService>()
                   .As<IDiagnosticService>();

            // DocumentRepository

            builder.RegisterType<DocumentDownloaderService>()
                   .As<IDocumentDownloaderService<Business.Contract.Model.Document.IDocumentFromRepository>>()
                   .As<IDocumentDownloaderService<Business.Contract.Model.Document.ILinkedDocument>>();

            builder.RegisterType<DocumentRepositoryDocumentPickerService>()
                   .As<IDocumentRepositoryDocumentPickerService>();

            // Geolocation

            builder.RegisterType<CaptureWithGeolocationService>()
                   .As<ICaptureWithGeolocationService>();
            // The decorator is registered twice: as its own type here and, on the next line, as
            // the decorator of ICaptureWithGeolocationService, so interface consumers receive it
            // wrapping CaptureWithGeolocationService.
            builder.RegisterType<FeaturePreviewCaptureWithGeolocationServiceDecorator>();
            builder.RegisterDecorator<FeaturePreviewCaptureWithGeolocationServiceDecorator, ICaptureWithGeolocationService>();

            // Hyperlink

            builder.RegisterType<HyperlinkService>()
                   .As<IHyperlinkService>();

            // Item

            builder.RegisterType<ItemService>()
                   .As<IItemService>();

            // Registered only as its own type, without RegisterDecorator, so IItemService requests
            // return ItemService undecorated.
            builder.RegisterType<EditItemOnCreationItemServiceDecorator>();

            // History

            builder.RegisterType<FieldHistoryService>()
                   .As<IFieldHistoryService>();

            // Link

            builder.RegisterType<Implementation.Presentation.Service.Item.Field.Link.LinkFieldService>()
                   .As<Contract.Service.Item.Field.Link.ILinkFieldService<ViewModel.LinkField.LinkFieldWrapper>>();

            // Two link field services both keyed by LinkFieldWrapper, the general
            // ILinkFieldService and the document variant, each transient and resolved through its
            // own contract.
            builder.RegisterType<Implementation.Presentation.Service.Item.Field.Link.DocumentLinkFieldService>()
                   .As<Implementation.Presentation.Service.Item.Field.Link.IDocumentLinkFieldService<ViewModel.LinkField.LinkFieldWrapper>>();

            // Media

            builder.RegisterType<NFCSettingsService>()
                   .As<INFCSettingsService>();
            
            builder.RegisterType<CameraSettingsService>()
                   .As<ICameraSettingsService>();
            
            builder.RegisterType<CameraWithGeolocationService>()
                   .As<ICameraWithGeolocationService>();

            // Concrete camera picker registered transient and only as itself, so the lazy
            // decorator registration on the next line can refer to it by type.
            builder.RegisterType<ExternalCameraPickerService>();
            // The extension receives the service interface, the concrete type and the decorator
            // type, plus a lambda that builds LazyExternalCameraPickerServiceDecorator from the
            // instance it is handed; the plan viewer resolver and the project loader use the same
            // pattern.
            builder.RegisterLazyDecorator<IExternalCameraPickerService, ExternalCameraPickerService, LazyExternalCameraPickerServiceDecorator>(
                lazyInstance => new LazyExternalCameraPickerServiceDecorator(lazyInstance)
            );

            builder.RegisterType<TempFileCameraWithGeolocationService>()
                   .As<ITempFileCameraWithGeolocationService>();

            // Debug

            builder.RegisterType<DebugSettingsService>()
                   .As<IDebugSettingsService>()
                   .SingleInstance();

            builder.RegisterType<DeviceVitalsService>()
                   .As<IDeviceVitalsService>()
                   .SingleInstance();

            // BufferLogger is resolved from the container rather than given a fixed value, so the
            // recording service gets whatever lifetime BufferLogger's own registration gives it;
            // this singleton resolves it once.
            builder.RegisterType<LogRecordingService>()
                   .As<ILogRecordingService>()
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(BufferLogger),
                       (p, c) => c.Resolve<BufferLogger>()
                   )
                   .SingleInstance();
            
            // PlanViewer
            builder.RegisterType<PlanViewerRedirectionService>()
                   .As<IPlanViewerRedirectionService>();

            // Project

            builder.RegisterType<ProjectConsistencyCheckService>()
                   .As<IProjectConsistencyCheckService>();

            builder.RegisterType<ProjectLoaderService>()
                   .SingleInstance();
            // Unlike the camera picker and the plan viewer resolver, the concrete
            // ProjectLoaderService is itself a singleton, so every resolution of the concrete type
            // returns one shared instance.
            builder.RegisterLazyDecorator<IProjectLoaderService, ProjectLoaderService, LazyProjectLoaderServiceDecorator>(
                lazyInstance => new LazyProjectLoaderServiceDecorator(lazyInstance)
            );

            builder.RegisterType<ProjectArchiverService>()
                   .As<IProjectArchiverService>()
                   .SingleInstance();

            // Project Synchronization

            builder.RegisterType<ProjectSynchronizationCompatibilityService>()
                   .As<IProjectSynchronizationCompatibilityService>()
                   .SingleInstance();

            builder.RegisterType<ProjectSynchronizationOptionsService>()
                   .As<IProjectSynchronizationOptionsService>()
                   .SingleInstance();

            // Project Synchronization Reporting 

            builder.RegisterType<ErrorReportingProjectSynchronizationReportingService>()
                   .As<IProjectSynchronizationReportingService>()
                   .SingleInstance();

            // Error reporting, snackbar, keep-screen-on and the registry are all singletons
            // registered as IProjectSynchronizationReportingService.
            builder.RegisterType<SnackbarMessageProjectSynchronizationReportingService>()
                   .As<IProjectSynchronizationReportingService>()
                   .SingleInstance();

            builder.RegisterType<KeepScreenOnProjectSynchronizationReportingService>()
                   .As<IProjectSynchronizationReportingService>()
                   .SingleInstance();

            // One registration exposed as two services, so the registry and its reporting-service
            // entry are the same singleton object.
            builder.RegisterType<ProjectSynchronizationReportingServiceRegistry>()
                   .As<IProjectSynchronizationReportingServiceRegistry>()
                   .As<IProjectSynchronizationReportingService>()
                   .SingleInstance();

            // With this composite, a single IProjectSynchronizationReportingService request
            // returns CompositeProjectSynchronizationReportingService over the four registrations
            // before it, the registry included, while IEnumerable requests still list them one by
            // one.
            builder.RegisterComposite<CompositeProjectSynchronizationReportingService, Contract.Service.Project.IProjectSynchronizationReportingService>();

            // Settings  

            builder.RegisterType<SettingsService>()
                   .As<ISettingsService>()
                   .SingleInstance();

            // UI Style

            builder.RegisterType<UIStyleService>()
                   .As<IUIStyleService>()
                   .SingleInstance();

            // The HTTP unauthorized handler does not get this singleton directly: its parameter is
            // filled with a LazySignOutService around a Lazy built from Autofac's
            // Func<ISignOutService>, and that Lazy resolves this instance only on first access to
            // its Value.
            builder.RegisterType<SignOutService>()
                   .As<ISignOutService>()
                   .SingleInstance();

            // Push Authentication Approval
            builder.RegisterType<PushAuthenticationApprovalService>()
                   .As<IPushAuthenticationApprovalService>()
                   .SingleInstance();

            // Resource Thumbnail
            builder.RegisterType<ResourceThumbnailService>()
                   .WithParameter(TypedParameter.From<ResourceThumbnailService.Options?>(
                       ResourceThumbnailService.Options.From(
                           5,
                           null,
                           TimeSpan.FromSeconds(30)
                       )
                   ))
                   .As<IResourceThumbnailService>()
                   .SingleInstance();
            
            // Search
            builder.RegisterType<NFCTagSearchService>()
                   .As<INFCTagSearchService>()
                   .SingleInstance();
            
            builder.RegisterType<QRCodeSearchService>()
                   .As<IQRCodeSearchService>()
                   .SingleInstance();
            
            // Spreadsheet

            builder.RegisterType<TalreRen.Spreadsheet.NPOI.NPOIWorkbookFactory>()
                   .As<TalreRen.Spreadsheet.Contract.IWorkbookFactory>();

            // Cache
            builder.RegisterType<FileCache>()
                   .WithParameter(TypedParameter.From(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DrawingImageCache")))
                   .WithParameter(
                       (p, c) => p.ParameterType == typeof(ICacheRetentionStrategy),
                       (p, c) => new AllocattedSizeCacheRetentionStrategy(c.Resolve<IConstantProvider>().DrawingImageCacheSize)
                   )
                   .Named<IFileCache>("DrawingImageCache")
                   .SingleInstance();
        }
    }
}
