/*
 * Registers with Autofac the converters between stored Realm records and business models, the enum
 * converters, the synchronizer, the entity listeners, the memory caches and one children observer
 * per child model type. All listeners for an entity type are gathered behind composite listeners,
 * so a creation, update or deletion reaches every one of them. Each children observer watches the
 * created/deleted stream of the shared EntityCreatedDeletedListener for its type. For a parent
 * type it accepts, the observer uses a delegate that reads the child's record in the realm and
 * returns the parent's id, or null for project-level parents.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Autofac;
using Autofac.Core;
using Business.Contract.Model;
using Business.Contract.Model.Common;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Common.Field.Template.MetaData;
using Business.Contract.Model.Common.Item.Template;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Category;
using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Document;
using Business.Contract.Model.Dashboard;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.DrillDown;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Model.ExternalDataCapture.NFC;
using Business.Contract.Model.ExternalDataCapture.QRCode;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Preset;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Business.Implementation.EntitySynchronizer.Listener;
using Business.Implementation.EntitySynchronizer.Listener.ItemStatus;
using Business.Implementation.EntitySynchronizer.Listener.LinkReferenceProjection;
using Business.Implementation.EntitySynchronizer.Listener.PercentageComplete;
using Business.Implementation.EntitySynchronizer.Listener.ScanningDataInputProjection;
using Business.Implementation.EntitySynchronizer.Listener.UnsyncedData;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Implementation.Service;
using Business.Model;
using Business.Model.Converter.VirtualEntityConverter;
using Business.Model.Converter.VirtualEntityConverter.Issue;
using Business.Model.Converter.VirtualEntityConverter.Form;
using Business.Model.Converter.VirtualEntityConverter.Process;
using Business.Model.EntityConverter;
using Business.Model.Converter.EnumConverter;
using Business.Model.Converter.EnumConverter.Category;
using Business.Model.Converter.EnumConverter.Common;
using Business.Model.Converter.EntityConverter.Category;
using Business.Model.EnumConverter.Common.Field.History.MetaData;
using Business.Model.Converter.EnumConverter.Document;
using Business.Model.Converter.EnumConverter.Storage;
using Business.Model.EntityConverter.Bundle;
using Business.Model.Converter.EntityConverter.IsComputedField;
using Business.Model.EntityConverter.Document;
using Business.Model.Converter.EnumConverter.ExternalDataCapture;
using Business.Model.Converter.EnumConverter.ExternalDataCapture.NFC;
using Business.Model.Converter.EnumConverter.ExternalDataCapture.QRCode;
using Business.Model.EnumConverter.Issue.Field;
using Business.Model.EnumConverter.Issue;
using Business.Model.EntityConverter.Form;
using Business.Model.Converter.EnumConverter.Resource;
using Business.Model.EnumConverter;
using Business.Model.EnumConverter.Company;
using Business.Model.EnumConverter.Dashboard;
using Business.Model.EnumConverter.Preset;
using Business.Model.EnumConverter.Process;
using Business.Model.EnumConverter.Form.Field;
using Business.Model.EntityConverter.DrillDown;
using Business.Model.EntityConverter.Drawing;
using Business.Model.EntityConverter.ExternalDataCapture;
using Business.Model.EntityConverter.Form.Field;
using Business.Model.EntityConverter.Form.Field.MetaData;
using Business.Model.EntityConverter.Form.FormStatus;
using Business.Model.EntityConverter.Issue;
using Business.Model.EntityConverter.Issue.Field;
using Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Model.EntityConverter.Location;
using Business.Model.EntityConverter.Preset;
using Business.Model.EntityConverter.Process;
using Business.Model.EntityConverter.Dashboard;
using Business.Model.EntityConverter.MetaData;
using Business.Model.EntityConverter.Project;
using Business.Model.EntityConverter.Resource;
using Business.Model.EntityConverter.Team;
using Business.Model.EntityConverter.User;
using Business.Model.MetaDataConverter;
using Business.Model.MetaDataConverter.Issue.Field;
using Business.Resource;
using Business.Service;
using Business.Service.Storage;
using Common.Caching.Contract;
using Common.Caching.Memory;
using Common.Contract;
using Common.Contract.Converter;
using Common.EnumConverter;
using Data.RealmDatabase.Model;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Category;
using Data.RealmDatabase.Model.ComputedField;
using Data.RealmDatabase.Model.Dashboard;
using Data.RealmDatabase.Model.DrillDown;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.ExternalDataCapture;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Preset;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Project;
using Data.RealmDatabase.Model.Resource;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RestApi.Contract.Service.Company;
using EntitySynchronizer.Contract.Entity;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using EntitySynchronizer.Contract.Synchronizer;
using IEntity = Business.Contract.Model.IEntity;
using Realms;
using TreeIdentifier = Business.Model.EntityConverter.Process.RealmProcessManagedEntityConverter;
using IssueHistoryMetaData = Business.Model.EntityConverter.Issue.Field.MetaData;
using FormHistoryMetaData = Business.Model.EntityConverter.Form.Field.MetaData;

namespace Business.Module
{
    internal partial class BusinessEntityModule : Autofac.Module
    {
        /// <summary>
        /// Builds the whole container wiring for records. Almost everything is registered
        /// SingleInstance, so each converter, listener, composite, cache and observer is built once
        /// per container and shared by everyone who resolves it.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // Keeps the behaviour of Autofac.Module.Load before the registrations are added.
            base.Load(builder);

            // One shared instance answers both interfaces, so code that asks for
            // IEntityResourceIdentifier and code that asks for IRealmEntityResourceIdentifier get
            // the same object.
            builder.RegisterType<EntityResourceIdentifier>()
                .As<IEntityResourceIdentifier, IRealmEntityResourceIdentifier>()
                .SingleInstance();

            // Like the identifier above, one provider serves every resolve for the life of the
            // container.
            builder.RegisterType<ResourceDescriptionProvider>()
                .As<IResourceDescriptionProvider>()
                .SingleInstance();

            // Open generic with no lifetime given, so Autofac's default applies and every resolve
            // gets a new generator for the requested T.
            builder.RegisterGeneric(typeof(SimpleEntityIdGenerator<>))
                .As(typeof(IEntityIdGenerator<>));

            // This is the converter the document persister uses to store FileFormat as a string in
            // its record and to read it back with FromString. If the strings change, records
            // written earlier would no longer map back to the same format.
            builder.RegisterType<FileFormatTypeConverter>()
                .As<IEnumConverter<FileFormatType>>()
                .SingleInstance();

            // The service key is the closed IEnumConverter<T>, so one converter answers each enum
            // type. A second registration for the same T would make plain resolves return the
            // later one.
            builder.RegisterType<GeolocationCaptureStatusConverter>().As<IEnumConverter<CaptureStatus>>()
                .SingleInstance();
            // The capture source has its own enum and converter, kept apart from the capture
            // status above.
            builder.RegisterType<GeolocationCaptureSourceConverter>().As<IEnumConverter<CaptureSource>>()
                .SingleInstance();
            // Image source and pass/fail/NA each get one shared converter, keyed by their enum
            // type.
            builder.RegisterType<ImageSourceConverter>().As<IEnumConverter<ImageSource>>().SingleInstance();
            builder.RegisterType<PassFailNaConverter>().As<IEnumConverter<PassFailNa>>().SingleInstance();
            // The namespace-qualified name fixes which LinkFormatEnumConverter class becomes the
            // LinkFormat converter.
            builder.RegisterType<Model.EnumConverter.Common.Field.Template.LinkFormatEnumConverter>()
                .As<IEnumConverter<LinkFormat>>().SingleInstance();
            // Data input type and scanning type converters are separate services, each keyed by
            // its own enum.
            builder.RegisterType<DataInputTypeEnumConverter>()
                .As<IEnumConverter<DataInputType>>().SingleInstance();
            builder.RegisterType<ScanningTypeEnumConverter>()
                .As<IEnumConverter<ScanningType>>().SingleInstance();

            // Stored bundles convert here; bundles also get a project-level children observer at
            // the end of this method.
            builder.RegisterType<RealmBundleManagedEntityConverter>()
                .As<IEntityConverter<RealmBundle, IBundle>>().SingleInstance();

            // The subcategory type enum converter sits next to the category converters that go
            // with it.
            builder.RegisterType<SubcategoryTypeEnumConverter>().As<IEnumConverter<SubcategoryType>>().SingleInstance();
            // Categories and subcategories each have their own Realm source type and converter.
            builder.RegisterType<RealmCategoryManagedEntityConverter>()
                .As<IEntityConverter<RealmCategory, ICategory>>().SingleInstance();
            // Subcategories also get a project-level children observer at the end of this method.
            builder.RegisterType<RealmSubcategoryManagedEntityConverter>()
                .As<IEntityConverter<RealmSubcategory, ISubcategory>>().SingleInstance();
            // Maps between two separate enums that share the name CompanyAuthenticationType. The
            // first comes from the REST company contract namespace, the second is the business
            // contract one.
            builder.RegisterType<CompanyAuthenticationTypeConverter>().As<IConverter<CompanyAuthenticationType, Business.Contract.Model.Company.CompanyAuthenticationType>>().SingleInstance();

            // Computation templates are converted from their stored Realm form.
            builder.RegisterType<RealmComputationTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmComputationTemplate, IComputationTemplate>>().SingleInstance();

            // RealmDocument has two converters, one for each domain shape. Callers choose one by
            // the IEntityConverter<RealmDocument, X> they request.
            builder.RegisterType<RealmDocumentFromRepositoryManagedEntityConverter>()
                .As<IEntityConverter<RealmDocument, IDocumentFromRepository>>().SingleInstance();
            // Resolving IEntityConverter<RealmDocument, ILinkedDocument> gives this converter,
            // while the IDocumentFromRepository key gives the one above.
            builder.RegisterType<RealmLinkedDocumentManagedEntityConverter>()
                .As<IEntityConverter<RealmDocument, ILinkedDocument>>().SingleInstance();
            // Local linked documents come from their own Realm type yet convert to the same
            // ILinkedDocument shape. The Realm type in the key therefore picks the converter.
            builder.RegisterType<RealmLocalLinkedDocumentManagedEntityConverter>()
                .As<IEntityConverter<RealmLocalLinkedDocument, ILinkedDocument>>().SingleInstance();
            // The fully qualified ItemType keeps this apart from the unqualified ItemType that
            // gets its own converter near the end of the converter registrations.
            builder.RegisterType<LinkedDocumentItemTypeEnumConverter>()
                .As<IEnumConverter<Business.Contract.Service.Document.ItemType>>().SingleInstance();

            // Field and status histories of issues are the entity types whose creation triggers
            // the projector listeners registered further down.
            builder.RegisterType<RealmIssueFieldHistoryManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory>>().SingleInstance();
            // The status history converter is keyed by RealmIssueStatusHistory, which the status
            // history observer below also looks up.
            builder.RegisterType<RealmIssueStatusHistoryManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory>>().SingleInstance();
            // Assignees and comments convert separately. Their children observers below both look
            // up the parent by IssueId.
            builder.RegisterType<RealmIssueAssigneeManagedEntityConverter>().As<IEntityConverter<RealmIssueAssignee, IIssueAssignee>>().SingleInstance();
            builder.RegisterType<RealmIssueCommentManagedEntityConverter>().As<IEntityConverter<RealmIssueComment, IIssueComment>>().SingleInstance();
            // Converts whole issues. A separate virtual converter below turns the same RealmIssue
            // into an IIssueViewer.
            builder.RegisterType<RealmIssueManagedEntityConverter>()
                .As<IEntityConverter<RealmIssue, IIssue>>().SingleInstance();
            // Issue controllers convert here; their observer below lists them under the issue by
            // IssueId.
            builder.RegisterType<RealmIssueControllerManagedEntityConverter>().As<IEntityConverter<RealmIssueController, IIssueController>>().SingleInstance();
            // The IEnumerable constructor parameter is filled from this fixed array, not from the
            // container. A new issue field content type only gets a typed history converter if it
            // is added to the list. Because of SingleInstance, the array is built once, on the
            // first resolve.
            builder.RegisterType<IssueFieldHistoryMetaDataConverter>()
                .WithParameter(new ResolvedParameter((p, c) => p.ParameterType == typeof(IEnumerable<ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>>), (p, c) => new ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>[]
                {
                    new IssueHistoryMetaData.CheckboxTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.CreatedByTeamTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.CreatedByUserTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.CreatedDateTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.DateTimeTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.DateTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.DecimalTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ImageTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.IntegerTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.LinkTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ListTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.PassFailNaTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyDateTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyDecimalTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyImageTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyIntegerTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyTextTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.ReadOnlyTimeTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.SignatureTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.TeamListTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.TextTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.TimeTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.UnknownTypedFieldHistoryMetaDataConverter(),
                    new IssueHistoryMetaData.UserListTypedFieldHistoryMetaDataConverter()
                }))
                .As<IIssueFieldHistoryMetaDataConverter>().SingleInstance();

            // IVirtualEntityConverter is a different service from IEntityConverter. RealmIssue can
            // therefore have a managed converter to IIssue and this one to IIssueViewer without
            // one replacing the other.
            builder.RegisterType<IssueViewerVirtualEntityConverter>()
                .As<IVirtualEntityConverter<RealmIssue, IIssueViewer>>().SingleInstance();
            // Issue subscribers convert here; their observer below keys them by IssueId.
            builder.RegisterType<RealmIssueSubscriberManagedEntityConverter>().As<IEntityConverter<RealmIssueSubscriber, IIssueSubscriber>>().SingleInstance();
            // The source types are the embedded display field template records, each converted to
            // its display interface.
            builder.RegisterType<RealmIssueDisplayFieldTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmEmbeddedIssueDisplayFieldTemplate, IIssueDisplayFieldTemplate>>().SingleInstance();
            // Header display field templates have their own embedded Realm type and target
            // interface.
            builder.RegisterType<RealmIssueHeaderDisplayFieldTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmEmbeddedIssueHeaderDisplayFieldTemplate, IIssueHeaderDisplayFieldTemplate>>().SingleInstance();
            // Issue field templates are converted here; the metadata converters below take them on
            // to metadata and field boxes.
            builder.RegisterType<RealmIssueFieldTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate>>().SingleInstance();
            // Its dependencies that form a cycle are set as properties after construction. Autofac
            // only wires such cycles for components that are not per-dependency, so this one must
            // stay SingleInstance.
            builder.RegisterType<IssueFieldTemplateMetaDataConverter>()
                .As<IMetaDataConverter<IIssueFieldTemplate, IIssueFieldTemplateMetaData>>().SingleInstance()
                .PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            // Same source type as the registration above but a different target type, so the two
            // do not compete for one service.
            builder.RegisterType<IssueFieldTemplateFieldBoxConverter>()
                .As<IMetaDataConverter<IIssueFieldTemplate, IssueFieldTemplateFieldBox>>().SingleInstance();
            // Issue statuses convert here; their observer below lists them at project level only.
            builder.RegisterType<RealmIssueStatusManagedEntityConverter>().As<IEntityConverter<RealmIssueStatus, IIssueStatus>>().SingleInstance();

            // Display templates, profiles and templates of issues are each keyed by their own
            // Realm source type.
            builder.RegisterType<RealmIssueDisplayTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmEmbeddedIssueDisplayTemplate, IIssueDisplayTemplate>>().SingleInstance();
            // Issue profiles have a project-level children observer further down.
            builder.RegisterType<RealmIssueProfileManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueProfile, IIssueProfile>>().SingleInstance();
            // Issue templates also have a project-level children observer further down.
            builder.RegisterType<RealmIssueTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueTemplate, IIssueTemplate>>().SingleInstance();
            // Maps the same IssueFieldTemplateContentType that keys the typed history converters
            // listed above.
            builder.RegisterType<IssueFieldTemplateContentTypeConverter>().As<IEnumConverter<IssueFieldTemplateContentType>>().SingleInstance();
            // Field data type, display attribute and display field type each get their own enum
            // converter.
            builder.RegisterType<IssueFieldTemplateDataTypeConverter>().As<IEnumConverter<IssueFieldTemplateDataType>>().SingleInstance();
            builder.RegisterType<IssueDisplayAttributeConverter>().As<IEnumConverter<IssueDisplayAttribute>>().SingleInstance();
            builder.RegisterType<IssueDisplayFieldTemplateFieldTypeConverter>().As<IEnumConverter<IssueDisplayFieldType>>().SingleInstance();
            // Header display attributes and header display field types are separate enums from the
            // plain display ones above.
            builder.RegisterType<IssueHeaderDisplayAttributeConverter>().As<IEnumConverter<IssueHeaderDisplayAttribute>>().SingleInstance();
            builder.RegisterType<HeaderDisplayFieldTypeConverter>().As<IEnumConverter<HeaderDisplayFieldType>>().SingleInstance();

            // Projects are the parent type that every project-level children observer below
            // accepts.
            builder.RegisterType<RealmProjectManagedEntityConverter>()
                .As<IEntityConverter<RealmProject, IProject>>().SingleInstance();
            // Dashboards and their type enum have converters but no children observer here.
            builder.RegisterType<RealmDashboardManagedEntityConverter>()
                .As<IEntityConverter<RealmDashboard, IDashboard>>().SingleInstance();
            builder.RegisterType<DashboardTypeConverter>()
                .As<IEnumConverter<DashboardType>>().SingleInstance();

            // Drawing sets and drawings convert separately. The drawing observer below links them
            // through RealmDrawing.DrawingSetId.
            builder.RegisterType<RealmDrawingSetManagedEntityConverter>()
                .As<IEntityConverter<RealmDrawingSet, IDrawingSet>>().SingleInstance();
            // Drawings are a parent type for drill-downs, locations, issues, processes and several
            // histories in the observers below.
            builder.RegisterType<RealmDrawingManagedEntityConverter>()
                .As<IEntityConverter<RealmDrawing, IDrawing>>().SingleInstance();

            // Locations convert here; their observer below lists them under the project and under
            // a drawing.
            builder.RegisterType<RealmLocationManagedEntityConverter>()
                .As<IEntityConverter<RealmLocation, ILocation>>().SingleInstance();

            // The same class is aliased TreeIdentifier in this file. Its static id method, used by
            // the repository document observer below, does not depend on this singleton.
            builder.RegisterType<RealmProcessManagedEntityConverter>()
                .As<IEntityConverter<RealmProcess, IProcess>>().SingleInstance();
            // Process controllers convert here; their observer below keys them by ProcessId.
            builder.RegisterType<RealmProcessControllerManagedEntityConverter>()
                .As<IEntityConverter<RealmProcessController, IProcessController>>().SingleInstance();
            // Process profiles and templates also have project-level children observers further
            // down.
            builder.RegisterType<RealmProcessProfileManagedEntityConverter>()
                .As<IEntityConverter<RealmProcessProfile, IProcessProfile>>().SingleInstance();
            builder.RegisterType<RealmProcessTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmProcessTemplate, IProcessTemplate>>().SingleInstance();
            // Process display and header display templates come from embedded Realm types, as with
            // issues.
            builder.RegisterType<RealmProcessDisplayTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmEmbeddedProcessDisplayTemplate, IProcessDisplayTemplate>>().SingleInstance();
            builder.RegisterType<RealmProcessHeaderDisplayFieldTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmEmbeddedProcessHeaderDisplayFieldTemplate, IProcessHeaderDisplayFieldTemplate>>().SingleInstance();
            // The process header display attribute enum has its own converter, separate from the
            // issue one.
            builder.RegisterType<ProcessHeaderDisplayAttributeConverter>().As<IEnumConverter<ProcessHeaderDisplayAttribute>>().SingleInstance();
            // Process counterpart of the issue and form viewer converters, built over the same
            // RealmProcess.
            builder.RegisterType<ProcessViewerVirtualEntityConverter>()
                .As<IVirtualEntityConverter<RealmProcess, IProcessViewer>>().SingleInstance();
                
            // Form assignees convert here; their observer below keys them by FormId.
            builder.RegisterType<RealmFormAssigneeManagedEntityConverter>()
                .As<IEntityConverter<RealmFormAssignee, IFormAssignee>>().SingleInstance();
            // Forms have the same split as issues: a managed converter to IForm and this virtual
            // one to IFormViewer over one RealmForm.
            builder.RegisterType<FormViewerVirtualEntityConverter>()
                .As<IVirtualEntityConverter<RealmForm, IFormViewer>>().SingleInstance();
            // Subscribers and comments of forms each have their own converter and a FormId-keyed
            // observer below.
            builder.RegisterType<RealmFormSubscriberManagedEntityConverter>().As<IEntityConverter<RealmFormSubscriber, IFormSubscriber>>().SingleInstance();
            builder.RegisterType<RealmFormCommentManagedEntityConverter>().As<IEntityConverter<RealmFormComment, IFormComment>>().SingleInstance();
            // Same rule as the issue list: the form history converter receives exactly these
            // instances. A form field content type that is not listed here has no typed history
            // converter. This list also contains drawing, external reference, location and process
            // client id types, which the issue list does not.
            builder.RegisterType<FormFieldHistoryMetaDataConverter>()
                .WithParameter(new ResolvedParameter((p, c) => p.ParameterType == typeof(IEnumerable<ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory, IFormFieldHistoryMetaData>>), (p, c) => new ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory, IFormFieldHistoryMetaData>[]
                {
                    new FormHistoryMetaData.CheckboxTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.CreatedByTeamTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.CreatedByUserTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.CreatedDateTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.DateTimeTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.DateTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.DecimalTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.DrawingTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ExternalReferenceTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ImageTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.IntegerTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.LinkTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ListTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.LocationTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.PassFailNaTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ProcessClientIdTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyDateTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyDecimalTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyImageTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyIntegerTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyTextTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.ReadOnlyTimeTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.SignatureTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.TeamListTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.TextTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.TimeTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.UnknownTypedFieldHistoryMetaDataConverter(),
                    new FormHistoryMetaData.UserListTypedFieldHistoryMetaDataConverter()
                }))
                .As<IFormFieldHistoryMetaDataConverter>().SingleInstance();
            // Form field histories are the entity type that the form-side projector listeners
            // below react to.
            builder.RegisterType<RealmFormFieldHistoryManagedEntityConverter>()
                .As<IEntityConverter<RealmFormFieldHistory, IFormFieldHistory>>().SingleInstance();
            // Form status histories feed the shared form-and-process status projector below.
            builder.RegisterType<RealmFormStatusHistoryManagedEntityConverter>()
                .As<IEntityConverter<RealmFormStatusHistory, IFormStatusHistory>>().SingleInstance();
            // Whole forms convert here; their observer lists them under their process.
            builder.RegisterType<RealmFormManagedEntityConverter>()
                .As<IEntityConverter<RealmForm, IForm>>().SingleInstance();
            // Circular property wiring, as with the issue metadata converter. Keep SingleInstance.
            builder.RegisterType<FormFieldTemplateMetaDataConverter>()
                .As<IMetaDataConverter<IFormFieldTemplate, IFormFieldTemplateMetaData>>().SingleInstance()
                .PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            // Produces a read-only collection of field boxes per form field template. The issue
            // counterpart produces a single box.
            builder.RegisterType<FormFieldTemplateFieldBoxConverter>()
                .As<IMetaDataConverter<IFormFieldTemplate, IReadOnlyCollection<FormFieldTemplateFieldBox>>>()
                .SingleInstance();
            // Maps the same FormFieldTemplateContentType that keys the typed form history
            // converters above.
            builder.RegisterType<FormFieldTemplateContentTypeConverter>()
                .As<IEnumConverter<FormFieldTemplateContentType>>().SingleInstance();
            // Form field data types get their own converter, separate from the issue field data
            // type converter.
            builder.RegisterType<FormFieldTemplateDataTypeConverter>().As<IEnumConverter<FormFieldTemplateDataType>>()
                .SingleInstance();
            // Also wired through properties to allow cycles. The lifetime call comes after
            // PropertiesAutowired here, but the result is the same SingleInstance component.
            builder.RegisterType<RealmFormFieldTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate>>()
                .PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies).SingleInstance();
            // Form statuses convert here; their observer below lists them under the form template.
            builder.RegisterType<RealmFormStatusManagedEntityConverter>()
                .As<IEntityConverter<RealmFormStatus, IFormStatus>>().SingleInstance();
            // Page templates convert here; their observer below also keys them by FormTemplateId.
            builder.RegisterType<RealmFormPageTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmFormPageTemplate, IFormPageTemplate>>().SingleInstance();
            // Form profiles and templates are each keyed by their own Realm source type.
            builder.RegisterType<RealmFormProfileManagedEntityConverter>()
                .As<IEntityConverter<RealmFormProfile, IFormProfile>>().SingleInstance();
            builder.RegisterType<RealmFormTemplateManagedEntityConverter>()
                .As<IEntityConverter<RealmFormTemplate, IFormTemplate>>().SingleInstance();

            // Presets and their content type enum are converted here.
            builder.RegisterType<RealmPresetManagedEntityConverter>()
                .As<IEntityConverter<RealmPreset, IPreset>>().SingleInstance();
            builder.RegisterType<PresetContentTypeConverter>()
                .As<IEnumConverter<PresetContentType>>().SingleInstance();

            // Drill-down conversion takes part in a dependency cycle, so it uses property wiring
            // as well.
            builder.RegisterType<RealmDrillDownManagedEntityConverter>()
                .As<IEntityConverter<RealmDrillDown, IDrillDown>>().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies).SingleInstance();

            // Source type, NFC tag extraction, NFC content extraction, memory dump serialization
            // and QR code extraction each get one enum converter.
            builder.RegisterType<ExternalDataCaptureSourceTypeEnumConverter>()
                .As<IEnumConverter<SourceType>>().SingleInstance();
            builder.RegisterType<NFCTagExtractionTypeEnumConverter>()
                .As<IEnumConverter<NFCTagExtractionType>>().SingleInstance();
            builder.RegisterType<NFCTagContentExtractionMethodEnumConverter>()
                .As<IEnumConverter<NFCTagContentExtractionMethod>>().SingleInstance();
            builder.RegisterType<MemoryDumpSerializationMethodEnumConverter>()
                .As<IEnumConverter<MemoryDumpSerializationMethod>>().SingleInstance();
            builder.RegisterType<QRCodeContentExtractionMethodEnumConverter>()
                .As<IEnumConverter<QRCodeContentExtractionMethod>>().SingleInstance();
            // Forms and issues store capture templates in separate Realm types but both convert to
            // IExternalDataCaptureTemplate. The Realm type in the key decides which converter is
            // used.
            builder.RegisterType<RealmFormTemplateExternalDataCaptureManagedEntityConverter>()
                .As<IEntityConverter<RealmFormTemplateExternalDataCaptureTemplate, IExternalDataCaptureTemplate>>()
                .SingleInstance();
            // The issue-side counterpart, keyed by RealmIssueTemplateExternalDataCaptureTemplate.
            builder.RegisterType<RealmIssueTemplateExternalDataCaptureManagedEntityConverter>()
                .As<IEntityConverter<RealmIssueTemplateExternalDataCaptureTemplate, IExternalDataCaptureTemplate>>()
                .SingleInstance();

            // Converts the business ResourceType; the two registrations after it handle the other
            // ResourceType enums.
            builder.RegisterType<ResourceTypeEnumConverter>().As<IEnumConverter<ResourceType>>().SingleInstance();

            // Two separate resource-type sources: the sync DTO enum, and the synchronization
            // contract enum converted into the business ResourceType.
            builder.RegisterType<SyncDTOResourceTypeEnumConverter>().As<IEnumConverter<CoreWebApi.Sync.ResourceType>>().SingleInstance();
            // Registered as IConverter<source, target>, the same two-enum form used for
            // CompanyAuthenticationType. The IEnumConverter<T> registrations instead turn one enum
            // into a string and back, as the document persister does.
            builder.RegisterType<SynchronizationToBusinessResourceTypeEnumConverter>().As<IConverter<TalreRen.RDrive.Synchronization.Contract.ResourceType, ResourceType>>().SingleInstance();
            // Registered without SingleInstance on purpose. The Func factory below needs a new
            // converter for each identifier passed in.
            builder.RegisterType<RealmResourceManagedEntityConverter>();
            // Autofac generates Func<IRealmEntityResourceIdentifier,
            // RealmResourceManagedEntityConverter> automatically. This wraps it so callers can ask
            // for a factory typed on the interface instead.
            builder.Register(c =>
            {
                // The identifier passed to the factory takes the place of the
                // IRealmEntityResourceIdentifier constructor dependency, so the resulting
                // converter does not use the shared singleton identifier.
                var factory = c.Resolve<Func<IRealmEntityResourceIdentifier, RealmResourceManagedEntityConverter>>();
                // Each call of the returned Func builds a fresh converter with the identifier it
                // is given; only the wrapping Func is built once.
                return new Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>>(identifier => factory(identifier));
            }).As<Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>>>().SingleInstance();
            // When asked for plainly, the interface gets one shared converter built with the
            // container's identifier. Converters made through the factory stay separate from it.
            builder.Register(c => c.Resolve<RealmResourceManagedEntityConverter>()).As<IEntityConverter<RealmResource, IResource>>().SingleInstance();

            // Storage value data types get their own enum converter.
            builder.RegisterType<StorageValueDataTypeEnumConverter>()
                .As<IEnumConverter<StorageValueDataType>>().SingleInstance();
            // Teams and team profiles convert here; teams also get a project-level children
            // observer below.
            builder.RegisterType<RealmTeamManagedEntityConverter>()
                .As<IEntityConverter<RealmTeam, ITeam>>().SingleInstance();
            builder.RegisterType<RealmTeamProfileManagedEntityConverter>()
                .As<IEntityConverter<RealmTeamProfile, ITeamProfile>>().SingleInstance();
            // Users convert here and are listed under projects by their observer below.
            builder.RegisterType<RealmUserManagedEntityConverter>()
                .As<IEntityConverter<RealmUser, IUser>>().SingleInstance();
            // This ItemType is the one imported without qualification, distinct from the document
            // ItemType registered earlier.
            builder.RegisterType<ItemTypeEnumConverter>()
                .As<IEnumConverter<ItemType>>().SingleInstance();

            // For any T, a single object is both the synchronizer and an updated listener. Updates
            // are scheduled on Scheduler.Default, so listener work runs on the Rx default
            // scheduler rather than the caller's thread.
            builder.RegisterGeneric(typeof(EntityUpdatedListenerSynchronizer<>))
                .WithParameter(new TypedParameter(typeof(IScheduler), Scheduler.Default))
                .As(typeof(IEntitySynchronizer<>))
                .As(typeof(IEntityUpdatedListener<>))
                .SingleInstance();

            // AsSelf is needed because every children observer below resolves the concrete
            // EntityCreatedDeletedListener<T> to read its EntityObservable. SingleInstance makes
            // sure the observer subscribes to the same instance that the composite listeners
            // notify.
            builder.RegisterGeneric(typeof(EntityCreatedDeletedListener<>))
                .As(typeof(IEntityCreatedListener<>))
                .As(typeof(IEntityDeletedListener<>))
                .AsSelf()
                .SingleInstance();
            // Several created-listeners are registered for the same field history service. None is
            // meant to be resolved alone; the composite registered below gathers them all. None of
            // them sets a lifetime, so each is built per dependency.
            builder.RegisterType<IssueFieldHistoryScanningDataInputProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IIssueFieldHistory>>();
            // Form counterpart of the scanning projector above; it joins only the
            // IFormFieldHistory composite.
            builder.RegisterType<FormFieldHistoryScanningDataInputProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IFormFieldHistory>>();
            // For IIssueFieldHistory the composite therefore gathers five created-listeners: the
            // scanning, link reference and percentage complete projectors, plus the generic
            // EntityCreatedDeletedListener and UnsyncedDataChangeListener.
            builder.RegisterType<IssueFieldHistoryLinkReferenceProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IIssueFieldHistory>>();
            // Link reference projection for forms, keyed by IFormFieldHistory.
            builder.RegisterType<FormFieldHistoryLinkReferenceProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IFormFieldHistory>>();
            // Percentage complete projection for issue field histories joins the same
            // IIssueFieldHistory composite.
            builder.RegisterType<IssueFieldHistoryPercentageCompleteProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IIssueFieldHistory>>();
            // The form-side percentage complete projector completes the three form field history
            // projectors.
            builder.RegisterType<FormFieldHistoryPercentageCompleteProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IFormFieldHistory>>();
            // Status histories drive status projections. Issues use one projector, while forms and
            // processes share one projector over form status history.
            builder.RegisterType<IssueStatusProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IIssueStatusHistory>>();
            // For IFormStatusHistory the composite gathers this projector plus the two generic
            // created-listeners.
            builder.RegisterType<FormAndProcessStatusProjectorEntityCreatedListener>()
                .As<IEntityCreatedListener<IFormStatusHistory>>();
            // Registered for all three event kinds for every entity type. Each closed type
            // receives the same _entityChangeObserver instance held by this module.
            builder.RegisterGeneric(typeof(UnsyncedDataChangeListener<>))
                .As(typeof(IEntityCreatedListener<>))
                .As(typeof(IEntityUpdatedListener<>))
                .As(typeof(IEntityDeletedListener<>))
                .WithParameter(TypedParameter.From(_entityChangeObserver))
                .SingleInstance();

            // Resolving IEntityCreatedListener<T> returns this composite, which wraps every
            // created-listener registered for T, both generic and specific. Anything registered as
            // IEntityCreatedListener<T> is therefore called on creation without being named here.
            builder.RegisterGenericComposite(typeof(CompositeEntityCreatedListener<>),
                    typeof(IEntityCreatedListener<>))
                .SingleInstance();
            // Gathers the synchronizer and the unsynced-data listener for updates.
            builder.RegisterGenericComposite(typeof(CompositeEntityUpdatedListener<>),
                    typeof(IEntityUpdatedListener<>))
                .SingleInstance();
            // Gathers the created/deleted listener and the unsynced-data listener for deletions.
            builder.RegisterGenericComposite(typeof(CompositeEntityDeletedListener<>),
                    typeof(IEntityDeletedListener<>))
                .SingleInstance();

            // One memory cache per value type T, shared across the app.
            builder.RegisterGeneric(typeof(MemoryCache<>))
                .As(typeof(ICache<>))
                .SingleInstance();

            // Observers are built only through the per-type lambdas below, which pass typed
            // parameters. Since it is SingleInstance, the parameters given on the first resolve of
            // each closed type are the ones kept.
            builder.RegisterGeneric(typeof(RealmParentChildChildrenObserver<>))
                .AsSelf()
                .SingleInstance();
            // Each observer block follows one pattern. The first delegate says which parent types
            // the child is listed under. The second returns the parent id for one child, or null.
            // The observable is the created/deleted stream of that child type. IsAssignableFrom is
            // true when parentType is the named interface or a type it derives from.
            builder.Register(c =>
            {
                // The observer sees team creations and deletions only as they pass through this
                // one listener's EntityObservable, which is taken once and kept.
                var listener = c.Resolve<EntityCreatedDeletedListener<ITeam>>();

                // Teams hang only under projects, and the id delegate always returns null for
                // them.
                return c.Resolve<RealmParentChildChildrenObserver<ITeam>>(
                    TypedParameter.From<Func<Type, bool>>(parentType => parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, ITeam, string>>((realm, parentType, team) => null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<ITeam>>().SingleInstance();

            // Drawing sets, like teams, are listed under projects only, with a null parent id.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IDrawingSet>>();

                // Example: typeof(IProject) passes the filter, and typeof(object) does too because
                // every interface is assignable to object. The id delegate gives null for both.
                return c.Resolve<RealmParentChildChildrenObserver<IDrawingSet>>(
                    TypedParameter.From<Func<Type, bool>>(parentType => parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IDrawingSet, string>>((realm, parentType, drawing) => null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IDrawingSet>>().SingleInstance();

            // Drawings appear under a project (null id) and under their drawing set. The set id is
            // read from the stored RealmDrawing.
            builder.Register(c =>
            {
                // The EntityObservable of this shared listener is the stream the drawing observer
                // watches.
                var listener = c.Resolve<EntityCreatedDeletedListener<IDrawing>>();

                // Example: for typeof(IDrawingSet) the id delegate finds the drawing by its
                // IEntity id and returns DrawingSetId; for typeof(IProject) it returns null
                // without touching the realm. For the set case the drawing record must exist when
                // the delegate runs.
                return c.Resolve<RealmParentChildChildrenObserver<IDrawing>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject)) ||
                        parentType.IsAssignableFrom(typeof(IDrawingSet))),
                    TypedParameter.From<Func<Realm, Type, IDrawing, string>>((realm, parentType, drawing) =>
                        parentType.IsAssignableFrom(typeof(IDrawingSet))
                            ? realm.Find<RealmDrawing>(((IEntity) drawing).Id).DrawingSetId
                            : null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IDrawing>>().SingleInstance();

            // Users, like teams, are listed under projects only.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IUser>>();

                // The filter admits IProject and its base types, and the id delegate returns null
                // for all of them.
                return c.Resolve<RealmParentChildChildrenObserver<IUser>>(
                    TypedParameter.From<Func<Type, bool>>(parentType => parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IUser, string>>((realm, parentType, team) => null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IUser>>().SingleInstance();

            // Field history values are listed under four parent kinds. Process and drawing are
            // reached through the owning form, and the drawing id goes one step further, through
            // the form's process.
            builder.Register(c =>
            {
                // Form field history changes reach this observer through the shared
                // created/deleted listener's stream.
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormFieldHistory>>();

                // Example: typeof(IProcess) gives Form.ProcessId, and typeof(IDrawing) gives
                // Form.Process.DrawingId, two links away from the history.
                return c.Resolve<RealmParentChildChildrenObserver<IFormFieldHistory>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IForm)) ||
                        parentType.IsAssignableFrom(typeof(IFormFieldTemplate)) ||
                        parentType.IsAssignableFrom(typeof(IProcess)) ||
                        parentType.IsAssignableFrom(typeof(IDrawing))),
                    TypedParameter.From<Func<Realm, Type, IFormFieldHistory, string>>((realm, parentType, history) =>
                    {
                        // One lookup serves every branch. FormId and FormFieldTemplateId are read
                        // from the record itself, while process and drawing go through ?., so a
                        // history with no form or process gives null.
                        var ownedHistory = realm.Find<RealmFormFieldHistory>(((IEntity) history).Id);

                        // The first matching branch wins. If parentType is a base shared by
                        // several of these interfaces, the form id is returned.
                        if (parentType.IsAssignableFrom(typeof(IForm)))
                            return ownedHistory.FormId;
                        else if (parentType.IsAssignableFrom(typeof(IFormFieldTemplate)))
                            return ownedHistory.FormFieldTemplateId;
                        else if (parentType.IsAssignableFrom(typeof(IProcess)))
                            return ownedHistory.Form?.ProcessId;
                        else if (parentType.IsAssignableFrom(typeof(IDrawing)))
                            return ownedHistory.Form?.Process?.DrawingId;

                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormFieldHistory>>().SingleInstance();

            builder.Register(c =>
            {
                // Form status changes reach this observer through the shared listener's
                // EntityObservable.
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormStatus>>();

                // Form statuses belong to a form template. The id comes straight from the stored
                // status.
                return c.Resolve<RealmParentChildChildrenObserver<IFormStatus>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IFormTemplate))),
                    TypedParameter.From<Func<Realm, Type, IFormStatus, string>>((realm, parentType, state) =>
                    {
                        // The parentType argument is not checked here, since only form templates
                        // pass the filter. The status record must exist when the delegate runs.
                        return realm.Find<RealmFormStatus>(((IEntity) state).Id).FormTemplateId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormStatus>>().SingleInstance();

            builder.Register(c =>
            {
                // Page template changes come from the shared created/deleted listener for
                // IFormPageTemplate.
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormPageTemplate>>();

                // Page templates are children of their form template.
                return c.Resolve<RealmParentChildChildrenObserver<IFormPageTemplate>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IFormTemplate))),
                    TypedParameter.From<Func<Realm, Type, IFormPageTemplate, string>>((realm, parentType, pageTemplate) =>
                    {
                        // As with statuses, parentType is not checked and the page template record
                        // must exist.
                        return realm.Find<RealmFormPageTemplate>(((IEntity) pageTemplate).Id).FormTemplateId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormPageTemplate>>().SingleInstance();

            builder.Register(c =>
            {
                // Form comment changes come from the shared listener's stream.
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormComment>>();

                // Comments, assignees and subscribers of a form are all keyed by FormId.
                return c.Resolve<RealmParentChildChildrenObserver<IFormComment>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IForm))),
                    TypedParameter.From<Func<Realm, Type, IFormComment, string>>((realm, parentType, comment) =>
                    {
                        // A comment whose FormId is null gives a null parent id.
                        return realm.Find<RealmFormComment>(((IEntity) comment).Id).FormId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormComment>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormAssignee>>();

                // Assignees are listed only under forms, keyed through RealmFormAssignee.FormId.
                return c.Resolve<RealmParentChildChildrenObserver<IFormAssignee>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IForm))),
                    TypedParameter.From<Func<Realm, Type, IFormAssignee, string>>((realm, parentType, assignee) =>
                    {
                        // The assignee record must exist when the delegate runs; parentType is not
                        // consulted.
                        return realm.Find<RealmFormAssignee>(((IEntity) assignee).Id).FormId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormAssignee>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormSubscriber>>();

                // Subscribers follow the same pattern as assignees, through
                // RealmFormSubscriber.FormId.
                return c.Resolve<RealmParentChildChildrenObserver<IFormSubscriber>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IForm))),
                    TypedParameter.From<Func<Realm, Type, IFormSubscriber, string>>((realm, parentType, subscriber) =>
                    {
                        // The subscriber record must exist when the delegate runs.
                        return realm.Find<RealmFormSubscriber>(((IEntity) subscriber).Id).FormId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormSubscriber>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueComment>>();

                // Issue comments are listed only under issues.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueComment>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue))),
                    TypedParameter.From<Func<Realm, Type, IIssueComment, string>>((realm, parentType, comment) =>
                    {
                        // Reads IssueId from the stored comment; parentType is not consulted
                        // because only issues pass the filter.
                        return realm.Find<RealmIssueComment>(((IEntity) comment).Id).IssueId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueComment>>().SingleInstance();

            // Issue statuses are project-level only, so no parent id is looked up.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueStatus>>();

                // The stream comes from the shared IIssueStatus listener, and the filter admits
                // only IProject and its base types.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueStatus>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IIssueStatus, string>>((realm, parentType, status) =>
                    {
                        // Gives null for every parent type the filter lets through.
                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueStatus>>().SingleInstance();

            builder.Register(c =>
            {
                // Status history changes arrive through the shared listener's EntityObservable.
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueStatusHistory>>();

                // Status histories appear under the issue and also under the issue's drawing and
                // location, so a status change shows in those views too.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueStatusHistory>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue)) ||
                        parentType.IsAssignableFrom(typeof(IDrawing)) ||
                        parentType.IsAssignableFrom(typeof(ILocation))),
                    TypedParameter.From<Func<Realm, Type, IIssueStatusHistory, string>>((realm, parentType, statusHistory) =>
                    {
                        // One lookup serves all three branches; the history record must exist when
                        // the delegate runs.
                        var ownedStatusHistory = realm.Find<RealmIssueStatusHistory>(((IEntity) statusHistory).Id);

                        // Example: typeof(ILocation) gives Issue.LocationId. Unlike the form
                        // status history block, the issue link is read without ?., so drawing and
                        // location queries need the history's issue to be present.
                        if (parentType.IsAssignableFrom(typeof(IIssue)))
                            return ownedStatusHistory.IssueId;
                        else if (parentType.IsAssignableFrom(typeof(IDrawing)))
                            return ownedStatusHistory.Issue.DrawingId;
                        else if (parentType.IsAssignableFrom(typeof(ILocation)))
                            return ownedStatusHistory.Issue.LocationId;

                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueStatusHistory>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueController>>();

                // Issue controllers are listed only under issues, through
                // RealmIssueController.IssueId.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueController>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue))),
                    TypedParameter.From<Func<Realm, Type, IIssueController, string>>((realm, parentType, controller) =>
                    {
                        // The controller record must exist when the delegate runs; parentType is
                        // not consulted.
                        return realm.Find<RealmIssueController>(((IEntity) controller).Id).IssueId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueController>>().SingleInstance();

            builder.Register(c =>
            {
                // Issue field history changes arrive through the shared listener's stream.
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueFieldHistory>>();

                // Issue field history appears under the issue, its field template and the issue's
                // drawing. Branch order decides the result when several match.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueFieldHistory>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue)) ||
                        parentType.IsAssignableFrom(typeof(IIssueFieldTemplate)) ||
                        parentType.IsAssignableFrom(typeof(IDrawing))),
                    TypedParameter.From<Func<Realm, Type, IIssueFieldHistory, string>>((realm, parentType, history) =>
                    {
                        // One lookup serves all branches; the history record must exist when the
                        // delegate runs.
                        var ownedHistory = realm.Find<RealmIssueFieldHistory>(((IEntity) history).Id);

                        // Example: typeof(IIssueFieldTemplate) gives IssueFieldTemplateId from the
                        // history itself, while typeof(IDrawing) gives Issue.DrawingId, read
                        // without ?..
                        if (parentType.IsAssignableFrom(typeof(IIssue)))
                            return ownedHistory.IssueId;
                        else if (parentType.IsAssignableFrom(typeof(IIssueFieldTemplate)))
                            return ownedHistory.IssueFieldTemplateId;
                        else if (parentType.IsAssignableFrom(typeof(IDrawing)))
                            return ownedHistory.Issue.DrawingId;

                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueFieldHistory>>().SingleInstance();

            // Issue templates and issue profiles are project-level, and their id delegate is
            // always null.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueTemplate>>();

                // Only IProject and its base types pass the filter, and any of them yields a null
                // id.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueTemplate>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IIssueTemplate, string>>((realm, parentType, issueTemplate) =>
                    {
                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueTemplate>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueProfile>>();

                // Issue profiles follow the same project-level pattern as issue templates.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueProfile>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IIssueProfile, string>>((realm, parentType, issueProfile) =>
                    {
                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueProfile>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueAssignee>>();

                // Issue assignees are listed only under issues.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueAssignee>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue))),
                    TypedParameter.From<Func<Realm, Type, IIssueAssignee, string>>((realm, parentType, assignee) =>
                    {
                        // Reads IssueId from the stored assignee; the record must exist when the
                        // delegate runs.
                        return realm.Find<RealmIssueAssignee>(((IEntity) assignee).Id).IssueId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueAssignee>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IIssueSubscriber>>();

                // Issue subscribers are listed only under issues.
                return c.Resolve<RealmParentChildChildrenObserver<IIssueSubscriber>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IIssue))),
                    TypedParameter.From<Func<Realm, Type, IIssueSubscriber, string>>((realm, parentType, subscriber) =>
                    {
                        // Reads IssueId from the stored subscriber; parentType is not consulted.
                        return realm.Find<RealmIssueSubscriber>(((IEntity) subscriber).Id).IssueId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IIssueSubscriber>>().SingleInstance();

            builder.Register(c =>
            {
                // Form creations and deletions reach this observer through the shared IForm
                // listener.
                var listener = c.Resolve<EntityCreatedDeletedListener<IForm>>();

                // A form's only parent kind is its process.
                return c.Resolve<RealmParentChildChildrenObserver<IForm>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProcess))),
                    TypedParameter.From<Func<Realm, Type, IForm, string>>((realm, parentType, form) =>
                    {
                        // A form whose ProcessId is null gives a null parent id; the form record
                        // must exist.
                        return realm.Find<RealmForm>(((IEntity) form).Id).ProcessId;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IForm>>().SingleInstance();

            builder.Register(c =>
                {
                    var listener = c.Resolve<EntityCreatedDeletedListener<IProcessController>>();

                    // Process controllers are listed only under processes.
                    return c.Resolve<RealmParentChildChildrenObserver<IProcessController>>(
                        TypedParameter.From<Func<Type, bool>>(parentType =>
                            parentType.IsAssignableFrom(typeof(IProcess))),
                        TypedParameter.From<Func<Realm, Type, IProcessController, string>>(
                            (realm, parentType, controller) =>
                            {
                                // Reads ProcessId from the stored controller; parentType is not
                                // consulted.
                                return realm.Find<RealmProcessController>(((IEntity) controller).Id).ProcessId;
                            }),
                        TypedParameter.From(listener.EntityObservable));
                }).As<IChildrenObserver<IProcessController>>()
                .SingleInstance();
            
            // Form status history reaches process, drawing and location through the owning form
            // and its process. With no form, the process id branch yields null.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IFormStatusHistory>>();

                // Four parent kinds pass the filter: form, process, drawing and location.
                return c.Resolve<RealmParentChildChildrenObserver<IFormStatusHistory>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IForm)) ||
                        parentType.IsAssignableFrom(typeof(IProcess)) ||
                        parentType.IsAssignableFrom(typeof(IDrawing)) ||
                        parentType.IsAssignableFrom(typeof(ILocation))),
                    TypedParameter.From<Func<Realm, Type, IFormStatusHistory, string>>((realm, parentType, formStatusHistory) =>
                    {
                        // One lookup serves every branch; the history record must exist when the
                        // delegate runs.
                        var ownedFormStatusHistory = realm.Find<RealmFormStatusHistory>(((IEntity) formStatusHistory).Id);

                        // Example: when the history's form has a process, typeof(ILocation) gives
                        // Form.Process.LocationId. With no form, or a form without a process,
                        // every branch after the first gives null.
                        if (parentType.IsAssignableFrom(typeof(IForm)))
                            return ownedFormStatusHistory.FormId;
                        else if (parentType.IsAssignableFrom(typeof(IProcess)))
                            return ownedFormStatusHistory.Form?.ProcessId;
                        else if (parentType.IsAssignableFrom(typeof(IDrawing)))
                            return ownedFormStatusHistory.Form?.Process?.DrawingId;
                        else if (parentType.IsAssignableFrom(typeof(ILocation)))
                            return ownedFormStatusHistory.Form?.Process?.LocationId;

                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IFormStatusHistory>>().SingleInstance();

            builder.Register(c =>
            {
                // Location changes reach this observer through the shared listener's stream.
                var listener = c.Resolve<EntityCreatedDeletedListener<ILocation>>();

                // Locations are listed under the project (null) and under a drawing, read from the
                // stored location.
                return c.Resolve<RealmParentChildChildrenObserver<ILocation>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject)) || parentType.IsAssignableFrom(typeof(IDrawing))),
                    TypedParameter.From<Func<Realm, Type, ILocation, string>>((realm, parentType, location) =>
                        parentType.IsAssignableFrom(typeof(IDrawing))
                            ? realm.Find<RealmLocation>(((IEntity) location).Id).DrawingId
                            : null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<ILocation>>().SingleInstance();

            builder.Register(c =>
            {
                // Drill-down changes reach this observer through the shared IDrillDown listener.
                var listener = c.Resolve<EntityCreatedDeletedListener<IDrillDown>>();

                // Drill-downs exist only under drawings, so the id comes back without a
                // parent-type check.
                return c.Resolve<RealmParentChildChildrenObserver<IDrillDown>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IDrawing))),
                    TypedParameter.From<Func<Realm, Type, IDrillDown, string>>((realm, parentType, drillDown) =>
                        realm.Find<RealmDrillDown>(((IEntity) drillDown).Id).DrawingId),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IDrillDown>>().SingleInstance();

            builder.Register(c =>
                {
                    // Issue creations and deletions reach this observer through the shared
                    // listener's EntityObservable.
                    var listener = c.Resolve<EntityCreatedDeletedListener<IIssue>>();

                    // An issue can sit under its project, drawing or location.
                    return c.Resolve<RealmParentChildChildrenObserver<IIssue>>(
                        TypedParameter.From<Func<Type, bool>>(parentType =>
                            parentType.IsAssignableFrom(typeof(IProject)) ||
                            parentType.IsAssignableFrom(typeof(IDrawing)) ||
                            parentType.IsAssignableFrom(typeof(ILocation))),
                        TypedParameter.From<Func<Realm, Type, IIssue, string>>((realm, parentType, issue) =>
                        {
                            // The project case returns before the lookup, so project-level queries
                            // do not touch the realm.
                            if (parentType.IsAssignableFrom(typeof(IProject)))
                                return null;

                            // Runs only for drawing and location queries; the issue record must
                            // exist at that point.
                            var ownedIssue = realm.Find<RealmIssue>(((IEntity) issue).Id);
                            // Location is tested before drawing. If parentType matches both, the
                            // location id is returned.
                            if (parentType.IsAssignableFrom(typeof(ILocation)))
                                return ownedIssue.LocationId;
                            // Reached for drawing queries whose parent type is not also assignable
                            // from ILocation.
                            if (parentType.IsAssignableFrom(typeof(IDrawing)))
                                return ownedIssue.DrawingId;
                            return null;
                        }),
                        TypedParameter.From(listener.EntityObservable));
                }).As<IChildrenObserver<IIssue>>()
                .SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IProcess>>();

                // The same three parent kinds as issues: project, drawing and location.
                return c.Resolve<RealmParentChildChildrenObserver<IProcess>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject)) ||
                        parentType.IsAssignableFrom(typeof(IDrawing)) ||
                        parentType.IsAssignableFrom(typeof(ILocation))),
                    TypedParameter.From<Func<Realm, Type, IProcess, string>>((realm, parentType, process) =>
                    {
                        // Unlike issues, the process record is loaded even for the project case,
                        // where its result is not used.
                        var ownedProcess = realm.Find<RealmProcess>(((IEntity) process).Id);
                        // Project queries give null even though the lookup has already run.
                        if (parentType.IsAssignableFrom(typeof(IProject)))
                            return null;
                        // Same order as issues: location before drawing.
                        if (parentType.IsAssignableFrom(typeof(ILocation)))
                            return ownedProcess.LocationId;
                        // Reached for drawing queries whose parent type is not also assignable
                        // from ILocation.
                        if (parentType.IsAssignableFrom(typeof(IDrawing)))
                            return ownedProcess.DrawingId;
                        return null;
                    }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IProcess>>().SingleInstance();

            builder.Register(c =>
            {
                // Process template changes arrive through the shared listener's stream.
                var listener = c.Resolve<EntityCreatedDeletedListener<IProcessTemplate>>();

                // Process templates and process profiles are project-level only.
                return c.Resolve<RealmParentChildChildrenObserver<IProcessTemplate>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IProcessTemplate, string>>((realm, parentType,
                        processProfile) => { return null; }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IProcessTemplate>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IProcessProfile>>();

                // As with process templates, only IProject and its base types pass, and the id is
                // always null.
                return c.Resolve<RealmParentChildChildrenObserver<IProcessProfile>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IProcessProfile, string>>((realm, parentType,
                        processProfile) => { return null; }),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IProcessProfile>>().SingleInstance();

            // A repository document may be a child of another repository document or of a bundle.
            // The id is worked out by the static GenerateIdentifierFromEntityAndParentType on the
            // converter aliased as TreeIdentifier, which also receives the parent type.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IDocumentFromRepository>>();

                // Example: typeof(IBundle) and typeof(IDocumentFromRepository) both pass the
                // filter, and each is handed, together with the realm and the document, to
                // TreeIdentifier's static method.
                return c.Resolve<RealmParentChildChildrenObserver<IDocumentFromRepository>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IDocumentFromRepository)) ||
                        parentType.IsAssignableFrom(typeof(IBundle))),
                    TypedParameter.From<Func<Realm, Type, IDocumentFromRepository, string>>((realm, parentType,
                            document) =>
                        TreeIdentifier.GenerateIdentifierFromEntityAndParentType(realm, document, parentType)),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IDocumentFromRepository>>().SingleInstance();

            // Bundles and subcategories are project-level, and their id delegate always returns
            // null.
            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<IBundle>>();

                // Bundles are listed only under projects.
                return c.Resolve<RealmParentChildChildrenObserver<IBundle>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, IBundle, string>>((realm, parentType, document) => null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<IBundle>>().SingleInstance();

            builder.Register(c =>
            {
                var listener = c.Resolve<EntityCreatedDeletedListener<ISubcategory>>();

                // Subcategories are listed under projects only, and every accepted parent type
                // gets a null id.
                return c.Resolve<RealmParentChildChildrenObserver<ISubcategory>>(
                    TypedParameter.From<Func<Type, bool>>(parentType =>
                        parentType.IsAssignableFrom(typeof(IProject))),
                    TypedParameter.From<Func<Realm, Type, ISubcategory, string>>((realm, parentType, team) => null),
                    TypedParameter.From(listener.EntityObservable));
            }).As<IChildrenObserver<ISubcategory>>().SingleInstance();
        }
    }
}
