/*
 * Decides whether issue actions are allowed and which issue statuses may be picked for status
 * actions, adding issue-status checks on top of the rule evaluation inherited from the base class.
 * IsActionAllowed re-evaluates Edit and Reopen on every property change of the context, while
 * ActionOptionFilter narrows status options by the terminal flag of both the issue's latest status
 * and each candidate status. ObserveStaticOptions applies the per-rule status filter to the
 * selected status to decide whether mandatory fields must be filled. For the special-cased actions
 * the context is cast to IIssuePermissionContext, so it must implement that interface or the cast
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Permission.Issue;
using Business.Contract.Service.Permission.Issue;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Reactive.Extensions;

namespace Business.Service.Permission.Issue
{
    internal class IssuePermissionService
        : AbstractResourcePermissionService<
            IIssuePermissionRule,
            Business.Contract.Model.Issue.IIssue,
            IssuePermissionAction,
            IGlobalPermissionContext>,
            IIssuePermissionService
    {
        public IssuePermissionService(ILogger logger, IObservable<IEnumerable<IIssuePermissionRule>> permissionRuleSource, IPermissionRuleConditionHelper permissionRuleConditionHelper, IPermissionRuleOptionHelper permissionRuleOptionHelper)
            : base(logger, permissionRuleSource, permissionRuleConditionHelper, permissionRuleOptionHelper)
        {
        }

        public override IObservable<bool> IsActionAllowed(IssuePermissionAction action, IGlobalPermissionContext context)
        {
            switch (action)
            {
                case IssuePermissionAction.Edit:
                    // StartWith makes the first evaluation happen at subscription, and each
                    // property change rebuilds it; Switch drops the previous base subscription so
                    // only the newest evaluation emits. A terminal latest status denies Edit
                    // whatever the rules say, while a missing history or status fails the pattern
                    // and defers to the rules.
                    return context.FromPropertyChangedPattern()
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ =>
                        {
                            if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus is {IsTerminal: true})
                            {
                                return Observable.Return(false);
                            }

                            return base.IsActionAllowed(action, context);
                        })
                        .Switch();
                case IssuePermissionAction.Reopen:
                    return context.FromPropertyChangedPattern()
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ =>
                        {
                            // Mirror of Edit: only a known non-terminal status denies Reopen. When
                            // history or status is null the pattern fails, so the rules alone
                            // decide.
                            if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus is {IsTerminal: false})
                            {
                                return Observable.Return(false);
                            }

                            return base.IsActionAllowed(action, context);
                        })
                        .Switch();
                default:
                    return base.IsActionAllowed(action, context);
            }
        }

        public override IObservable<Func<T, bool>> ActionOptionFilter<T>(IssuePermissionAction action, IGlobalPermissionContext context)
        {
            if(action == IssuePermissionAction.Reopen && typeof(T) == typeof(Business.Contract.Model.Issue.Status.IIssueStatus))
            {
                return base.ActionOptionFilter<T>(action, context)
                    .Select(reopenActionOptionFilter =>
                    {
                        // The negated pattern is true for a null status as well as a non-terminal
                        // one, so no status is offered unless the issue is known to be terminal.
                        if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus is not {IsTerminal: true})
                        {
                            return Observable.Return<Func<T, bool>>((entity) => false);
                        }

                        // Reopening to a terminal status must also pass the Close filter, and
                        // reopening to a non-terminal status must pass the ChangeStatus filter;
                        // the Reopen filter is kept alongside both.
                        return ObservableEx.CombineLatest(
                            Observable.Return(reopenActionOptionFilter),
                            base.ActionOptionFilter<T>(IssuePermissionAction.Close, context)
                                .Select(f => new Func<T, bool>(entity => ((Business.Contract.Model.Issue.Status.IIssueStatus)(object)entity).IsTerminal && f(entity))),
                            (base.ActionOptionFilter<T>(IssuePermissionAction.ChangeStatus, context))
                            .Select(f => new Func<T, bool>(entity => !((Business.Contract.Model.Issue.Status.IIssueStatus)(object)entity).IsTerminal && f(entity))))
                        .Select(y =>
                        {
                            var (reopenOptionFilter, closeOptionFilter, changeStatusOptionFilter) = y;
                            return new Func<T, bool>((entity) =>
                            {
                                if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus?.IsTerminal != true) return false;
                                if(!reopenOptionFilter(entity)) return false;
                                return closeOptionFilter(entity) || changeStatusOptionFilter(entity);
                            });
                        });
                    })
                    .Switch();
            }

            // Closing is offered only from a non-terminal issue and only towards terminal
            // statuses.
            if (action == IssuePermissionAction.Close && typeof(T) == typeof(Business.Contract.Model.Issue.Status.IIssueStatus))
            {
                return base.ActionOptionFilter<T>(action, context)
                    .Select(f => new Func<T, bool>(entity =>
                    {
                        if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus?.IsTerminal == true) return false;
                        // A null entity fails the type pattern and is left to the base filter.
                        if(entity is Business.Contract.Model.Issue.Status.IIssueStatus status && !status.IsTerminal) return false;
                        return f(entity);
                    }));
            }

            // ChangeStatus is the non-terminal counterpart of Close: the issue must not be
            // terminal and neither may the target status.
            if (action == IssuePermissionAction.ChangeStatus && typeof(T) == typeof(Business.Contract.Model.Issue.Status.IIssueStatus))
            {
                return base.ActionOptionFilter<T>(action, context)
                    .Select(f => new Func<T, bool>(entity =>
                    {
                        if(((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus?.IsTerminal == true) return false;
                        if(entity is Business.Contract.Model.Issue.Status.IIssueStatus status && status.IsTerminal) return false;
                        return f(entity);
                    }));
            }
            
            // Other actions and other option types use the base filter unchanged.
            return base.ActionOptionFilter<T>(action, context);
        }

        public IObservable<IEnumerable<ActionStaticOption>> ObserveStaticOptions(IssuePermissionAction action, IGlobalPermissionContext context,
            IIssueOptionPermissionContext optionPermissionContext)
        {
            switch(action)
            {
                case IssuePermissionAction.ChangeStatus:
                case IssuePermissionAction.Close:
                case IssuePermissionAction.Reopen:
                    // DistinctUntilChanged limits recomputation to real changes of the selected
                    // status rather than every property change, and StartWith gives a first result
                    // before any change.
                    return RulesGrantingTheAction(action, context)
                        .CombineLatest(
                            optionPermissionContext.FromPropertyChangedPattern().Select(_ => optionPermissionContext.SelectedIssueStatus).DistinctUntilChanged()
                                .Select(_ => Unit.Default).StartWith(Unit.Default),
                            (rules, _) => rules
                        )
                        .Select(rules =>
                        {
                            // With no selection, or a selection equal to the issue's current
                            // status, no option is required.
                            if(optionPermissionContext.SelectedIssueStatus == null)
                            {
                                return false;
                            }

                            if(optionPermissionContext.SelectedIssueStatus.Id == ((IIssuePermissionContext)context).IssueLatestIssueStatusHistory?.IssueStatus?.Id)
                            {
                                return false;
                            }
                            
                            // Uses the base overload that filters with an explicit rule list, so
                            // each rule is tested alone against the selected status rather than
                            // through the issue-specific override.
                            var mandatoryRequiredRules = rules.Where(r => this.ActionOptionFilter<Business.Contract.Model.Issue.Status.IIssueStatus>(new[] { r }, context).Invoke(optionPermissionContext.SelectedIssueStatus)).ToList();
                            // All returns true on an empty list, so when no granting rule matches
                            // the selected status, mandatory fields are still required. Example:
                            // two matching rules, only one with the label, gives false.
                            return mandatoryRequiredRules.All(r => r.Options.Any(o => o.Label == "mandatoryRequired"));
                        })
                        .Select(mandatoryRequired =>
                        {
                            var options = new List<ActionStaticOption>();
                            if(mandatoryRequired)
                                options.Add(ActionStaticOption.RequiresMandatoryFieldsFilled);
                            return options;
                        });
            }

            // Actions without static options emit one empty sequence.
            return Observable.Return(Enumerable.Empty<ActionStaticOption>());
        }
    }
}
