using System.Collections.Generic;
using System.Threading.Tasks;

namespace ApplicationService.Analytics.Contract.Service
{
    /// <summary>
    /// Sends usage events to an analytics backend.
    /// </summary>
    public interface IAnalyticsService
    {
        bool IsEnabled { get; }

        Task InitAsync(bool isEnabled);

        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void SetUserId(string userId);
    }
}
