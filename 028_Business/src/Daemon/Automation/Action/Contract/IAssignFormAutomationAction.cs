namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IAssignFormAutomationAction : IAutomationAction
    {
    }
}
