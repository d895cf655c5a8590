namespace Business.Contract.Service.Project
{
    /// <summary>
    /// Local data states. NotDownloaded is the zero default.
    /// </summary>
    public enum ProjectLocalDataStatus
    {
        NotDownloaded,
        SynchronizationInterrupted,
        Downloaded
    }
}
