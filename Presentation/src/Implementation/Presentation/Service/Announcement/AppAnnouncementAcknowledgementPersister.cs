/*
 * Records which app announcements were acknowledged and filters them out of later announcement
 * lists. The acknowledged ids are kept as one JSON string array under a single storage key.
 * Acknowledging merges the new ids into the stored ones, and the query drops any announcement
 * whose id is in that set.
 */
using Common.Contract.Storage;
using Newtonsoft.Json;
using Presentation.Contract.Provider;
using Presentation.Contract.Service.Announcement;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.Service.Announcement
{
    public class AppAnnouncementAcknowledgementPersister : IAppAnnouncementAcknowledgementPersister
    {
        /// <summary>
        /// The storage entry under this key holds a JSON array of announcement ids.
        /// </summary>
        const string _appAnnouncementAcknowledgementStorageKey = "AppAnnouncementAcknowledgementStorageKey";

        readonly IAppAnnouncementProvider _appAnnouncementProvider;
        readonly IStorageService<string, string> _storageService;

        public AppAnnouncementAcknowledgementPersister(

            IAppAnnouncementProvider appAnnouncementProvider,
            IStorageService<string, string> storageService)
        {
            _appAnnouncementProvider = appAnnouncementProvider;
            _storageService = storageService;
        }

        public async Task AcknowledgedAppAnnouncementsAsync(IEnumerable<IAppAnnouncement> announcements)
        {
            var acknowledgedAnnouncementIds = new string[0];

            // With no stored entry, the merge starts from an empty array.
            if (await _storageService.ContainsAsync(_appAnnouncementAcknowledgementStorageKey))
            {
                acknowledgedAnnouncementIds = JsonConvert.DeserializeObject<string[]>(await _storageService.RestoreAsync(_appAnnouncementAcknowledgementStorageKey));

                // The old entry is removed and then saved again below with the merged ids.
                await _storageService.RemoveAsync(_appAnnouncementAcknowledgementStorageKey);
            }


            // New ids come first and Distinct keeps the first copy: stored ["a","b"] plus
            // acknowledged ["b","c"] gives ["b","c","a"].
            acknowledgedAnnouncementIds = announcements.Select(a => a.Id).Concat(acknowledgedAnnouncementIds).Distinct().ToArray();
            await _storageService.SaveAsync(_appAnnouncementAcknowledgementStorageKey, JsonConvert.SerializeObject(acknowledgedAnnouncementIds));
        }

        public async Task<IEnumerable<IAppAnnouncement>> GetUnacknowledgedAppAnnouncementsAsync()
        {
            var allAnnouncements = await _appAnnouncementProvider.GetAnnouncementsAsync();

            // Nothing stored yet means no announcement has been acknowledged, so all are returned.
            if (!await _storageService.ContainsAsync(_appAnnouncementAcknowledgementStorageKey))
            {
                return allAnnouncements;
            }

            try
            {
                // If the stored text cannot be deserialized, or holds a JSON null that makes the
                // HashSet constructor throw, the catch below returns every announcement.
                var acknowledgedAnnouncementIdHashSet = new HashSet<string>(JsonConvert.DeserializeObject<string[]>(await _storageService.RestoreAsync(_appAnnouncementAcknowledgementStorageKey)));
                // ToList runs the filter now, inside the try block, not later when the caller
                // enumerates.
                return allAnnouncements.Where(a => acknowledgedAnnouncementIdHashSet.Contains(a.Id) == false).ToList();
            }
#pragma warning disable RECS0022
            catch
#pragma warning restore RECS0022
            {
                return allAnnouncements;
            }
        }
    }
}
