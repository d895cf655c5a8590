namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IAssignIssueAutomationAction : IAutomationAction
    {
    }
}
