/*
 * Applies form-specific limits on top of the rule-based permission checks the base class performs
 * for forms. These limits depend on whether the form's latest status is terminal. Closing is
 * refused once the current status is terminal, and reopening is refused while it is not. The
 * status filters separate terminal targets (reached by Close) from non-terminal targets (reached
 * by ChangeFormStatus). Reopen accepts a target only if its own rules pass and the matching Close
 * or ChangeFormStatus rules also pass. ObserveStaticOptions reuses these filters to decide whether
 * a status change must require mandatory fields to be filled.
 */
using Business.Contract.Model;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Permission.Form;
using Business.Contract.Service.Permission.Form;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Common.Reactive.Extensions;
using ReactiveUI;
using EntitySynchronizer.Contract.Entity;
using Business.Contract.Helper.Permission;

namespace Business.Service.Permission.Form
{
    class FormPermissionService : AbstractResourcePermissionService<IFormPermissionRule, IForm, FormPermissionAction, IGlobalPermissionContext>, IFormPermissionService
    {
        /// <summary>
        /// Only passes its dependencies to the base class; the rule source is an observable, so
        /// results emitted by the base can change as rules change.
        /// </summary>
        public FormPermissionService(ILogger logger, IObservable<IEnumerable<IFormPermissionRule>> permissionRuleSource, IPermissionRuleConditionHelper permissionRuleConditionHelper, IPermissionRuleOptionHelper permissionRuleOptionHelper) : base(logger, permissionRuleSource, permissionRuleConditionHelper, permissionRuleOptionHelper)
        {
        }

        /// <summary>
        /// Results are observables rather than booleans, so callers are updated when the rules or
        /// the context change.
        /// </summary>
        public override IObservable<bool> IsActionAllowed(FormPermissionAction action, IGlobalPermissionContext context)
        {
            if (action == FormPermissionAction.Close)
            {
                // Recomputes on every property change of the context and also once at subscription
                // because of StartWith. Switch drops the base observable from the previous round,
                // so only the newest decision is emitted.
                return
                    context
                        .FromPropertyChangedPattern()
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ =>
                        {
                            // A form cannot be closed once it is in a final status. A
                            // missing history or status falls through to the rules.
                            if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal == true) 
                                return Observable.Return(false);
                            return base.IsActionAllowed(action, context);
                        })
                        .Switch();
            }
            
            if (action == FormPermissionAction.Reopen)
            {
                return
                    context
                        .FromPropertyChangedPattern()
                        .Select(_ => Unit.Default)
                        .StartWith(Unit.Default)
                        .Select(_ =>
                        {
                            // A null history or status gives neither true nor false here, so it
                            // falls through to the rules, the same as for Close.
                            if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal == false) 
                                return Observable.Return(false);
                            return base.IsActionAllowed(action, context);
                        })
                        .Switch();
            }

            return base.IsActionAllowed(action, context);
        }

        /// <summary>
        /// Only IFormStatus options for the Reopen, Close and ChangeFormStatus actions get extra
        /// terminal-status logic; every other case returns the base filter unchanged.
        /// </summary>
        public override IObservable<Func<T, bool>> ActionOptionFilter<T>(FormPermissionAction action, IGlobalPermissionContext context)
        {
            if (action == FormPermissionAction.Reopen && typeof(T) == typeof(IFormStatus))
            {
                return
                    base
                        .ActionOptionFilter<T>(action, context)
                        .Select(reopenActionOptionFilter =>
                        {
                            // This check runs only when the base Reopen filter emits. If the form
                            // is not in a terminal state, every option is rejected without
                            // subscribing to the Close and ChangeFormStatus filters.
                            if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal != true)
                                return Observable.Return<Func<T, bool>>(_ => false);

                            // CombineLatest emits only after both the Close and ChangeFormStatus
                            // base filters have emitted. The Close filter is narrowed to terminal
                            // targets and the ChangeFormStatus filter to non-terminal targets, so
                            // each target status is judged by the rule of the action that would
                            // normally reach it.
                            return
                                Observable.Return(reopenActionOptionFilter)
                                    .CombineLatest(
                                        base.ActionOptionFilter<T>(FormPermissionAction.Close, context)
                                            .Select(f => new Func<T, bool>((T entity) => ((IFormStatus)entity).IsTerminal && f(entity))),
                                        base.ActionOptionFilter<T>(FormPermissionAction.ChangeFormStatus, context)
                                            .Select(f => new Func<T, bool>((T entity) => !((IFormStatus)entity).IsTerminal && f(entity)))
                                    )
                                    .Select(y =>
                                    {
                                        var (reopenOptionFilter, closeOptionFilter, changeStatusOptionFilter) = y;
                                        return
                                            new Func<T, bool>((T entity) =>
                                            {
                                                // The current status is checked again when the
                                                // filter is called, because the context may have
                                                // changed after the filter was built.
                                                if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal != true)
                                                    return false;
                                                if (!reopenOptionFilter(entity))
                                                    return false;
                                                // Example: on reopening from a terminal status, a
                                                // non-terminal target passes only if the Reopen and
                                                // ChangeFormStatus rules both allow it. A terminal
                                                // target needs the Reopen and Close rules instead.
                                                return closeOptionFilter(entity) || changeStatusOptionFilter(entity);
                                            });
                                    });
                        })
                        .Switch();
            }

            if (action == FormPermissionAction.Close && typeof(T) == typeof(IFormStatus))
            {
                return
                    base
                        .ActionOptionFilter<T>(action, context)
                        .Select(f =>
                        {
                            return
                                new Func<T, bool>((T entity) =>
                                {
                                    if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal == true)
                                        return false;
                                    // Close may only move to terminal statuses. The pattern match
                                    // also lets entities that are not IFormStatus reach the base
                                    // filter.
                                    if (entity is IFormStatus fs && !fs.IsTerminal)
                                        return false;
                                    return f(entity);
                                });
                        });
            }

            if (action == FormPermissionAction.ChangeFormStatus && typeof(T) == typeof(IFormStatus))
            {
                return
                    base
                        .ActionOptionFilter<T>(action, context)
                        .Select(f =>
                        {
                            return
                                new Func<T, bool>((T entity) =>
                                {
                                    if (context.FormLatestFormStatusHistory?.FormStatus?.IsTerminal == true)
                                        return false;
                                    // ChangeFormStatus is the mirror of Close: only non-terminal
                                    // targets, and only while the current status is not terminal.
                                    if (entity is IFormStatus fs && fs.IsTerminal)
                                        return false;
                                    return f(entity);
                                });
                        });
            }

            return base.ActionOptionFilter<T>(action, context);
        }

        public IObservable<IEnumerable<ActionStaticOption>> ObserveStaticOptions(FormPermissionAction action, IGlobalPermissionContext context, IFormOptionPermissionContext optionPermissionContext)
        {
            if(action == FormPermissionAction.ChangeFormStatus
                || action == FormPermissionAction.Reopen
                || action == FormPermissionAction.Close
            )
            {
                // Nothing is emitted until RulesGrantingTheAction first emits. After that, the
                // granting rules are re-emitted each time the selected status actually changes
                // (DistinctUntilChanged), and once at start.
                return
                    RulesGrantingTheAction(action, context)
                        .CombineLatest(
                            optionPermissionContext
                                .FromPropertyChangedPattern()
                                .Select(_ => optionPermissionContext.SelectedFormStatus)
                                .DistinctUntilChanged()
                                .Select(_ => Unit.Default)
                                .StartWith(Unit.Default),
                            (rules, _) => rules
                        )
                        .Select(rules =>
                        {
                            // Having no selection, or choosing the status the form already has,
                            // means nothing is required.
                            if (optionPermissionContext.SelectedFormStatus == null)
                                return false;
                            if (optionPermissionContext.SelectedFormStatus.Id == context.FormLatestFormStatusHistory?.FormStatus?.Id)
                                return false;

                            // Only rules whose option filter accepts the selected status are
                            // counted. All returns true on an empty list, so if no granting rule
                            // accepts that status, mandatory fields are still required.
                            return
                                rules
                                    .Where(r => ActionOptionFilter<IFormStatus>(new[] { r }, context)(optionPermissionContext.SelectedFormStatus))
                                    .ToList()
                                    .All(r => r.Options.Any(o => o.Label == "mandatoryRequired"));
                        })
                        .Select(mandatoryRequired =>
                        {
                            var staticOptions = new List<ActionStaticOption>();

                            // The result list holds at most this one option; an empty list means
                            // no extra requirement.
                            if (mandatoryRequired)
                            {
                                staticOptions.Add(ActionStaticOption.RequiresMandatoryFieldsFilled);
                            }

                            return staticOptions;
                        });
            }

            // Other actions have no static options, so a single empty list is emitted.
            return Observable.Return(Enumerable.Empty<ActionStaticOption>());
        }
    }
}
