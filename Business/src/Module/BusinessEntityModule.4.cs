/*
 * Builds Autofac factory methods that each wire a RealmParentChildChildrenObserver for one child
 * entity type, linking form, issue, process and location children to their parent entities. Every
 * factory first resolves the EntityCreatedDeletedListener for the same type. It then resolves the
 * observer with three typed arguments: a predicate choosing the parent types that apply, a
 * function returning a child's parent id from the Realm database, and the listener's
 * EntityObservable. Most id functions find the child by its Id in the matching Realm model and
 * return a foreign-key field, sometimes following navigation properties such as Issue or
 * Form.Process to reach a more distant parent.
 */
using Autofac;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Model;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Observer;
using System;

namespace Business.Module
{
    partial class BusinessEntityModule : Autofac.Module
    {
      
        /// <summary>
        /// The predicate holds when parentType is IFormTemplate or a type IFormTemplate is
        /// assignable to, such as a base interface or object. The parent id is the FormTemplateId
        /// of the RealmFormPageTemplate stored under the child's Id.
        /// </summary>
        private static RealmParentChildChildrenObserver<IFormPageTemplate> CreateFormPageTemplateParentChildObserver(IComponentContext c) {
            // Resolved first so that its EntityObservable can be passed as the observer's third
            // argument; the listener and the observer share the same entity type.
            var model = c.Resolve<EntityCreatedDeletedListener<IFormPageTemplate>>();
            // TypedParameter.From matches each argument to a constructor parameter by type, so
            // changing a delegate's signature stops that argument from matching.
            return c.Resolve<RealmParentChildChildrenObserver<IFormPageTemplate>>(
                    TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IFormTemplate))),
                    TypedParameter.From<Func<Realms.Realm, Type, IFormPageTemplate, string>>(
                        (realm, parentType, formPageTemplate) => realm.Find<RealmFormPageTemplate>(formPageTemplate.Id).FormTemplateId),
                    TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Form comments accept IForm parents, and the parent id is the FormId of the stored
        /// RealmFormComment.
        /// </summary>
        private static RealmParentChildChildrenObserver<IFormComment> CreateFormCommentParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IFormComment>>();
            return c.Resolve<RealmParentChildChildrenObserver<IFormComment>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IForm))),
                TypedParameter.From<Func<Realms.Realm, Type, IFormComment, string>>(
                    (realm, parentType, comment) => realm.Find<RealmFormComment>(comment.Id).FormId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Same shape as the comment observer: IForm parents, with the id read from
        /// RealmFormAssignee.FormId.
        /// </summary>
        private static RealmParentChildChildrenObserver<IFormAssignee> CreateFormAssigneeParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IFormAssignee>>();
            return c.Resolve<RealmParentChildChildrenObserver<IFormAssignee>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IForm))),
                TypedParameter.From<Func<Realms.Realm, Type, IFormAssignee, string>>(
                    (realm, parentType, assignee) => realm.Find<RealmFormAssignee>(assignee.Id).FormId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Subscribers of a form follow the assignee pattern, reading FormId from the
        /// RealmFormSubscriber row.
        /// </summary>
        private static RealmParentChildChildrenObserver<IFormSubscriber> CreateFormSubscriberParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IFormSubscriber>>();
            return c.Resolve<RealmParentChildChildrenObserver<IFormSubscriber>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IForm))),
                TypedParameter.From<Func<Realms.Realm, Type, IFormSubscriber, string>>(
                    (realm, parentType, subscriber) => realm.Find<RealmFormSubscriber>(subscriber.Id).FormId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Issue comments accept IIssue parents, and the id comes from RealmIssueComment.IssueId.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueComment> CreateIssueCommentParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueComment>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueComment>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueComment, string>>(
                    (realm, parentType, comment) => realm.Find<RealmIssueComment>(comment.Id).IssueId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Statuses accept project parents, but the id function ignores its arguments and returns
        /// null on every call, with no database lookup.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueStatus> CreateIssueStatusParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueStatus>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueStatus>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProject))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueStatus, string>>(
                    (realm, parentType, status) => null),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Status history has three possible parents: the issue itself, or the drawing or location
        /// reached through that issue.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueStatusHistory> CreateIssueStatusHistoryParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueStatusHistory>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueStatusHistory>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue)) || parentType.IsAssignableFrom(typeof(IDrawing)) || parentType.IsAssignableFrom(typeof(ILocation))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueStatusHistory, string>>(
                    (realm, parentType, statusHistory) => {
                        // The row is looked up once, and every branch below reads from it.
                        var realmStatusHistory = realm.Find<RealmIssueStatusHistory>(statusHistory.Id);
                        // The checks run in order, and the first one that holds picks the id. For
                        // example, typeof(object) passes all three checks, so only the IssueId
                        // branch is used for it.
                        if (parentType.IsAssignableFrom(typeof(IIssue))) {
                            return realmStatusHistory.IssueId;
                        }
                        if (parentType.IsAssignableFrom(typeof(IDrawing))) {
                            // Goes through the Issue navigation property, so the result is the
                            // drawing of the issue this history entry belongs to, not a field on
                            // the history row.
                            return realmStatusHistory.Issue.DrawingId;
                        }
                        if (parentType.IsAssignableFrom(typeof(ILocation))) {
                            // Likewise reads the location of the owning issue.
                            return realmStatusHistory.Issue.LocationId;
                        }
                        // Fallback when parentType passes none of the three checks; an empty
                        // string rather than null.
                        return "";
                       
                    }),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Issue controllers accept IIssue parents, and the id comes from
        /// RealmIssueController.IssueId.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueController> CreateIssueControllerParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueController>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueController>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueController, string>>(
                    (realm, parentType, controller) => realm.Find<RealmIssueController>(controller.Id).IssueId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Field history can belong to an issue, to the field template it records, or to the
        /// drawing of its issue.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueFieldHistory> CreateIssueFieldHistoryParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueFieldHistory>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueFieldHistory>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue)) || parentType.IsAssignableFrom(typeof(IIssueFieldTemplate)) || parentType.IsAssignableFrom(typeof(IDrawing))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueFieldHistory, string>>(
                    (realm, parentType, history) => {
                        var realmHistory = realm.Find<RealmIssueFieldHistory>(history.Id);
                        // The order matters as in the status history observer: a parent type
                        // passing several checks gets the id of the first.
                        if (parentType.IsAssignableFrom(typeof(IIssue))) {
                            return realmHistory.IssueId;
                        }
                        if (parentType.IsAssignableFrom(typeof(IIssueFieldTemplate))) {
                            // This id is a direct foreign key on the history row; no navigation is
                            // involved.
                            return realmHistory.IssueFieldTemplateId;
                        }
                        if (parentType.IsAssignableFrom(typeof(IDrawing))) {
                            // Reached through the Issue navigation property, giving the drawing of
                            // the issue whose field changed.
                            return realmHistory.Issue.DrawingId;
                        }
                        // Used when no check holds, for example if the observer calls this with a
                        // parent type the predicate did not cover.
                        return "";
                        
                    }),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Issue templates accept project parents, and the id function returns an empty string for
        /// every template without reading the database.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueTemplate> CreateIssueTemplateParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueTemplate>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueTemplate>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProject))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueTemplate, string>>(
                    (realm, parentType, issueTemplate) => ""),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Profiles follow the template pattern: project parents, and an empty string from the id
        /// function for each call.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueProfile> CreateIssueProfileParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueProfile>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueProfile>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProject))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueProfile, string>>(
                    (realm, parentType, issueProfile) => ""),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Issue assignees accept IIssue parents, and the id comes from RealmIssueAssignee.IssueId.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueAssignee> CreateIssueAssigneeParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueAssignee>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueAssignee>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueAssignee, string>>(
                    (realm, parentType, assignee) => realm.Find<RealmIssueAssignee>(assignee.Id).IssueId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Issue subscribers mirror assignees, reading IssueId from the RealmIssueSubscriber row.
        /// </summary>
        private static RealmParentChildChildrenObserver<IIssueSubscriber> CreateIssueSubscriberParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IIssueSubscriber>>();
            return c.Resolve<RealmParentChildChildrenObserver<IIssueSubscriber>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IIssue))),
                TypedParameter.From<Func<Realms.Realm, Type, IIssueSubscriber, string>>(
                    (realm, parentType, subscriber) => realm.Find<RealmIssueSubscriber>(subscriber.Id).IssueId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Forms themselves are children of processes, and the parent id is the ProcessId of the
        /// stored RealmForm.
        /// </summary>
        private static RealmParentChildChildrenObserver<IForm> CreateFormParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IForm>>();
            return c.Resolve<RealmParentChildChildrenObserver<IForm>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProcess))),
                TypedParameter.From<Func<Realms.Realm, Type, IForm, string>>(
                    (realm, parentType, form) => realm.Find<RealmForm>(form.Id).ProcessId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Process controllers accept IProcess parents, and the id comes from
        /// RealmProcessController.ProcessId.
        /// </summary>
        private static RealmParentChildChildrenObserver<IProcessController> CreateProcessControllerParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IProcessController>>();
            return c.Resolve<RealmParentChildChildrenObserver<IProcessController>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProcess))),
                TypedParameter.From<Func<Realms.Realm, Type, IProcessController, string>>(
                    (realm, parentType, controller) => realm.Find<RealmProcessController>(controller.Id).ProcessId),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Form status history reaches up to four parent kinds, each one step further along the
        /// chain history, form, process, then drawing or location.
        /// </summary>
        private static RealmParentChildChildrenObserver<IFormStatusHistory> CreateFormStatusHistoryParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<IFormStatusHistory>>();
            return c.Resolve<RealmParentChildChildrenObserver<IFormStatusHistory>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IForm)) || parentType.IsAssignableFrom(typeof(IProcess)) || parentType.IsAssignableFrom(typeof(IDrawing)) || parentType.IsAssignableFrom(typeof(ILocation))),
                TypedParameter.From<Func<Realms.Realm, Type, IFormStatusHistory, string>>(
                    (realm, parentType, formStatusHistory) => {
                        // Looked up once; the branches below differ only in how far along the Form
                        // and Process links they read.
                        var realmStatus = realm.Find<RealmFormStatusHistory>(formStatusHistory.Id);
                        // Checked first, so a parent type passing several checks gets the FormId.
                        if (parentType.IsAssignableFrom(typeof(IForm))) {
                            return realmStatus.FormId;
                        }
                        if (parentType.IsAssignableFrom(typeof(IProcess))) { 
                            // The null-conditional operator yields null instead of an id when the
                            // history row has no Form.
                            return realmStatus.Form?.ProcessId;
                        }
                        if (parentType.IsAssignableFrom(typeof(IDrawing))) {
                            // If Form is null the whole chain short-circuits to null. Otherwise
                            // the id is the drawing of the process that owns the form.
                            return realmStatus.Form?.Process.DrawingId;
                        }
                        if (parentType.IsAssignableFrom(typeof(ILocation))) {
                            // Same path as the drawing branch, but ending at the process's
                            // LocationId.
                            return realmStatus.Form?.Process.LocationId;
                        }
                        // Returned when parentType passes none of the four checks.
                        return "";

                    }),
                TypedParameter.From(model.EntityObservable));
        }
        /// <summary>
        /// Locations accept project or drawing parents, but only the drawing case reads the
        /// database.
        /// </summary>
        private static RealmParentChildChildrenObserver<ILocation> CreateLocationParentChildObserver(IComponentContext c) {
            var model = c.Resolve<EntityCreatedDeletedListener<ILocation>>();
            return c.Resolve<RealmParentChildChildrenObserver<ILocation>>(
                TypedParameter.From<Func<Type, bool>>((parentType) => parentType.IsAssignableFrom(typeof(IProject)) || parentType.IsAssignableFrom(typeof(IDrawing))),
                TypedParameter.From<Func<Realms.Realm, Type, ILocation, string>>(
                    (realm, parentType, location) => {
                        // The drawing check is the only one made, so any other parent type,
                        // including a project, takes the else branch.
                        if (parentType.IsAssignableFrom(typeof(IDrawing))) {
                            return realm.Find<RealmLocation>(location.Id).DrawingId;
                        }
                        else {
                            // Project parents, and any other type reaching here, get an empty
                            // string with no lookup.
                            return "";
                        }
                    }),
                TypedParameter.From(model.EntityObservable));
        }
    }
}
