/*
 * Runs automation rules. It subscribes to the rule service's stream of rule lists, and for each
 * list it builds, per rule, an event emitter, one evaluator per condition and an action. Each
 * emitter is then wired so that every event raised while the daemon is running checks the rule's
 * conditions and invokes the action when all of them hold. A new rule list tears down the wiring
 * of the previous one. Stopping disposes every subscription, and the start task completes once the
 * first list has been wired.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Business.Contract.Daemon;
using Business.Contract.Daemon.Automation;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Service.AutomationRule;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator.Contract;
using Common.Contract.Logger;
using Common.Extension;

namespace Business.Daemon.Automation
{
    internal class AutomationDaemon : AbstractDaemon, IAutomationDaemon
    {
        private readonly IAutomationRuleService _automationRuleService;
        private readonly IAutomationEventEmitterFactory _automationEventEmitterFactory;
        private readonly IAutomationRuleConditionEvaluatorFactory _automationRuleConditionEvaluatorFactory;
        private readonly IAutomationActionFactory _automationActionFactory;
        /// <summary>
        /// Single-permit semaphore handed to every action the daemon builds, so all actions from
        /// all rules share this one instance.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Holds the rule-list subscription and the SerialDisposable; it is cleared on stop and
        /// disposed on dispose.
        /// </summary>
        private readonly CompositeDisposable _disposables;
        
        public AutomationDaemon(ILogger logger, IAutomationRuleService automationRuleService, IAutomationEventEmitterFactory automationEventEmitterFactory, IAutomationRuleConditionEvaluatorFactory automationRuleConditionEvaluatorFactory, IAutomationActionFactory automationActionFactory) : base(logger)
        {
            logger.AssertNotNull(nameof(logger));
            automationRuleService.AssertNotNull(nameof(automationRuleService));
            automationEventEmitterFactory.AssertNotNull(nameof(automationEventEmitterFactory));
            automationRuleConditionEvaluatorFactory.AssertNotNull(nameof(automationRuleConditionEvaluatorFactory));
            automationActionFactory.AssertNotNull(nameof(automationActionFactory));
            
            _automationRuleService = automationRuleService;
            _automationEventEmitterFactory = automationEventEmitterFactory;
            _automationRuleConditionEvaluatorFactory = automationRuleConditionEvaluatorFactory;
            _automationActionFactory = automationActionFactory;
            _semaphore = new SemaphoreSlim(1, 1);
            _disposables = new CompositeDisposable();
        }
        
        protected override void DisposeInternal()
        {
            _disposables.Dispose();
        }

        protected override Task StartAsyncInternal()
        {
            // Completed once the first rule list has been wired, so the start task waits until the
            // rules are in place; later lists call TrySetResult again, which then has no effect.
            var tcs = new TaskCompletionSource<object>();
            // Assigning a new value disposes the previous one, which is how each new rule list
            // drops the emitters, evaluators and event subscriptions built for the last list.
            var serialDisposable = new SerialDisposable().DisposeWith(_disposables);

            _automationRuleService.GetAutomationRules()
                .Subscribe(rules =>
                {
                    var innerDisposables = new CompositeDisposable();
                    serialDisposable.Disposable = innerDisposables;
                    
                    foreach (var rule in rules)
                    {
                        // A rule that fails to build is logged and skipped, and the rest of the
                        // list is still wired; parts already added to innerDisposables before the
                        // failure stay there until the next list or stop.
                        try
                        {
                            var eventEmitter = _automationEventEmitterFactory
                                .FromAutomationRuleTrigger(rule.Trigger)
                                .DisposeWith(innerDisposables);
                            // Evaluators are created once per rule list, not per event, and are
                            // reused for every event the emitter raises.
                            var conditionsAndEvaluators = rule.Conditions
                                .Select(c => new { Evaluator = _automationRuleConditionEvaluatorFactory.FromAutomationRuleCondition(c).DisposeWith(innerDisposables), Condition = c})
                                .ToList();
                            var actionTypeAndAction = new { ActionType = rule.Action, Action = _automationActionFactory.FromAutomationRuleAction(rule.Action, _semaphore)};

                            // Events raised while the daemon is not in the Running state are
                            // dropped before any condition is checked.
                            eventEmitter.EventObservable.Where(e => CurrentState == DaemonState.Running)
                                .Subscribe(e =>
                                {
                                    Logger.LazyLog(LogLevel.Debug, () => $"Automation rule [{rule.Id}] triggered.");

                                    var logStringBuilder = new StringBuilder();
                                    logStringBuilder.Append($"Evaluating conditions for rule [{rule.Id}]");
                                    
                                    // All stops at the first condition that is unfulfilled or
                                    // throws, so later conditions are neither evaluated nor
                                    // logged; with no conditions the result is true and the action
                                    // runs on every event.
                                    var ruleAllConditionsAreFulfilled = conditionsAndEvaluators.All(x =>
                                    {
                                        try
                                        {   
                                            var fulfilled = x.Evaluator.Evaluate(e);
                                            var conditionDescription = fulfilled ? "fulfilled" : "unfulfilled";
                                            logStringBuilder.AppendLine($"\t- Condition [{x.Condition.GetType().Name}] -> {conditionDescription}.");
                                            return fulfilled;
                                        }
                                        catch (Exception ex)
                                        {
                                            // An evaluator that throws counts as unfulfilled, so
                                            // that condition blocks the action without ending the
                                            // event subscription.
                                            logStringBuilder.AppendLine($"\t- Condition [{x.Condition.GetType().Name}] could not be evaluated:\n{ex}");
                                            return false;
                                        }
                                    });
                                    var fulfilledDescription = ruleAllConditionsAreFulfilled ? "fulfilled" : "unfulfilled";
                                    logStringBuilder.AppendLine($"--> Conditions for rule [{rule.Id}] --> {fulfilledDescription}");
                                    // Passing ToString as the delegate defers producing the final
                                    // message string until the logger asks for it.
                                    Logger.LazyLog(LogLevel.Debug, logStringBuilder.ToString);
                                    
                                    if (!ruleAllConditionsAreFulfilled)
                                    {
                                        return;
                                    }

                                    // Action failures are only logged at debug level and do not
                                    // end the subscription, so the rule keeps firing on later
                                    // events.
                                    try
                                    {
                                        actionTypeAndAction.Action.Invoke(e, rule);
                                        Logger.LazyLog(LogLevel.Debug, () => $"Automation rule [{rule.Id}] action [{actionTypeAndAction.Action}] has been executed with automation action [{actionTypeAndAction.Action.GetType().Name}].");
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.LazyLog(LogLevel.Debug, () => $"Automation rule [{rule.Id}] action [{actionTypeAndAction.Action}] could not be executed by automation action [{actionTypeAndAction.Action.GetType().Name}].\n{ex}");
                                    }
                                })
                                .DisposeWith(innerDisposables);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"Failed to build executor for automation rule [{rule.Id}].\n{ex}");
                        }
                    }
                    
                    tcs.TrySetResult(null);
                })
                .DisposeWith(_disposables);

            Logger.Debug($"[{GetType().Name}] Automation daemon started.");
            return tcs.Task;
        }

        protected override Task StopAsyncInternal()
        {
            // Clear disposes the rule-list subscription and the SerialDisposable, tearing down
            // every rule's wiring, but leaves the composite usable so a later start can add to it
            // again.
            _disposables.Clear();
            Logger.Debug("Automation daemon stopped.");
            return Task.CompletedTask;
        }
    }
}
