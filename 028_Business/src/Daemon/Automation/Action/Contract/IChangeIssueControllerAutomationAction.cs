namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IChangeIssueControllerAutomationAction : IAutomationAction
    {
    }
}
