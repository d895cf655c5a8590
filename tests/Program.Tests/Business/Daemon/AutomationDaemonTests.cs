/*
 * Checks that AutomationDaemon runs a rule's action only for events that satisfy the rule's
 * conditions. The rule service supplies one rule, and the emitter factory hands out an emitter
 * backed by a Subject that the test pushes into. The evaluator factory builds a real
 * issue-template evaluator, and the action factory returns a recorder.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Business.Contract.Model.AutomationRule;
using Business.Contract.Model.AutomationRule.Condition;
using Business.Contract.Model.Issue;
using Business.Contract.Service.AutomationRule;
using Business.Daemon.Automation;
using Business.Daemon.Automation.Action;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.EventEmitter.EventArgument;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Program.Tests.Business.Contract;
using Xunit;

namespace Program.Tests.Business.Daemon
{
    public class AutomationDaemonTests
    {
        [Fact]
        public async Task A_rule_runs_its_action_only_when_its_condition_holds()
        {
            var events = new Subject<AutomationEventArgument>();
            // The condition accepts only issues whose template code is "SAF".
            var condition = Fake.Of<IIssueTemplateTypeAutomationRuleCondition>((nameof(IIssueTemplateTypeAutomationRuleCondition.IssueTemplateCodes), new HashSet<string> { "SAF" }));
            var rule = Fake.Of<IAutomationRule>((nameof(IAutomationRule.Id), "r1"), (nameof(IAutomationRule.Conditions), new IAutomationRuleCondition[] { condition }));
            var action = new RecordingAction();
            // The fake factories return the same object whatever trigger or action they are given.
            var daemon = new AutomationDaemon(new NullLogger(),
                Fake.Of<IAutomationRuleService>((nameof(IAutomationRuleService.GetAutomationRules), Observable.Return<IEnumerable<IAutomationRule>>(new[] { rule }))),
                Fake.Of<IAutomationEventEmitterFactory>((nameof(IAutomationEventEmitterFactory.FromAutomationRuleTrigger), Fake.Of<IAutomationEventEmitter>((nameof(IAutomationEventEmitter.EventObservable), events)))),
                new AutomationRuleConditionEvaluatorFactory(_ => null, _ => null, _ => null, _ => null, _ => null, _ => null,
                    c => new IssueTemplateTypeAutomationRuleConditionEvaluator(new NullLogger(), c), _ => null),
                Fake.Of<IAutomationActionFactory>((nameof(IAutomationActionFactory.FromAutomationRuleAction), action)));

            // Started before any event is pushed, because a Subject does not replay earlier
            // values.
            await daemon.StartAsync();
            events.OnNext(new IssueCreatedTypeAutomationEventArgument(Issue("SAF")));
            // A "QA" issue fails the condition, so the rule is recorded only once.
            events.OnNext(new IssueCreatedTypeAutomationEventArgument(Issue("QA")));

            // The check follows OnNext directly, so the action must have run by the time OnNext
            // returns. Only Invoke records anything, so the daemon must call the synchronous
            // method.
            Assert.Equal(new[] { rule }, action.Rules);
        }

        /// <summary>
        /// An issue whose template carries the given code; every other member answers a default.
        /// </summary>
        private static IIssue Issue(string templateCode)
            => Fake.Of<IIssue>((nameof(IIssue.IssueTemplate), Fake.Of<IIssueTemplate>((nameof(IIssueTemplate.Code), templateCode))));

        private class RecordingAction : IAutomationAction
        {
            public List<IAutomationRule> Rules { get; } = new List<IAutomationRule>();
            public void Invoke(AutomationEventArgument eventArg, IAutomationRule automationRule) => Rules.Add(automationRule);
            public Task InvokeAsync(AutomationEventArgument eventArg, IAutomationRule automationRule) => Task.CompletedTask;
        }
    }
}
