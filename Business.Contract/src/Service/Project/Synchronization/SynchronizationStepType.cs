namespace Business.Contract.Service.Project.Synchronization
{
    /// <summary>
    /// None is the default and stands for no current step; the others follow the order a
    /// synchronization runs them in.
    /// </summary>
    public enum SynchronizationStepType
    {
        None,

        Initialization,

        CreateBackup,

        SessionInitialization,

        UploadResources,

        UploadData,

        DownloadData,

        DownloadResource,

        ExtractResource,

        DataProjection,

        Restore,

        Failing,

        Failed,

        Succeeding,

        Succeeded
    }
}
