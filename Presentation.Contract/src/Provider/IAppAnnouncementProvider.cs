/*
 * Fetches app announcements asynchronously. Each has an id, title, description and a type, which
 * ranges from new feature through information and warning to critical.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Provider
{
    public enum AnnouncementType
    {
        Unknown,
        NewFeature,
        Information,
        Warning,
        Critical,
    }

    public interface IAppAnnouncement
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        AnnouncementType AnnouncementType { get; }
    }

    public interface IAppAnnouncementProvider
    {
        Task<IEnumerable<IAppAnnouncement>> GetAnnouncementsAsync();
    }
}
