/*
 * Loads the Android build's app announcements from a JSON resource embedded in this assembly and
 * feeds them to the shared base provider through its overridden hook. Reading and parsing run on a
 * thread-pool task. Any failure is logged and becomes an empty sequence, so it never reaches the
 * caller.
 */
using System;
using System.IO;
using System.Linq;
using Common.Extension;
using Newtonsoft.Json;
using Common.Contract.Logger;
using System.Threading.Tasks;
using System.Collections.Generic;
using TalreRen.Forms.Implementation.Presentation.Provider;
using Presentation.Contract.Manager;

namespace TalreRen.Forms.Droid.Implementation.Presentation.Provider
{
    public class AndroidAppAnnouncementProvider : BaseAppAnnouncementProvider
    {
        private readonly ILogger _logger;

        public AndroidAppAnnouncementProvider(ILogger logger, ICultureManager cultureManager) : base(cultureManager)
        {
            logger.AssertNotNull(nameof(logger));
            _logger = logger;
        }

        protected override async Task<IEnumerable<AppAnnouncementJsonMapper>> GetAnnouncementsJsonMapperAsync()
        {
            // Task.Run moves the synchronous stream read and JSON parse off the calling thread,
            // and the awaited result is either the parsed list or the empty fallback.
            return await Task.Run<IEnumerable<AppAnnouncementJsonMapper>>(() =>
            {
                try
                {
                    var assembly = GetType().Assembly;
                    using (Stream jsonStream = assembly.GetManifestResourceStream("TalreRen.Forms.Droid.Config.appAnnouncements.json"))  /* Make sure to use the correct resource path for your specific project preface with SolutionName.ProjectName.{restOfPath}*/
                    using (StreamReader streamReader = new StreamReader(jsonStream))
                    {
                        return JsonConvert.DeserializeObject<List<AppAnnouncementJsonMapper>>(streamReader.ReadToEnd());
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e);
                }

                // Reached only after an exception. A missing resource also ends here, because its
                // null stream makes the StreamReader constructor throw.
                return Enumerable.Empty<AppAnnouncementJsonMapper>();
            });
        }
    }
}
