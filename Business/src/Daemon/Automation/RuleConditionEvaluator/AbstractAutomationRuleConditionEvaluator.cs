/*
 * Base for condition evaluators. It stores the condition, a logger and a CompositeDisposable that
 * subclasses fill and that Dispose releases. Evaluate and EvaluateAsync each default to calling
 * the other, so a subclass supplies its check by overriding one of them, and callers may then use
 * either form.
 */
using Business.Contract.Model.AutomationRule.Condition;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator.Contract;
using Common.Contract.Logger;
using Common.Extension;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace Business.Daemon.Automation.RuleConditionEvaluator
{
    internal abstract class AbstractAutomationRuleConditionEvaluator<TCondition> : IAutomationRuleConditionEvaluator<TCondition>
        where TCondition : IAutomationRuleCondition
    {
        public TCondition AutomationRuleCondition { get; }
        protected ILogger Logger { get; }
        protected CompositeDisposable Disposables { get; }

        public AbstractAutomationRuleConditionEvaluator(
            ILogger logger,
            TCondition automationRuleCondition)
        {
            logger.AssertNotNull(nameof(logger));

            Logger = logger;
            AutomationRuleCondition = automationRuleCondition;
            Disposables = new CompositeDisposable();
        }
        
        public virtual bool Evaluate(AutomationEventArgument eventArg)
        {
            // Runs the async path on the thread pool and blocks on Result, so the caller waits for
            // the outcome and any exception surfaces wrapped in an AggregateException.
            return Task.Run(async () => await EvaluateAsync(eventArg)).Result;
        }

        public virtual Task<bool> EvaluateAsync(AutomationEventArgument eventArg)
        {
            return Task.FromResult(Evaluate(eventArg));
        }

        public void Dispose()
        {
            // Skips disposal when the composite is already disposed, so Dispose can be called more
            // than once.
            if (Disposables.IsDisposed == false)
            {
                Disposables.Dispose();
            }
        }
        
        internal class UnsupportedEventArgumentException : System.Exception
        { }
    }
}
