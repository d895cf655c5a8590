/*
 * Turns permission rule conditions received as data into condition objects that yield an
 * observable true or false for a permission context. The data is a resource type plus a condition
 * type and value. ConvertDataPermissionRuleCondition picks a builder by resource type and then by
 * condition type; each builder names the context entity to read and a function from that entity to
 * an IObservable<bool>. Id, code and tag checks return a single value, while team, controller and
 * assignee checks stay live by observing the current team or the entity's controllers and
 * assignees. Unknown combinations are logged and fall back to a condition that always emits true.
 */
using Business.Contract.Manager;
using Business.Contract.Model.Assignee;
using Business.Contract.Model.Controller;
using Business.Contract.Service.Assignee;
using Business.Contract.Service.Controller;
using Business.Contract.Service.Form;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Business.Contract.Service.Process;
using Business.Model.Entity.Permission;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Common.Extension;
using Common.Contract.Logger;
using Common.Query;
using ReactiveUI;
using Business.Contract.Model.Permission;
using System;
using System.Collections.Generic;
using Data.RestApi.Contract.Service.Permission;
using Data.RestApi.Contract.Service;
using Business.Contract.Service;
using EntitySynchronizer.Contract.Entity;
using ITeam = Business.Contract.Model.Team.ITeam;

namespace Business.Model.Converter.EntityConverter.Permission.Condition
{
    /// <summary>
    /// Holds no state beyond its injected services; every condition it builds closes over the
    /// incoming ICondition and these services, so one instance serves many conversions.
    /// </summary>
    internal class PermissionRuleConditionConverter : IPermissionRuleConditionConverter
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Source of the current team. The matchesMyTeamTag checks observe CurrentTeam through
        /// WhenAnyValue, while the controlled-by-my-team and assigned-to-my-team checks read it
        /// once per controller or assignee emission, so only the former re-evaluate when the team
        /// alone changes.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IIssueControllerService _issueControllerService;
        private readonly IIssueAssigneeService _issueAssigneeService;
        /// <summary>
        /// Used only to resolve the process that owns a form, so form controller conditions can
        /// reuse the process controller stream.
        /// </summary>
        private readonly IProcessService _processService;
        private readonly IProcessControllerService _processControllerService;
        private readonly IFormAssigneeService _formAssigneeService;
        
        public PermissionRuleConditionConverter(ILogger logger,
            IBusinessContextManager businessContextManager,
            IIssueControllerService issueControllerService,
            IIssueAssigneeService issueAssigneeService,
            IProcessService processService, 
            IProcessControllerService processControllerService, IFormAssigneeService formAssigneeService)
        {
            // Every dependency goes through AssertNotNull before any field is assigned.
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            issueControllerService.AssertNotNull(nameof(issueControllerService));
            issueAssigneeService.AssertNotNull(nameof(issueAssigneeService));
            processService.AssertNotNull(nameof(processService));
            processControllerService.AssertNotNull(nameof(processControllerService));
            formAssigneeService.AssertNotNull(nameof(formAssigneeService));
            
            _logger = logger;
            _businessContextManager = businessContextManager;
            _issueControllerService = issueControllerService;
            _issueAssigneeService = issueAssigneeService;
            _processService = processService;
            _processControllerService = processControllerService;
            _formAssigneeService = formAssigneeService;
        }

        /// <summary>
        /// Resource type selects the outer case and dataCondition.Type the inner one. The same
        /// condition type can map to different context types per resource; for example, drawingTag
        /// under issue reads the drawing from IDrawingPermissionContext, not from the issue. The
        /// returned conditions capture dataCondition itself, so its Value is read each time a
        /// condition is evaluated.
        /// </summary>
        public IPermissionRuleCondition ConvertDataPermissionRuleCondition(string resourceType, ICondition dataCondition)
        {
            dataCondition.AssertNotNull(nameof(dataCondition));

            // Both switches compare strings exactly and case-sensitively; any other value falls
            // through to the warning and the fallback at the end.
            switch (resourceType)
            {
                case "drawing":
                    switch (dataCondition.Type)
                    {
                        // Drawing, location and drawing-set conditions pass false as the last
                        // argument and treat a null entity as a match inside the lambda, so a
                        // context without a drawing is not filtered out by these checks.
                        case "drawing":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.Id)),
                                    false);
                        
                        case "matchesMyTeamTag":
                            // The drawing's tags are read when the lambda runs, while the team
                            // comes from WhenAnyValue. WhenAnyValue emits the current team at once
                            // and again on each change, so the result updates when the user
                            // switches team.
                            return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                ctx => ctx.Drawing,
                                d => EvaluateMatchesMyTeamTag(_businessContextManager.WhenAnyValue(x => x.CurrentTeam), d.Tags),
                                true);
                        // Compares the condition value with the drawing's tags through
                        // IntersectsOrIsEmpty; a null drawing again counts as a match.
                        case "drawingTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                ctx => ctx.Drawing,
                                d => Observable.Return(d == null || dataCondition.Value.IntersectsOrIsEmpty(d.Tags)),
                                false);
                        default:
                            break;
                    }
                    break;
                case "form":
                    switch (dataCondition.Type)
                    {
                        case "formTemplate":
                            // Form, issue and process conditions pass true and read the entity and
                            // its template or profile without null checks, so these must be
                            // present when the condition is evaluated.
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => Observable.Return(dataCondition.Value.ContainsOrIsEmpty(f.FormTemplate.Code)),
                                true);
                        
                        case "formStatusTag":
                            // Uses the single-type-parameter form because the value lives on the
                            // context rather than on an entity. With no latest status history, the
                            // condition emits false instead of checking tags.
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext>(
                                ctx =>
                                {
                                    if (ctx.FormLatestFormStatusHistory == null) { return Observable.Return(false); }
                                    
                                    return Observable.Return(dataCondition.Value.IntersectsOrIsEmpty(ctx.FormLatestFormStatusHistory.FormStatus?.Tags));
                                },
                                true);
                        
                        // GetProcessFromFormAsync yields a task for the form's process, and
                        // ToObservable turns it into a one-shot stream. Select maps that stream to
                        // the process controller stream, and Switch subscribes to it, so every
                        // controller change flows on to EvaluateControlledByTeamTag.
                        case "controlledByTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => EvaluateControlledByTeamTag(
                                    _processService.GetProcessFromFormAsync(f)
                                                   .ToObservable()
                                                   .Select(agg => _processControllerService.ObserveControllers(agg.Process))
                                                   .Switch(),
                                    dataCondition),
                                true);
                        
                        // Uses the same process lookup as above, but compares the latest
                        // controller's team with the current team instead of with the condition's
                        // tags.
                        case "controlledByMyTeam":
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => EvaluateControlledByMyTeam(
                                    _processService.GetProcessFromFormAsync(f)
                                                   .ToObservable()
                                                   .Select(agg => _processControllerService.ObserveControllers(agg.Process))
                                                   .Switch()),
                                true);
                        
                        case "formTemplateTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => Observable.Return(dataCondition.Value.IntersectsOrIsEmpty(f.FormTemplate.Tags)),
                                true);
                        
                        // Assignees come from the form assignee service; only the most recent
                        // assignee is considered, as chosen in EvaluateAssigne.
                        case "assignedToMyTeam":
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => EvaluateAssignedToMyTeam(_formAssigneeService.ObserveAssignees(f)),
                                true);
                        
                        // True when the most recent assignee has no team id, and also when the
                        // form has no assignees at all, because an empty list yields a null
                        // assignee.
                        case "unassigned":
                            return new LambdaEntityBasedPermissionRuleCondition<IFormPermissionContext, IForm>(
                                ctx => ctx.Form,
                                f => EvaluateUnassigned(_formAssigneeService.ObserveAssignees(f)),
                                true);
                        
                        default:
                            break;
                    }
                    break;
                case "issue":
                    switch (dataCondition.Type)
                    {
                        // Under the issue resource these checks still read the drawing and
                        // location from their own context interfaces, so they apply to any context
                        // that supplies a drawing or location.
                        case "drawingSet":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.DrawingSet?.Id)),
                                    false);
                        
                        case "drawing":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.Id)),
                                    false);
                        
                        case "drawingTag":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.IntersectsOrIsEmpty(d.Tags)),
                                    false);
                        
                        case "locationTag":
                            return new LambdaEntityBasedPermissionRuleCondition<ILocationPermissionContext, ILocation>(
                                ctx => ctx.Location,
                                l => Observable.Return(l == null || dataCondition.Value.IntersectsOrIsEmpty(l.Tags)),
                                false);
                        
                        // Issue profiles match by Id and issue templates by Code, so condition
                        // values must hold the matching kind of identifier.
                        case "issueProfile":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => Observable.Return(dataCondition.Value.ContainsOrIsEmpty(i.IssueProfile.Id)),
                                true);
                        
                        case "issueProfileTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => Observable.Return(dataCondition.Value.IntersectsOrIsEmpty(i.IssueProfile.Tags)),
                                true);
                        
                        case "issueTemplate":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => Observable.Return(dataCondition.Value.ContainsOrIsEmpty(i.IssueTemplate.Code)),
                                true);
                        
                        // Mirrors formStatusTag: with no latest issue status history, the
                        // condition emits false rather than checking tags.
                        case "issueStatusTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext>(
                                ctx =>
                                {
                                    if (ctx.IssueLatestIssueStatusHistory == null) { return Observable.Return(false); }
                                    
                                    return Observable.Return(dataCondition.Value.IntersectsOrIsEmpty(ctx.IssueLatestIssueStatusHistory.IssueStatus?.Tags));
                                },
                                true);
                        
                        // Issues have their own controller service, so no process lookup is needed
                        // here, unlike the form case.
                        case "controlledByTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => EvaluateControlledByTeamTag(_issueControllerService.ObserveControllers(i), dataCondition),
                                true);
                        
                        case "controlledByMyTeam":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => EvaluateControlledByMyTeam(_issueControllerService.ObserveControllers(i)),
                                true);
                        
                        case "assignedToMyTeam":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => EvaluateAssignedToMyTeam(_issueAssigneeService.ObserveAssignees(i)),
                                true);
                        
                        case "unassigned":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => EvaluateUnassigned(_issueAssigneeService.ObserveAssignees(i)),
                                true);
                        
                        // Compares the issue profile's tags, not tags on the issue itself, with
                        // the current team's tags.
                        case "matchesMyTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IIssuePermissionContext, IIssue>(
                                ctx => ctx.Issue,
                                i => EvaluateMatchesMyTeamTag(_businessContextManager.WhenAnyValue(x => x.CurrentTeam), i.IssueProfile.Tags),
                                true);
                        
                        default:
                            break;
                    }
                    break;
                // The location resource supports only drawing, location and team-tag checks; any
                // other condition type falls through to the fallback.
                case "location":
                    switch (dataCondition.Type)
                    {
                        case "drawingSet":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.DrawingSet?.Id)),
                                    false);
                        
                        case "drawing":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.Id)),
                                    false);
                        
                        case "drawingTag":
                                return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                    ctx => ctx.Drawing,
                                    d => Observable.Return(d == null || dataCondition.Value.IntersectsOrIsEmpty(d.Tags)),
                                    false);
                        
                        case "locationTag":
                            return new LambdaEntityBasedPermissionRuleCondition<ILocationPermissionContext, ILocation>(
                                ctx => ctx.Location,
                                l => Observable.Return(l == null || dataCondition.Value.IntersectsOrIsEmpty(l.Tags)),
                                false);
                        
                        case "matchesMyTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<ILocationPermissionContext, ILocation>(
                                ctx => ctx.Location,
                                l => EvaluateMatchesMyTeamTag(_businessContextManager.WhenAnyValue(x => x.CurrentTeam), l.Tags),
                                true);
                        
                        default:
                            break;
                    }
                    break;
                case "process":
                    switch (dataCondition.Type)
                    {
                        case "drawingSet":
                            return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                ctx => ctx.Drawing,
                                d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d.DrawingSet?.Id)),
                                false);
                        
                        case "drawing":
                            return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                ctx => ctx.Drawing,
                                d => Observable.Return(d == null || dataCondition.Value.ContainsOrIsEmpty(d?.Id)),
                                false);
                        
                        case "drawingTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IDrawingPermissionContext, IDrawing>(
                                ctx => ctx.Drawing,
                                d => Observable.Return(d == null || dataCondition.Value.IntersectsOrIsEmpty(d.Tags)),
                                false);
                        
                        case "locationTag":
                            return new LambdaEntityBasedPermissionRuleCondition<ILocationPermissionContext, ILocation>(
                                ctx => ctx.Location,
                                l => Observable.Return(l == null || dataCondition.Value.IntersectsOrIsEmpty(l.Tags)),
                                false);
                        
                        // Process templates are matched by Code, while process profiles are
                        // matched by Id.
                        case "processTemplate":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => Observable.Return(dataCondition.Value.ContainsOrIsEmpty(p.ProcessTemplate.Code)),
                                true);
                        
                        case "processProfile":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => Observable.Return(dataCondition.Value.ContainsOrIsEmpty(p.ProcessProfile.Id)),
                                true);
                        
                        case "processProfileTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => Observable.Return(dataCondition.Value.IntersectsOrIsEmpty(p.ProcessProfile.Tags)),
                                true);
                        
                        case "controlledByTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => EvaluateControlledByTeamTag(_processControllerService.ObserveControllers(p), dataCondition),
                                true);
                        case "controlledByMyTeam":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => EvaluateControlledByMyTeam(_processControllerService.ObserveControllers(p)),
                                true);
                        // Uses the process profile's tags for the team-tag comparison, following
                        // the issue case.
                        case "matchesMyTeamTag":
                            return new LambdaEntityBasedPermissionRuleCondition<IProcessPermissionContext, IProcess>(
                                ctx => ctx.Process,
                                p => EvaluateMatchesMyTeamTag(_businessContextManager.WhenAnyValue(x => x.CurrentTeam), p.ProcessProfile.Tags),
                                true);
                        default:
                            break;
                    }
                    break;
            }
            
            // Reached only when no case returned. The warning records the unknown pair, and the
            // returned condition emits true for any IPermissionContext with true as the last
            // argument.
            _logger.Warn($"Cannot convert permission rule condition [{dataCondition.Type}] [{dataCondition.Value}] " + 
                         $"for resource [{resourceType}]");
            return new LambdaEntityBasedPermissionRuleCondition<IPermissionContext>(d => Observable.Return(true), true);
        }

        /// <summary>
        /// Builds a condition that matches when the context team's Id equals the given team's Id. A
        /// context without a team gives false, because a null id never equals the non-empty
        /// required id. A null team, or a null or empty Id, throws before any condition is built.
        /// </summary>
        public IPermissionRuleCondition<ITeamPermissionContext> CreateTeamBasedPermissionRuleCondition(Data.RestApi.Contract.Service.Permission.ITeam team)
        {
            if (string.IsNullOrEmpty(team?.Id))
                throw new ArgumentNullException("team or team.Id cannot be null");

            return new LambdaEntityBasedPermissionRuleCondition<ITeamPermissionContext, ITeam>(
                ctx => ctx.Team,
                t => Observable.Return(t?.Id == team.Id),
                true);
        }

        /// <summary>
        /// Looks only at the latest controller, as chosen in EvaluateController. A missing
        /// controller, team or tag list gives false; otherwise the condition value is checked
        /// against the team's tags. Do logs each result for each subscriber without changing it.
        /// </summary>
        private IObservable<bool> EvaluateControlledByTeamTag(IObservable<IEnumerable<IController>> controllerObservable, ICondition dataCondition)
        {
            return EvaluateController(controllerObservable, controller => controller?.Team?.Tags != null && dataCondition.Value.IntersectsOrIsEmpty(controller.Team.Tags))
                    .Do(c => _logger.Trace($"Controlled by team tag --> {c}"));
        }
        
        /// <summary>
        /// Emits a fresh result whenever the team stream emits. Example: profile tags {a, b} with
        /// team tags {b, c} give true, while team tags {c} give false.
        /// </summary>
        private IObservable<bool> EvaluateMatchesMyTeamTag(IObservable<ITeam> teamObservable, IEnumerable<string> profileTags)
        {
            return teamObservable.Select(team =>
                                 {
                                     if(team == null) { return false; }
                                     
                                     // Either tag list being empty gives false here, so an
                                     // untagged profile never matches any team, and a team without
                                     // tags matches nothing.
                                     if(!profileTags.Any() || !team.Tags.Any()) { return false; }

                                     return profileTags.Intersect(team.Tags).Any();
                                 });
        }
        
        private IObservable<bool> EvaluateControlledByMyTeam(IObservable<IEnumerable<IController>> controllerObservable)
        {
            // CurrentTeam is read when controllers emit, so a team switch alone does not produce a
            // new value. A controller without a team id never matches, even when there is no
            // current team, since a non-null id never equals null.
            return EvaluateController(controllerObservable, controller => controller?.Team?.Id != null && controller.Team.Id == _businessContextManager.CurrentTeam?.Id)
                    .Do(c => _logger.Trace($"Controlled by my team --> {c}"));
        }

        /// <summary>
        /// Reduces each emitted controller list to one controller and passes it, possibly null, to
        /// the given predicate, which must therefore handle null.
        /// </summary>
        private IObservable<bool> EvaluateController(IObservable<IEnumerable<IController>> controllerObservable, Func<IController, bool> lambdaConditionEvaluation)
        {
            return controllerObservable.Select(controllerCollection =>
            {
                // The sort puts controllers without a ReceivedDate first, since null becomes
                // DateTimeOffset.MaxValue, then the newest received; ties go to the latest
                // CreatedDate. Example: A received at 10:00, B not received and C received at
                // 11:00 gives B; without B it gives C. An empty list gives null.
                IController matchController = controllerCollection.OrderByDescending(c => c.ReceivedDate ?? DateTimeOffset.MaxValue)
                                                                  .ThenByDescending(c => c.CreatedDate)
                                                                  .FirstOrDefault();

                return lambdaConditionEvaluation(matchController);
            });
        }
        
        /// <summary>
        /// Uses the same selection as for controllers: only the most recent assignee is compared
        /// with CurrentTeam, read at emission time. A null assignee, team or id gives false.
        /// </summary>
        private IObservable<bool> EvaluateAssignedToMyTeam(IObservable<IEnumerable<IAssignee>> assigneeObservable)
        {
            return EvaluateAssigne(assigneeObservable, assignee => assignee?.Team?.Id != null && assignee.Team.Id == _businessContextManager.CurrentTeam?.Id)
                    .Do(c => _logger.Trace($"Assigned to my team --> {c}"));
        }
        
        private IObservable<bool> EvaluateUnassigned(IObservable<IEnumerable<IAssignee>> assigneeObservable)
        {
            // True for a null assignee from an empty list, for an assignee without a team, or for
            // a team whose id is null.
            return EvaluateAssigne(assigneeObservable, assignee => assignee?.Team?.Id == null)
                    .Do(c => _logger.Trace($"Unassigned --> {c}"));
        }

        /// <summary>
        /// Assignee counterpart of EvaluateController with the same ordering rule; the predicate
        /// must accept null because an empty collection yields no assignee.
        /// </summary>
        private IObservable<bool> EvaluateAssigne(IObservable<IEnumerable<IAssignee>> assigneeObservable, Func<IAssignee, bool> lambdaConditionEvaluation)
        {
            return assigneeObservable.Select(assigneeCollection =>
            {
                IAssignee matchAssignee = assigneeCollection.OrderByDescending(c => c.ReceivedDate ?? DateTimeOffset.MaxValue)
                                                            .ThenByDescending(c => c.CreatedDate)
                                                            .FirstOrDefault();

                return lambdaConditionEvaluation(matchAssignee);
            });
        }
    }
}
