/*
 * Asynchronously lists announcements that are not yet acknowledged, and records a given set of
 * announcements as acknowledged.
 */
namespace Presentation.Implementation.Presentation.Service.Announcement
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using global::Presentation.Contract.Provider;

    public interface IAppAnnouncementAcknowledgementPersister
    {
        Task<IEnumerable<IAppAnnouncement>> GetUnacknowledgedAppAnnouncementsAsync();

        Task AcknowledgedAppAnnouncementsAsync(IEnumerable<IAppAnnouncement> announcements);
    }
}
