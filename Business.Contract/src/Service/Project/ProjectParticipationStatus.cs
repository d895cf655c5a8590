namespace Business.Contract.Service.Project
{
    /// <summary>
    /// Participation state of a project. Participated is the zero default.
    /// </summary>
    public enum ProjectParticipationStatus
    {
        Participated,
        Revoked
    }
}
