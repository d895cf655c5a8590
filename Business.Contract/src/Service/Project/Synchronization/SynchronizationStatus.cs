namespace Business.Contract.Service.Project.Synchronization
{
    /// <summary>
    /// Synchronization life cycle. Success splits into perfect and with non-critical errors.
    /// </summary>
    public enum SynchronizationStatus
    {
        NotStarted,
        Running,
        SucceededPerfectly,
        SucceededWithNonCriticalErrors,
        Faulted,
        Cancelled
    }
}
