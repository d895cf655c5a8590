/*
 * Delegate through which the announcement list view model loads its announcements asynchronously.
 */
namespace Presentation.ViewModel.Announcement
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Presentation.Contract.Provider;

    public interface IAnnouncementListViewModelDelegate
    {
        Task<IEnumerable<IAppAnnouncement>> GetAnnouncementsAsync();
    }
}
