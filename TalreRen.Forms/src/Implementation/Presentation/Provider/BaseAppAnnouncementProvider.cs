/*
 * Turns raw announcement records from a subclass into IAppAnnouncement objects localized for the
 * culture manager's current culture. Subclasses supply the records through
 * GetAnnouncementsJsonMapperAsync. GetAnnouncementsAsync maps each record through ToAbstraction,
 * which parses the announcement type and picks a title and description from per-culture
 * dictionaries with GetLocalizedString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;

using Presentation.Contract.Manager;
using System.Globalization;
using Presentation.Contract.Provider;

using Newtonsoft.Json;
using System.Reactive;
using ReactiveUI;

namespace TalreRen.Forms.Implementation.Presentation.Provider
{
    /// <summary>
    /// Provider of IAppAnnoucement data contract
    /// </summary>
    public abstract class BaseAppAnnouncementProvider : IAppAnnouncementProvider
    {
        #region Attributes

        private readonly ICultureManager _cultureManager;

        #endregion

        #region Abstract property

        /// <summary>
        /// Source of raw records for GetAnnouncementsAsync; the result is enumerated directly, so
        /// it must not be null.
        /// </summary>
        protected abstract Task<IEnumerable<AppAnnouncementJsonMapper>> GetAnnouncementsJsonMapperAsync();

        #endregion

        #region Constructor

        protected BaseAppAnnouncementProvider(
            ICultureManager cultureManager
            )
        {
            cultureManager.AssertNotNull(nameof(cultureManager));

            _cultureManager = cultureManager;
        }

        #endregion

        #region IAppAnnouncementProvider

        public async Task<IEnumerable<IAppAnnouncement>> GetAnnouncementsAsync()
        {
            var announcementJsonMapper = await GetAnnouncementsJsonMapperAsync();

            if(!announcementJsonMapper.Any())
            {
                return Enumerable.Empty<IAppAnnouncement>();
            }

            // The culture is read once, so every announcement in one call is localized against the
            // same culture.
            var currentCulture = _cultureManager.CurrentCulture;

            // ToList builds the results now, so later culture changes do not affect the returned
            // list.
            return announcementJsonMapper.Select(m => ToAbstraction(m, currentCulture)).ToList();
        }

        #endregion

        #region Utils

        private static IAppAnnouncement ToAbstraction(AppAnnouncementJsonMapper jsonMapper, CultureInfo currentCulture)
        {
            // The match ignores case; an unknown or null type string leaves announcementType at
            // the enum's default value instead of throwing.
            Enum.TryParse(jsonMapper.AnnouncementType, true, out AnnouncementType announcementType);

            return new AppAnnouncement
            {
                Id = jsonMapper.Id,
                Title = GetLocalizedString(jsonMapper.LocalizedTitle, currentCulture),
                Description = GetLocalizedString(jsonMapper.LocalizedDescription, currentCulture),
                AnnouncementType = announcementType
            };
        }

        /// <summary>
        /// Returns the value whose key builds a CultureInfo equal to the current one. Equality is
        /// exact, so a "fr" key does not match a current culture of "fr-FR". If no key matches, the
        /// first entry's value is returned, and an empty dictionary yields the empty string.
        /// </summary>
        private static string GetLocalizedString(IDictionary<string, string> localizationDic, CultureInfo currentCulture)
        {
            if (localizationDic == null)
            {
                return string.Empty;
            }

            foreach
                (
                    var (cultureIdentifier, localizedState) 
                    in
                    localizationDic
                )
            {
                try
                {
                    var cultureInfo = new CultureInfo(cultureIdentifier);
                    if(cultureInfo.Equals(currentCulture))
                    {
                        return localizedState;
                    }
                }
                catch { }
            }

            return localizationDic?.FirstOrDefault().Value ?? string.Empty;
        }

        #endregion

        /// <summary>
        /// Shape of one JSON announcement; the localized fields map culture names to text.
        /// </summary>
        public class AppAnnouncementJsonMapper
        {
            [JsonProperty("id")]
            public string Id { get; set; }

            [JsonProperty("localizedTitle")]
            public IDictionary<string, string> LocalizedTitle { get; set; }

            [JsonProperty("localizedDescription")]
            public IDictionary<string, string> LocalizedDescription { get; set; }

            [JsonProperty("announcementType")]
            public string AnnouncementType { get; set; }
        }

        class AppAnnouncement : IAppAnnouncement
        {
            public string Id { get; set; }
            public string Title { get; set; }
            public string Description { get; set; }
            public AnnouncementType AnnouncementType { get; set; }
        }
    }
}
