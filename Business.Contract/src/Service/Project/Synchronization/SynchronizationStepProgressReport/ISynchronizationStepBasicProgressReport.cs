namespace Business.Contract.Service.Project.Synchronization.SynchronizationStepProgressReport
{
    /// <summary>
    /// Extra progress information of the current synchronization step; each kind of step derives from it.
    /// </summary>
    public interface ISynchronizationStepBasicProgressReport
    {
    }
}
