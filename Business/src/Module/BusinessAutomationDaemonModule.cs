/*
 * Wires the automation daemon into the Autofac container. The factories for event emitters,
 * condition evaluators and actions, the four creation observers and the four event emitters are
 * single shared instances. Each condition evaluator, each action and the daemon itself use
 * Autofac's default lifetime, so every resolve builds a new object. Each creation observer is
 * built by a lambda from the task-pool scheduler of the resolved ISchedulerProvider. Each observer
 * is exposed under both an observer interface and a listener interface, so the listener that is
 * told about created entities and the observer that consumers watch are one object.
 */
using Autofac;
using Business.Contract.Daemon.Automation;
using Business.Daemon.Automation;
using Business.Daemon.Automation.Action;
using Business.Daemon.Automation.Action.Contract;
using Business.Daemon.Automation.EntityCreationObserver;
using Business.Daemon.Automation.EventEmitter;
using Business.Daemon.Automation.EventEmitter.Contract;
using Business.Daemon.Automation.RuleConditionEvaluator;
using Business.Daemon.Automation.RuleConditionEvaluator.Contract;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Listener;

namespace Business.Module
{
    public class BusinessAutomationDaemonModule : Autofac.Module
    {
        /// <summary>
        /// Autofac calls this to collect the module's registrations. Their order only matters where
        /// two registrations share a service, and none in this module do.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // SingleInstance means one object serves every consumer for the container's lifetime,
            // so any state a factory holds is shared by all of them.
            builder
                .RegisterType<AutomationEventEmitterFactory>()
                .As<IAutomationEventEmitterFactory>()
                .SingleInstance();

            builder
                .RegisterType<AutomationRuleConditionEvaluatorFactory>()
                .As<IAutomationRuleConditionEvaluatorFactory>()
                .SingleInstance();

            builder
                .RegisterType<AutomationActionFactory>()
                .As<IAutomationActionFactory>()
                .SingleInstance();

            // The lambda runs on the first resolve of either interface. Because the registration
            // is SingleInstance, IEntityCreationObserver<IForm> and IEntityCreatedListener<IForm>
            // both resolve to this same object, and that is what links the listener side to the
            // observer side. ISchedulerProvider must be resolvable from the same container, or
            // this resolve fails.
            builder
                .Register(c => new AutomationTriggerCreationObserver<Contract.Model.Form.IForm>(c.Resolve<ISchedulerProvider>().TaskPoolScheduler))
                .As<IEntityCreationObserver<Contract.Model.Form.IForm>>()
                .As<IEntityCreatedListener<Contract.Model.Form.IForm>>()
                .SingleInstance();

            // The same pattern follows for IFormStatusHistory, IIssue and IIssueStatusHistory.
            // Each closed generic type is a separate service, so every entity type gets its own
            // observer and scheduler reference.
            builder
                .Register(c => new AutomationTriggerCreationObserver<Contract.Model.Form.FormStatus.IFormStatusHistory>(c.Resolve<ISchedulerProvider>().TaskPoolScheduler))
                .As<IEntityCreationObserver<Contract.Model.Form.FormStatus.IFormStatusHistory>>()
                .As<IEntityCreatedListener<Contract.Model.Form.FormStatus.IFormStatusHistory>>()
                .SingleInstance();

            builder
                .Register(c => new AutomationTriggerCreationObserver<Contract.Model.Issue.IIssue>(c.Resolve<ISchedulerProvider>().TaskPoolScheduler))
                .As<IEntityCreationObserver<Contract.Model.Issue.IIssue>>()
                .As<IEntityCreatedListener<Contract.Model.Issue.IIssue>>()
                .SingleInstance();

            builder
                .Register(c => new AutomationTriggerCreationObserver<Contract.Model.Issue.Status.IIssueStatusHistory>(c.Resolve<ISchedulerProvider>().TaskPoolScheduler))
                .As<IEntityCreationObserver<Contract.Model.Issue.Status.IIssueStatusHistory>>()
                .As<IEntityCreatedListener<Contract.Model.Issue.Status.IIssueStatusHistory>>()
                .SingleInstance();

            // The emitters are singletons too, so every resolve of an emitter interface returns
            // the same instance for the container's lifetime.
            builder
                .RegisterType<FormCreatedTypeAutomationEventEmitter>()
                .As<IFormCreatedTypeAutomationEventEmitter>()
                .SingleInstance();

            builder
                .RegisterType<FormStatusChangedTypeAutomationEventEmitter>()
                .As<IFormStatusChangedTypeAutomationEventEmitter>()
                .SingleInstance();

            builder
                .RegisterType<IssueCreatedTypeAutomationEventEmitter>()
                .As<IIssueCreatedTypeAutomationEventEmitter>()
                .SingleInstance();

            builder
                .RegisterType<IssueStatusChangedTypeAutomationEventEmitter>()
                .As<IIssueStatusChangedTypeAutomationEventEmitter>()
                .SingleInstance();

            // No lifetime is given, so each resolve of an evaluator interface creates a fresh
            // evaluator. There is one registration per condition interface, eight in all, and a
            // condition interface without a registration cannot be resolved.
            builder
                .RegisterType<FormDataTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IFormDataTypeAutomationRuleCondition>>();

            builder
                .RegisterType<FormProfileTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IFormProfileTypeAutomationRuleCondition>>();

            builder
                .RegisterType<FormTemplateTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IFormTemplateTypeAutomationRuleCondition>>();

            builder
                .RegisterType<FormStatusTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IFormStatusTypeAutomationRuleCondition>>();

            builder
                .RegisterType<IssueDataTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IIssueDataTypeAutomationRuleCondition>>();

            builder
                .RegisterType<IssueProfileTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IIssueProfileTypeAutomationRuleCondition>>();

            builder
                .RegisterType<IssueTemplateTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IIssueTemplateTypeAutomationRuleCondition>>();

            builder
                .RegisterType<IssueStatusTypeAutomationRuleConditionEvaluator>()
                .As<IAutomationRuleConditionEvaluator<Contract.Model.AutomationRule.Condition.IIssueStatusTypeAutomationRuleCondition>>();

            // The actions are also per-dependency, with six registrations: three for forms and
            // three for issues, one per action interface.
            builder
                .RegisterType<AssignFormAutomationAction>()
                .As<IAssignFormAutomationAction>();

            builder
                .RegisterType<ChangeFormControllerAutomationAction>()
                .As<IChangeFormControllerAutomationAction>();

            builder
                .RegisterType<EditFormAutomationAction>()
                .As<IEditFormAutomationAction>();

            builder
                .RegisterType<AssignIssueAutomationAction>()
                .As<IAssignIssueAutomationAction>();

            builder
                .RegisterType<ChangeIssueControllerAutomationAction>()
                .As<IChangeIssueControllerAutomationAction>();

            builder
                .RegisterType<EditIssueAutomationAction>()
                .As<IEditIssueAutomationAction>();

            // Resolving IAutomationDaemon twice yields two separate daemons, but the singleton
            // factories, observers and emitters registered above are the same objects for both.
            builder
                .RegisterType<AutomationDaemon>()
                .As<IAutomationDaemon>();
        }
    }
}
