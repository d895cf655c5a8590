namespace Data.RealmDatabase.Model.Synchronization
{
    /// <summary>
    /// Keys of the metadata that an attempt keeps.
    /// </summary>
    public static class RealmSynchronizationSessionAttemptMetadataProperty
    {
        public const string IsFirstSynchronizationAttempt = "isFirstSynchronizationAttempt";

        public const string IsFirstSuccessfulSynchronizationAttempt = "isFirstSuccessfulSynchronizationAttempt";
    }
}
