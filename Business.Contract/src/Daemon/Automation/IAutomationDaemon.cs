namespace Business.Contract.Daemon.Automation
{
    /// <summary>
    /// Daemon that runs the project's automation rules while it is started.
    /// </summary>
    public interface IAutomationDaemon : IDaemon
    {
    }
}
