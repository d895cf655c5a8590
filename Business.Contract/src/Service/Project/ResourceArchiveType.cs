namespace Business.Contract.Service.Project
{
    /// <summary>
    /// Which resources an archive holds. Full is zero, though archiving defaults to
    /// NotSynchronized.
    /// </summary>
    public enum ResourceArchiveType
    {
        Full,
        NotSynchronized
    }
}
