namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IEditFormAutomationAction : IAutomationAction
    {
    }
}
