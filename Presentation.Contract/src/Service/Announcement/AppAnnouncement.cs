namespace Presentation.Contract.Service.Announcement
{
    /// <summary>
    /// What the app announces to its next launch.
    /// </summary>
    public enum AppAnnouncement
    {
        Default,
        UserRegistered
    }
}
