/*
 * Registers with an Autofac container the services that turn Realm records into business entities
 * and track their parent-child links. Load first adds an open generic sync-time provider, then a
 * field-history metadata converter whose two enumerable constructor arguments are filled with
 * fixed lists for issue fields and form fields. One resource converter object is shared under two
 * interfaces, next to a factory that builds a fresh converter for each resource identifier. The
 * rest registers one RealmParentChildChildrenObserver per entity type, each resolved with three
 * typed arguments: a test of which parent types it reports to, a function that reads the parent id
 * from a Realm, and the created/deleted stream of an EntityCreatedDeletedListener for that type.
 * Load only records registrations; every lambda runs later, when the container resolves the
 * service.
 */
using System;
using System.Collections.Generic;
using Autofac;
using FormMetaData = Business.Model.EntityConverter.Form.Field.MetaData;
using IssueMetaData = Business.Model.EntityConverter.Issue.Field.MetaData;
using Business.Module.Resource;
using Business.Resource;
using Business.Model;
using Business.Model.EntityConverter;
using Business.Model.EntityConverter.Resource;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue.Status;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Observer;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Implementation.Model.Field.History.MetaData;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.Field.MetaData;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Field.MetaData;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.User;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Realms;
using Business.Model.Drawing;
using Business.Contract.Model.Resource;
using Data.RealmDatabase.Model.Resource;
using System.Reactive.Linq;
using Business.Contract.Model.Location;
using Business.Contract.Model.DrillDown;
using Data.Model.DrillDown;
using Data.RealmDatabase.Model.Issue;
using Business.Contract.Model.Document;
using Data.RealmDatabase.Model.BookmarkLink;
using Business.Contract.Model.BookmarkLink;
using Business.Contract.Model.Category;
using Data.RealmDatabase.Model.Category;

namespace Business.Module
{
    /// <summary>
    /// Autofac module made only of registrations; it keeps no state of its own.
    /// </summary>
    internal class BusinessEntityModule : Autofac.Module
    {
        /// <summary>
        /// Autofac calls this while the container is being configured; nothing here builds a
        /// service yet.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // As names the same open type, so each closed form resolves only under its own
            // concrete type, not under an interface. InstancePerDependency gives every consumer a
            // new instance rather than a shared one.
            builder.RegisterGeneric(typeof(RealmSyncDateTimeProvider<>)).As(typeof(RealmSyncDateTimeProvider<>)).InstancePerDependency();

            // Both WithParameter overrides match a constructor parameter by exact type equality. A
            // closed converter therefore gets the issue list only where it asks for the
            // issue-typed enumerable, and the form list only for the form-typed one; any other
            // parameter is left to normal resolution. The value lambdas run on each resolution, so
            // every resolved converter gets new arrays of new typed converters. The issue list
            // holds 25 entries and the form list 29, adding drawing, external reference, location
            // and process client id converters.
            builder.RegisterGeneric(typeof(FieldHistoryMetaDataConverter<,,>))
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(IEnumerable<ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>>),
                    (p, c) => new ITypedFieldHistoryMetaDataConverter<IssueFieldTemplateContentType, IIssueFieldHistory, IIssueFieldHistoryMetaData>[]
            {
                new IssueMetaData.CheckboxTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.CreatedByTeamTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.CreatedByUserTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.CreatedDateTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.DateTimeTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.DateTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.DecimalTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ImageTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.IntegerTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.LinkTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ListTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.PassFailNaTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyDateTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyDecimalTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyImageTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyIntegerTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyTextTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.ReadOnlyTimeTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.SignatureTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.TeamListTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.TextTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.TimeTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.UnknownTypedFieldHistoryMetaDataConverter(),
                new IssueMetaData.UserListTypedFieldHistoryMetaDataConverter()
            })
                .WithParameter(
                    (p, c) => p.ParameterType == typeof(IEnumerable<ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory, IFormFieldHistoryMetaData>>),
                    (p, c) => new ITypedFieldHistoryMetaDataConverter<FormFieldTemplateContentType, IFormFieldHistory, IFormFieldHistoryMetaData>[]
            {
                new FormMetaData.CheckboxTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.CreatedByTeamTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.CreatedByUserTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.CreatedDateTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.DateTimeTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.DateTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.DecimalTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.DrawingTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ExternalReferenceTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ImageTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.IntegerTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.LinkTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ListTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.LocationTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.PassFailNaTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ProcessClientIdTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyDateTimeTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyDateTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyDecimalTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyImageTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyIntegerTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyTextTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.ReadOnlyTimeTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.SignatureTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.TeamListTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.TextTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.TimeTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.UnknownTypedFieldHistoryMetaDataConverter(),
                new FormMetaData.UserListTypedFieldHistoryMetaDataConverter()
            });

            // Built once while the module loads, not by the container, so every consumer of the
            // two interfaces that follow gets this same object and shares any state it holds.
            var resourceEntityConverter = new RealmResourceManagedEntityConverter();
            // Exposed only as IEntityResourceProvider and not as its own class, so resolving
            // RealmResourceManagedEntityConverter directly does not return this instance.
            builder.RegisterInstance(resourceEntityConverter).As<IEntityResourceProvider>();
            // A second service for the very same object; both interfaces therefore reach one
            // shared converter.
            builder.RegisterInstance((IRealmEntityResourceIdentifierProvider)resourceEntityConverter).As<IRealmEntityResourceIdentifierProvider>();
            // Registers a delegate that maps an identifier to a converter typed against
            // IEntityConverter, so consumers can depend on that delegate instead of the concrete
            // converter class.
            builder.Register(c =>
                {
                    // Autofac generates this Func from the concrete registration that follows.
                    // Each call constructs a new RealmResourceManagedEntityConverter and passes
                    // the identifier to a constructor parameter of that type; the result is
                    // separate from the shared instance.
                    var factory = c.Resolve<Func<IRealmEntityResourceIdentifier, RealmResourceManagedEntityConverter>>();
                    // The concrete class is registered only as itself, so this wrapper is what
                    // lets a converter be obtained through the interface-returning delegate; each
                    // call of the wrapper calls the generated factory once.
                    return new Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>>((identifier) => factory(identifier));
                })
                .As<Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>>>();

            // The generated factory builds from this registration. Delegates are resolved at call
            // time, so registering this after the factory is fine.
            builder.RegisterType<RealmResourceManagedEntityConverter>();

            // Team observer: it reports only to project parents and never computes a parent id.
            builder.Register(c =>
            {
                // The listener is resolved first so its EntityObservable can be passed in as the
                // observer's source of created and deleted teams; the same three-argument pattern
                // repeats for every entity type that follows.
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Team.ITeam>>();
                // Each TypedParameter binds a constructor argument by its exact delegate or
                // observable type. If a delegate's signature in that constructor changed, the
                // argument would no longer match.
                return c.Resolve<RealmParentChildChildrenObserver<ITeam>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type,bool>((parentType) => 
                    { 
                        // IsAssignableFrom runs from the parent type toward IProject. A parentType
                        // of IProject, of any type IProject inherits from, or of object gives
                        // true; a class that implements IProject gives false.
                        return parentType.IsAssignableFrom(typeof(IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, ITeam, string>), new Func<Realm, Type, ITeam, string>((realm, parentType, team) =>
                    {
                        // Every parent gets an empty string; realm and team are unused, so no
                        // Realm lookup happens for teams.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<ITeam>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Drawing set observer, built like the team one: project parents and an empty parent
            // id.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Drawing.IDrawingSet>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Drawing.IDrawingSet>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // This uses the same test direction as for teams: IProject or one of its
                        // base types.
                        return parentType.IsAssignableFrom(typeof(IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Drawing.IDrawingSet, string>), new Func<Realm, Type, Business.Contract.Model.Drawing.IDrawingSet, string>((realm, parentType, drawing) =>
                    {
                        // Empty string for every parent; the drawing set's own record is never
                        // read.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Drawing.IDrawingSet>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Drawing observer with two parent kinds, project and drawing set; only the set case
            // needs a stored id.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Drawing.IDrawing>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Drawing.IDrawing>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // Accepts IProject or IDrawingSet. Each is tested from the parent type
                        // toward the interface.
                        return parentType.IsAssignableFrom(typeof(IProject))
                            || parentType.IsAssignableFrom(typeof(IDrawingSet));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Drawing.IDrawing, string>), new Func<Realm, Type, Business.Contract.Model.Drawing.IDrawing, string>((realm, parentType, drawing) =>
                    {
                        // When parentType is IDrawingSet, or a type IDrawingSet inherits from, the
                        // RealmDrawing with the drawing's Id is read and its DrawingSetId
                        // returned. Any other parent, such as IProject when IDrawingSet does not
                        // derive from it, gets an empty string. The record must exist in this
                        // realm, because the result of Find is dereferenced directly.
                        return (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawingSet)) == false)
                            ? ""
                            : realm.Find<RealmDrawing>(drawing.Id).DrawingSetId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Drawing.IDrawing>>), observer.EntityObservable)
                );
            }).AsSelf();

            // User observer: project parents only and an empty parent id, matching the team
            // registration.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.User.IUser>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.User.IUser>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.User.IUser, string>), new Func<Realm, Type, Business.Contract.Model.User.IUser, string>((realm, parentType, team) =>
                    {
                        // Empty string for every parent; no user record is read.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.User.IUser>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Form field history observer with four parent kinds. The id function reads the field
            // that matches the requested parent type.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Form.Field.IFormFieldHistory>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Form.Field.IFormFieldHistory>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // The accepted set matches the four branches of the id function, so any
                        // parent type that passes this test reaches one of those branches.
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Form.IForm))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Form.Field.IFormFieldTemplate))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Form.Field.IFormFieldHistory, string>), new Func<Realm, Type, Business.Contract.Model.Form.Field.IFormFieldHistory, string>((realm, parentType, history) =>
                    {
                        // One Realm lookup by the history's Id serves every branch. The record
                        // must exist, since its members are read without a null check.
                        var status = realm.Find<RealmFormFieldHistory>(history.Id);

                        // Branches are tried in order and the first match wins: a parentType of
                        // object passes every test and gets FormId.
                        if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Form.IForm)))
                        {
                            return status.FormId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Form.Field.IFormFieldTemplate)))
                        {
                            return status.FormFieldTemplateId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess)))
                        {
                            // Reads ProcessId through the linked form. A null Form gives null
                            // rather than the empty string of the fallthrough.
                            return status.Form?.ProcessId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing)))
                        {
                            // Both Form and Process are null-guarded, so a missing link at either
                            // step yields a null id.
                            return status.Form?.Process?.DrawingId;
                        }

                        // Reached only for a parent type none of the four tests accept, which is
                        // the same set the predicate rejects.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Form.Field.IFormFieldHistory>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Form status observer with a single parent kind, the form template.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Form.FormStatus.IFormStatus>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Form.FormStatus.IFormStatus>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Form.IFormTemplate));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Form.FormStatus.IFormStatus, string>), new Func<Realm, Type, Business.Contract.Model.Form.FormStatus.IFormStatus, string>((realm, parentType, state) =>
                    {
                        var status = realm.Find<RealmFormStatus>(state.Id);

                        // FormTemplateId is returned whatever parentType is, since only one parent
                        // kind is accepted; the status record must be present in this realm.
                        return status.FormTemplateId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Form.FormStatus.IFormStatus>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue status history observer, reporting to the issue template.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.Status.IIssueStatusHistory>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.Status.IIssueStatusHistory>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueTemplate));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.Status.IIssueStatusHistory, string>), new Func<Realm, Type, Business.Contract.Model.Issue.Status.IIssueStatusHistory, string>((realm, parentType, state) =>
                    {
                        var status = realm.Find<RealmIssueStatusHistory>(state.Id);

                        // IssueTemplateId is returned for any parentType; the lookup result is
                        // used without a null check.
                        return status.IssueTemplateId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.Status.IIssueStatusHistory>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue controller observer whose parent is the issue.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssueController>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssueController>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssue));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssueController, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssueController, string>((realm, parentType, state) =>
                    {
                        var status = realm.Find<RealmIssueController>(state.Id);

                        // IssueId comes straight from the stored controller, with no branch on
                        // parentType.
                        return status.IssueId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssueController>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue field history observer that mirrors the form variant, with issue, issue
            // template, process and drawing as parents.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.Field.IIssueFieldHistory>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.Field.IIssueFieldHistory>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // Four parent kinds, each checked from the parent type toward the
                        // interface; the id function's branches test the same four.
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssue))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueTemplate))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess))
                            || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.Field.IIssueFieldHistory, string>), new Func<Realm, Type, Business.Contract.Model.Issue.Field.IIssueFieldHistory, string>((realm, parentType, history) =>
                    {
                        var status = realm.Find<RealmIssueFieldHistory>(history.Id);

                        // Same first-match order as for forms. The issue id is checked before the
                        // template id, so a parentType of object yields IssueId.
                        if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssue)))
                        {
                            return status.IssueId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueTemplate)))
                        {
                            return status.IssueTemplateId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess)))
                        {
                            // A null Issue link yields null here instead of an empty string.
                            return status.Issue?.ProcessId;
                        }
                        else if (parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing)))
                        {
                            // As in the form variant, both Issue and Process are null-guarded, so
                            // a missing link at either step yields a null id.
                            return status.Issue?.Process?.DrawingId;
                        }

                        // Only reached for a parent type that the predicate also rejects.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.Field.IIssueFieldHistory>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue template observer whose parent is the issue profile.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssueTemplate>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssueTemplate>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueProfile));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssueTemplate, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssueTemplate, string>((realm, parentType, state) =>
                    {
                        var status = realm.Find<RealmIssueTemplate>(state.Id);

                        // IssueProfileId for every parentType; the template record must be present
                        // in this realm.
                        return status.IssueProfileId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssueTemplate>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue profile observer: project parents and no stored id.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssueProfile>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssueProfile>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Project.IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssueProfile, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssueProfile, string>((realm, parentType, history) =>
                    {
                        // Empty string for any parent, like the other project-level observers that
                        // read nothing from Realm.
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssueProfile>>), observer.EntityObservable)
                );
            }).AsSelf();

            // The issue assignee observer and the subscriber observer after it both report to the
            // issue profile and read IssueProfileId the same way.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssueAssignee>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssueAssignee>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueProfile));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssueAssignee, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssueAssignee, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<RealmIssueAssignee>(history.Id);

                        // The stored assignee's IssueProfileId is returned without checking
                        // parentType.
                        return child.IssueProfileId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssueAssignee>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Subscriber counterpart of the assignee registration.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssueSubscriber>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssueSubscriber>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Issue.IIssueProfile));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssueSubscriber, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssueSubscriber, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<RealmIssueSubscriber>(history.Id);

                        return child.IssueProfileId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssueSubscriber>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Issue observer whose parent is the process, read from the stored issue's ProcessId.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Issue.IIssue>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Issue.IIssue>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Issue.IIssue, string>), new Func<Realm, Type, Business.Contract.Model.Issue.IIssue, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<RealmIssue>(history.Id);

                        return child.ProcessId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Issue.IIssue>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Form observer with the same shape as the issue one: a process parent and ProcessId
            // from the stored form.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Form.IForm>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Form.IForm>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Form.IForm, string>), new Func<Realm, Type, Business.Contract.Model.Form.IForm, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<RealmForm>(history.Id);

                        return child.ProcessId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Form.IForm>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Process controller observer with a process parent; ProcessId comes from the stored
            // controller.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Process.IProcessController>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Process.IProcessController>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Process.IProcessController, string>), new Func<Realm, Type, Business.Contract.Model.Process.IProcessController, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<Data.RealmDatabase.Model.Process.RealmProcessController>(history.Id);

                        return child.ProcessId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Process.IProcessController>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Location observer that accepts process or drawing parents.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Location.ILocation>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Location.ILocation>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // Either test passing is enough. Unlike the drawing observer, the id
                        // function does not branch on which one matched.
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcess))
                        || parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Location.ILocation, string>), new Func<Realm, Type, Business.Contract.Model.Location.ILocation, string>((realm, parentType, history) =>
                    {
                        var child = realm.Find<Data.RealmDatabase.Model.Location.RealmLocation>(history.Id);

                        // The same stored ParentId is returned whether the observer asks for a
                        // process parent or a drawing parent.
                        return child.ParentId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Location.ILocation>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Drill-down observer: project parents and an empty parent id.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.DrillDown.IDrillDown>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.DrillDown.IDrillDown>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Project.IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.DrillDown.IDrillDown, string>), new Func<Realm, Type, Business.Contract.Model.DrillDown.IDrillDown, string>((realm, parentType, test) =>
                    {
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.DrillDown.IDrillDown>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Process observer whose parent is the drawing, read from the stored process's
            // DrawingId.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Process.IProcess>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Process.IProcess>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // Tested from the parent type toward IDrawing, so IDrawing and its base
                        // types pass.
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Drawing.IDrawing));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Process.IProcess, string>), new Func<Realm, Type, Business.Contract.Model.Process.IProcess, string>((realm, parentType, test) =>
                    {
                        // The process record must exist, since the result of Find is used
                        // directly.
                        return realm.Find<RealmProcess>(test.Id).DrawingId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Process.IProcess>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Process template observer that reports to its process profile.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Process.IProcessTemplate>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Process.IProcessTemplate>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Process.IProcessProfile));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Process.IProcessTemplate, string>), new Func<Realm, Type, Business.Contract.Model.Process.IProcessTemplate, string>((realm, parentType, history) =>
                    {
                        return realm.Find<RealmProcessTemplate>(history.Id).ProcessProfileId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Process.IProcessTemplate>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Process profile observer: project parents and an empty parent id.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Process.IProcessProfile>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Process.IProcessProfile>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Project.IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Process.IProcessProfile, string>), new Func<Realm, Type, Business.Contract.Model.Process.IProcessProfile, string>((realm, parentType, test) =>
                    {
                        return "";
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Process.IProcessProfile>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Repository document observer. Unlike the other project-level observers, it reads
            // ProjectId from the stored document instead of returning an empty string.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Document.IDocumentFromRepository>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Document.IDocumentFromRepository>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        // Same IProject test as the empty-id observers; only the id function
                        // differs.
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Project.IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Document.IDocumentFromRepository, string>), new Func<Realm, Type, Business.Contract.Model.Document.IDocumentFromRepository, string>((realm, parentType, document) =>
                    {
                        return realm.Find<RealmDocumentFromRepository>(document.Id).ProjectId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Document.IDocumentFromRepository>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Link observer that works like the document one: a project parent with a stored
            // ProjectId.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.BookmarkLink.ILink>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.BookmarkLink.ILink>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Project.IProject));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.BookmarkLink.ILink, string>), new Func<Realm, Type, Business.Contract.Model.BookmarkLink.ILink, string>((realm, parentType, document) =>
                    {
                        return realm.Find<RealmLink>(document.Id).ProjectId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.BookmarkLink.ILink>>), observer.EntityObservable)
                );
            }).AsSelf();

            // Subcategory observer that reports to its category through the stored CategoryId.
            builder.Register(c =>
            {
                var observer = c.Resolve<EntityCreatedDeletedListener<Business.Contract.Model.Category.ISubcategory>>();
                return c.Resolve<RealmParentChildChildrenObserver<Business.Contract.Model.Category.ISubcategory>>(
                    new TypedParameter(typeof(Func<Type, bool>), new Func<Type, bool>((parentType) =>
                    {
                        return parentType.IsAssignableFrom(typeof(Business.Contract.Model.Category.ICategory));
                    })),
                    new TypedParameter(typeof(Func<Realm, Type, Business.Contract.Model.Category.ISubcategory, string>), new Func<Realm, Type, Business.Contract.Model.Category.ISubcategory, string>((realm, parentType, document) =>
                    {
                        // The result of Find is dereferenced directly, so the subcategory record
                        // must exist in the realm passed in.
                        return realm.Find<RealmSubcategory>(document.Id).CategoryId;
                    })),
                    new TypedParameter(typeof(IObservable<IEntityChild<Business.Contract.Model.Category.ISubcategory>>), observer.EntityObservable)
                );
            }).AsSelf();
        }
    }
}
