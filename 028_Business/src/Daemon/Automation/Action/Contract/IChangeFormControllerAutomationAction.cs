namespace Business.Daemon.Automation.Action.Contract
{
    internal interface IChangeFormControllerAutomationAction : IAutomationAction
    {
    }
}
