namespace Business.Contract.Service.Project.Synchronization
{
    /// <summary>
    /// Synchronization modes. OfflineMode is the zero default.
    /// </summary>
    public enum ProjectSynchronizationMode
    {
        OfflineMode,
        FullOnlineMode,
        BasicOnlineMode
    }
}
