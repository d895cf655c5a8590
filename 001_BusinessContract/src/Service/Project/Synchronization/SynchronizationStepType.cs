namespace Business.Contract.Service.Project.Synchronization
{
    /// <summary>
    /// None is the default and stands for no current step.
    /// </summary>
    public enum SynchronizationStepType
    {
        None,

        Initialization,

        CreateBackup,

        SessionInitialization,

        UploadData,

        UploadResources,

        DownloadData,

        DownloadResource,

        ExtractResource,

        Restore,

        DataProjection
    }
}
