/*
 * Reloads automation rules for the user and project held by the synchronization context, as a
 * finalizer action run through the base class's timed ExecuteAsync. The work is delegated entirely
 * to the automation rule service.
 */
namespace Business.Implementation.Synchronization.FinalizerAction
{
    using Business.Contract.Service.AutomationRule;
    using Common.Contract.Logger;
    using Common.Extension;
    using System.Threading.Tasks;

    internal class AutomationRuleReloadSynchronizationFinalizerAction : BaseFinalizerAction
    {
        private readonly IAutomationRuleService _automationRuleService;

        public AutomationRuleReloadSynchronizationFinalizerAction(
            ILogger logger,
            IAutomationRuleService automationRuleService)
            : base(logger)
        {
            automationRuleService.AssertNotNull(nameof(automationRuleService));

            _automationRuleService = automationRuleService;
        }

        public override Task ExecuteInternalAsync(Context.IRealmSynchronizationContext realmSynchronizationContext)
        {
            realmSynchronizationContext.AssertNotNull(nameof(realmSynchronizationContext));

            Contract.Model.User.IUser user = realmSynchronizationContext.User;
            Contract.Model.Project.IProject project = realmSynchronizationContext.Project;

            // The service's task is returned without being awaited here, so the base class's
            // await, and its timing scope, covers the whole reload.
            return _automationRuleService.ReloadAutomationRulesAsync(user, project, true);
        }
    }
}
