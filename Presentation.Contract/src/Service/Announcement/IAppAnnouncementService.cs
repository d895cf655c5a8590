using System.Threading.Tasks;

namespace Presentation.Contract.Service.Announcement
{
    /// <summary>
    /// This interface declares methods for accessing and reviewing announcements.
    /// </summary>
    public interface IAppAnnouncementService
    {
        /// <summary>
        /// Returns a task(<see cref="Task" />) that indicates whether the app announcements should be reviewed.
        /// </summary>
        /// <returns><see cref="Task" /> that indicates whether the app announcements should be reviewed.
        /// <list type="bullet">
        /// <item>
        /// <description><see langword="true" />: announcements should be reviewed</description>
        /// </item>
        /// <item>
        /// <description><see langword="false" />: announcements should not be reviewed</description>
        /// </item>
        /// </list></returns>
        Task<bool> ShouldReviewAnnouncementsAsync();

        /// <summary>
        /// Reviews and presents announcements.
        /// </summary>
        Task ReviewAnnouncementsAsync();

        /// <summary>
        /// Returns the announcement left for this launch and removes it, so it is returned once.
        /// </summary>
        Task<AppAnnouncement> GetAndRemoveAppAnnouncementAsync();
    }
}
