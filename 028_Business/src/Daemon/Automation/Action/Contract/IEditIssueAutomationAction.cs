namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IEditIssueAutomationAction : IAutomationAction
    {
    }
}
