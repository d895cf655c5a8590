/*
 * Evaluates permission rule conditions as observable boolean streams. Each condition is dispatched
 * to its typed Evaluate by matching both the condition's generic context type and the runtime type
 * of the supplied context against a static table. The list overload ANDs the latest results of its
 * conditions, but treats team conditions as a gate. While any team condition is false it emits
 * false and drops the other conditions' subscription; otherwise it switches to the combined result
 * of the rest. Emitted values are traced through the logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using Business.Contract.Helper.Permission;
using Business.Contract.Model.Permission;
using Business.Contract.Service.Permission.PermissionContext;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Helper.Permission
{
    public class PermissionRuleConditionHelper : IPermissionRuleConditionHelper
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Maps each context interface to a lambda that casts the untyped condition and context to
        /// that interface and calls the typed Evaluate. A lambda is called only after both types
        /// have been checked against its key, so its as-casts match.
        /// </summary>
        private static IDictionary<Type, Func<object, object, IObservable<bool>>> _availableContexts = new Dictionary<Type, Func<object, object, IObservable<bool>>>
        {
            {
                typeof(IDrawingPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<IDrawingPermissionContext>).Evaluate(pContext as IDrawingPermissionContext)
            },
            {
                typeof(IFormPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<IFormPermissionContext>).Evaluate(pContext as IFormPermissionContext)
            },
            {
                typeof(IIssuePermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<IIssuePermissionContext>).Evaluate(pContext as IIssuePermissionContext)
            },
            {
                typeof(IProcessPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<IProcessPermissionContext>).Evaluate(pContext as IProcessPermissionContext)
            },
            {
                typeof(ILocationPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<ILocationPermissionContext>).Evaluate(pContext as ILocationPermissionContext)
            },
            {
                typeof(ITeamPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<ITeamPermissionContext>).Evaluate(pContext as ITeamPermissionContext)
            },
            {
                typeof(IPermissionContext),
                (pCondition, pContext) => (pCondition as IPermissionRuleCondition<IPermissionContext>).Evaluate(pContext as IPermissionContext)
            }
        };


        public PermissionRuleConditionHelper(ILogger logger)
        {
            logger.AssertNotNull(nameof(logger));

            _logger = logger;
        }

        public IObservable<bool> Evaluate<TContext>(IPermissionRuleCondition ruleCondition, TContext context)
        {
            ruleCondition.AssertNotNull(nameof(ruleCondition));

            var ruleConditionType = typeof(IPermissionRuleCondition<>);
            foreach (var availableContext in _availableContexts)
            {
                var contextType = availableContext.Key;
                var evaluationFunction = availableContext.Value;

                // The first entry in enumeration order is used when the condition implements
                // IPermissionRuleCondition of that context type and the context's runtime type
                // implements it too, so a condition and a context must share one of the listed
                // context types.
                if (ruleConditionType
                        .MakeGenericType(contextType)
                        .IsAssignableFrom(ruleCondition.GetType())
                    && contextType.IsAssignableFrom(context.GetType()))
                {
                    return evaluationFunction(ruleCondition, context)
                        .Do(e => _logger.Trace($"Condition on {contextType.Name} value --> {e}"));
                }
            }

            // With no matching entry the condition is treated as not satisfied and a single false
            // is emitted.
            _logger.Warn($"Cannot evaluate condition [{ruleCondition.GetType().Name}] with context [{context.GetType().Name}]");
            return Observable.Return(false);
        }

        public IObservable<bool> Evaluate<TContext>(IEnumerable<IPermissionRuleCondition> ruleConditions, TContext context)
        {
            ruleConditions.AssertNotNull(nameof(ruleConditions));

            // An empty condition list grants access by emitting a single true.
            if (!ruleConditions.Any())
            {
                return Observable.Return(true);
            }

            // Team conditions are split from the rest because they gate whether the other
            // conditions are evaluated at all.
            var teamPermissionConditions = ruleConditions
                .Where(r => r is IPermissionRuleCondition<ITeamPermissionContext>)
                .Cast<IPermissionRuleCondition<ITeamPermissionContext>>()
                .ToList();

            var otherConditions = ruleConditions
                .Where(r => !(r is IPermissionRuleCondition<ITeamPermissionContext>))
                .ToList();

            // CombineLatest emits only after every condition has produced a value, and again on
            // each later change. Select then ANDs the latest values; for example, latest results
            // true, false, true give false.
            var otherConditionsEvaluation = otherConditions.Count == 0
                ? Observable.Return(true)
                    .Do(e => _logger.LazyLog(LogLevel.Trace, () =>
                    {
                        var builder = new StringBuilder();
                        builder.AppendLine("Rule's conditions re-evaluated");
                        builder.AppendLine("\t- No condition --> True");
                        return builder.ToString();
                    }))
                : Observable.CombineLatest(otherConditions.Select(c => Evaluate(c, context)))
                    .Do(e => _logger.LazyLog(LogLevel.Trace, () =>
                    {
                        var builder = new StringBuilder();
                        builder.AppendLine("Rule's conditions re-evaluated");
                        for (var i = 0; i < e.Count; i++)
                        {
                            builder.AppendLine($"\t- Condition #{i + 1} --> {e[i]}");
                        }

                        return builder.ToString();
                    }))
                    .Select(e => e.All(v => v));

            // Team results are combined the same way. Each combined emission selects an inner
            // stream, and Switch unsubscribes from the previous one. The other conditions are
            // therefore subscribed only while every team condition is true, and a team condition
            // turning false replaces their stream with a single false.
            if (teamPermissionConditions.Any())
            {
                return teamPermissionConditions
                    .Select(c => Evaluate((IPermissionRuleCondition)c, context))
                    .CombineLatest()
                    .Select(teamConditionEvaluations =>
                    {
                        if (teamConditionEvaluations.Any(x => !x))
                        {
                            return Observable.Return(false)
                                .Do(e => _logger.LazyLog(LogLevel.Trace, () =>
                                {
                                    var builder = new StringBuilder();
                                    builder.AppendLine("Rule's conditions re-evaluated");
                                    builder.AppendLine("\t- Condition on Team --> False, Stopping condition evaluation");
                                    return builder.ToString();
                                }));
                        }
                        else
                        {
                            // Each all-true team emission subscribes to otherConditionsEvaluation
                            // anew, so the other conditions are re-evaluated from scratch.
                            return otherConditionsEvaluation;
                        }
                    })
                    .Switch();
            }
            else
            {
                return otherConditionsEvaluation;
            }
        }
    }
}
