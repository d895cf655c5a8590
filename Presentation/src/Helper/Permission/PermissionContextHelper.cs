/*
 * Builds permission-evaluation contexts that combine the logged-in user, current project and
 * selected team with an optional drawing, form, issue, location and process. The helper hands out
 * a new ConfigurableGlobalPermissionContext on every request, wired to follow the user and project
 * managers through ReactiveUI observables. Entities are attached through fluent With overloads,
 * either as fixed values or as observables; attaching a form or issue directly also subscribes to
 * its latest status history. Each context owns its subscriptions and clears its properties when
 * disposed, so callers dispose what they capture.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Project;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.ContentEncryption;
using Business.Contract.Service.Form;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Extension;
using Common.Reactive;
using Presentation.Contract.Helper.Permission;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.Helper.Permission
{
    /// <summary>
    /// Holds only the managers and status services and keeps no context of its own, so nothing is
    /// shared between the contexts it returns.
    /// </summary>
    public class PermissionContextHelper : IPermissionContextHelper
    {
        private readonly IUserManager _userManager;
        private readonly IProjectManager _projectManager;
        private readonly IFormStatusService _formStatusService;
        private readonly IIssueStatusService _issueStatusService;

        public PermissionContextHelper(
            IUserManager userManager,
            IProjectManager projectManager,
            IFormStatusService formStatusService,
            IIssueStatusService issueStatusService
        ) {
            userManager.AssertNotNull(nameof(userManager));
            projectManager.AssertNotNull(nameof(projectManager));
            formStatusService.AssertNotNull(nameof(formStatusService));
            issueStatusService.AssertNotNull(nameof(issueStatusService));

            _userManager = userManager;
            _projectManager = projectManager;
            _formStatusService = formStatusService;
            _issueStatusService = issueStatusService;
        }

        /// <summary>
        /// Every device permission the platform defines.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ApplicationService.Contract.Permission.Permission> ValidContextPermissionRuleManagementPermissions =>
            System.Linq.Enumerable.Where((ApplicationService.Contract.Permission.Permission[])Enum.GetValues(typeof(ApplicationService.Contract.Permission.Permission)),
                                         p => p != ApplicationService.Contract.Permission.Permission.Unknown);

        public IConfigurableGlobalPermissionContext CaptureContext(
            IDrawing drawing = null,
            IForm form = null,
            IIssue issue = null,
            ILocation location = null,
            IProcess process = null
        ) {
            // Reading currentConfigurableContext constructs a new context with fresh
            // subscriptions, so two calls never share state. Null arguments are skipped and leave
            // that property null; a form or issue passed here goes through With(IForm) or
            // With(IIssue), which also starts tracking its latest status history.
            var context = currentConfigurableContext;

            if (drawing != null) context.With(drawing);
            if (form != null) context.With(form);
            if (issue != null) context.With(issue);
            if (process != null) context.With(process);
            if (location != null) context.With(location);

            return context;
        }
        
        public IConfigurableGlobalPermissionContext CaptureObservableContext(
            IObservable<IDrawing> drawing = null,
            IObservable<IForm> form = null,
            IObservable<IIssue> issue = null,
            IObservable<ILocation> location = null,
            IObservable<IProcess> process = null
        ) {
            // Each non-null observable is bound to its property for the context's lifetime. Forms
            // and issues arriving this way set only Form or Issue; their status histories are not
            // tracked, unlike in CaptureContext.
            var context = currentConfigurableContext;

            if (drawing != null) context.With(drawing);
            if (form != null) context.With(form);
            if (issue != null) context.With(issue);
            if (process != null) context.With(process);
            if (location != null) context.With(location);

            return context;
        }
        
        /// <summary>
        /// Returns a new context on each call, holding only user, project and team; the caller owns
        /// it and disposes it to release the three bindings.
        /// </summary>
        public IConfigurableGlobalPermissionContext GetCurrentContext() => currentConfigurableContext;
        

        /// <summary>
        /// Expression-bodied, so each read creates a new instance. WhenAnyValue emits the current
        /// value first and again whenever the manager raises a change for that property, so the
        /// context follows logins, project switches and team changes.
        /// </summary>
        private ConfigurableGlobalPermissionContext currentConfigurableContext =>
            new ConfigurableGlobalPermissionContext(
                this.WhenAnyValue(x => x._userManager.LoggedInUser),
                this.WhenAnyValue(x => x._projectManager.CurrentProject),
                this.WhenAnyValue(x => x._userManager.SelectedTeam),
                _formStatusService,
                _issueStatusService
            );
        
        /// <summary>
        /// Reactive property bag read by permission rules. Everything it subscribes to is added to
        /// Disposables, so disposing the context ends all bindings and clears its references.
        /// </summary>
        private class ConfigurableGlobalPermissionContext : DisposableReactiveObject, IConfigurableGlobalPermissionContext
        {
            /// <summary>
            /// Each SerialDisposable holds at most one status-history subscription; assigning a new
            /// one disposes the previous, so an old form or issue never keeps writing into this
            /// context.
            /// </summary>
            private readonly SerialDisposable _formStatusHistorySerialDisposable;
            private readonly SerialDisposable _issueStatusHistorySerialDisposable;
            private readonly IFormStatusService _formStatusService;
            private readonly IIssueStatusService _issueStatusService;

            public ConfigurableGlobalPermissionContext(
                IObservable<IUser> user,
                IObservable<IProject> project,
                IObservable<ITeam> team,
                IFormStatusService formStatusService,
                IIssueStatusService issueStatusService
            ) {
                user.AssertNotNull(nameof(user));
                project.AssertNotNull(nameof(project));
                team.AssertNotNull(nameof(team));
                formStatusService.AssertNotNull(nameof(formStatusService));
                issueStatusService.AssertNotNull(nameof(issueStatusService));

                // BindTo assigns each emitted value to the property, raising change notifications
                // for observers of this context.
                user.BindTo(this, t => t.User).DisposeWith(Disposables);
                project.BindTo(this, t => t.Project).DisposeWith(Disposables);
                team.BindTo(this, t => t.Team).DisposeWith(Disposables);

                _formStatusHistorySerialDisposable = new SerialDisposable().DisposeWith(Disposables);
                _issueStatusHistorySerialDisposable = new SerialDisposable().DisposeWith(Disposables);

                _formStatusService = formStatusService;
                _issueStatusService = issueStatusService;

                // Registered as a disposable so that disposal also nulls the reactive properties,
                // releasing references to users, projects and other entities.
                Disposable.Create(RemoveReferences).DisposeWith(Disposables);
            }

            [Reactive] public IUser User { get; private set; }
            [Reactive] public IProject Project { get; private set; }
            [Reactive] public IDrawing Drawing { get; private set; }
            [Reactive] public IForm Form { get; private set; }
            /// <summary>
            /// Fed either by the form status service subscription or, in With(IForm, IFormStatus),
            /// by a fixed history object carrying only the given status.
            /// </summary>
            [Reactive] public IFormStatusHistory FormLatestFormStatusHistory { get; private set; }
            [Reactive] public IIssue Issue { get; private set; }
            [Reactive] public IIssueStatusHistory IssueLatestIssueStatusHistory { get; private set; }
            [Reactive] public IProcess Process { get; private set; }
            [Reactive] public ILocation Location { get; private set; }
            [Reactive] public ITeam Team { get; private set; }

            public IConfigurableGlobalPermissionContext With(IDrawing drawing) {
                Drawing = drawing;

                return this;
            }

            public IConfigurableGlobalPermissionContext With(IForm form) {
                Form = form;

                // A null form disposes the current history subscription;
                // FormLatestFormStatusHistory keeps the value it last received.
                if (Form == null) {
                    _formStatusHistorySerialDisposable.Disposable?.Dispose();
                }
                else {
                    // Example: With(formA) then With(formB) disposes formA's subscription when
                    // this assignment replaces it, so only formB's latest history reaches the
                    // property.
                    _formStatusHistorySerialDisposable.Disposable =
                        _formStatusService.ObserveLatestFormStatusHistory(Form)
                            .BindTo(this, x => x.FormLatestFormStatusHistory);
                }

                return this;
            }
            
            public IConfigurableGlobalPermissionContext With(IForm form, IFormStatus formStatus)
            {
                // Without a status, falls back to the live status history of the form.
                if (formStatus == null) return With(form);

                Form = form;
                // Pins the status instead of reading it from the service, so rules see the form as
                // if it had formStatus.
                FormLatestFormStatusHistory = new MockedFormStatusHistory { FormStatus = formStatus };
                return this;
            }

            public IConfigurableGlobalPermissionContext With(IIssue issue) {
                Issue = issue;

                // Mirrors the form overload: a null issue disposes the history subscription, a
                // non-null one replaces it through the SerialDisposable.
                if (Issue == null) {
                    _issueStatusHistorySerialDisposable.Disposable?.Dispose();
                }
                else {
                    _issueStatusHistorySerialDisposable.Disposable =
                        _issueStatusService.ObserveLatestIssueStatusHistory(Issue)
                            .BindTo(this, x => x.IssueLatestIssueStatusHistory);
                }

                return this;
            }
            
            public IConfigurableGlobalPermissionContext With(IIssue issue, IIssueStatus issueStatus)
            {
                // A null issueStatus delegates to the live-tracking overload; otherwise the issue
                // is evaluated against the supplied status through a minimal history object.
                if (issueStatus == null) return With(issue);
                
                Issue = issue;
                IssueLatestIssueStatusHistory = new MockedIssueStatusHistory {IssueStatus = issueStatus};
                return this;
            }

            public IConfigurableGlobalPermissionContext With(IProcess process) {
                Process = process;

                return this;
            }

            public IConfigurableGlobalPermissionContext With(ILocation location) {
                Location = location;

                return this;
            }

            /// <summary>
            /// Each observable overload adds a binding that lives until the context is disposed;
            /// calling one twice leaves both bindings active, and whichever emits last sets the
            /// property.
            /// </summary>
            public IConfigurableGlobalPermissionContext With(IObservable<IDrawing> drawing) {
                drawing.AssertNotNull(nameof(drawing));
                drawing.BindTo(this, t => t.Drawing).DisposeWith(Disposables);

                return this;
            }

            public IConfigurableGlobalPermissionContext With(IObservable<IForm> form) {
                form.AssertNotNull(nameof(form));
                // Values pushed here set only Form; no status-history subscription is started, so
                // FormLatestFormStatusHistory stays unchanged.
                form.BindTo(this, t => t.Form).DisposeWith(Disposables);

                return this;
            }

            public IConfigurableGlobalPermissionContext With(IObservable<IIssue> issue) {
                issue.AssertNotNull(nameof(issue));
                // As with forms, issues arriving through this binding leave
                // IssueLatestIssueStatusHistory untouched.
                issue.BindTo(this, t => t.Issue).DisposeWith(Disposables);

                return this;
            }

            public IConfigurableGlobalPermissionContext With(IObservable<IProcess> process) {
                process.AssertNotNull(nameof(process));
                process.BindTo(this, t => t.Process).DisposeWith(Disposables);

                return this;
            }

            public IConfigurableGlobalPermissionContext With(IObservable<ILocation> location) {
                location.AssertNotNull(nameof(location));
                location.BindTo(this, t => t.Location).DisposeWith(Disposables);

                return this;
            }

            /// <summary>
            /// Runs on disposal. SuppressChangeNotifications stops PropertyChanged from firing
            /// while the properties are cleared, so observers of a disposed context receive no
            /// final null values.
            /// </summary>
            private void RemoveReferences()
            {
                using (SuppressChangeNotifications())
                {
                    Team = null;
                    Drawing = null;
                    Form = null;
                    FormLatestFormStatusHistory = null;
                    Issue = null;
                    IssueLatestIssueStatusHistory = null;
                    Location = null;
                    Process = null;
                    Project = null;
                    Team = null;
                    User = null;
                }
            }
        }

        /// <summary>
        /// Minimal IFormStatusHistory that carries only FormStatus: Id is an empty string, Dispose
        /// does nothing, PropertyChanged is never raised, and the other members keep their
        /// defaults.
        /// </summary>
        private class MockedFormStatusHistory : IFormStatusHistory
        {
            public string Id { get; set; } = string.Empty;
            public void Dispose() { }
            public event PropertyChangedEventHandler PropertyChanged;
            public IFormStatus FormStatus { get; set; }
            public string Note { get; set; }
            public bool IsSynchronized { get; set; }
            public bool ExistsOnServer { get; set; }
            public DateTimeOffset CreatedDate { get; set; }
            public DateTimeOffset? ReceivedDate { get; set; }
            public IUser CreatedByUser { get; set; }
            public ITeam CreatedByTeam { get; set; }
        }
        
        /// <summary>
        /// Issue counterpart of MockedFormStatusHistory, filled only with IssueStatus by
        /// With(IIssue, IIssueStatus).
        /// </summary>
        private class MockedIssueStatusHistory : IIssueStatusHistory
        {
            public string Id { get; set; } = string.Empty;
            public void Dispose() { }
            public event PropertyChangedEventHandler PropertyChanged;
            public IIssueStatus IssueStatus { get; set; }
            public string Note { get; set; }
            public bool IsSynchronized { get; set; }
            public bool ExistsOnServer { get; set; }
            public DateTimeOffset CreatedDate { get; set; }
            public DateTimeOffset? ReceivedDate { get; set; }
            public IUser CreatedByUser { get; set; }
            public ITeam CreatedByTeam { get; set; }
        }

    }
}
