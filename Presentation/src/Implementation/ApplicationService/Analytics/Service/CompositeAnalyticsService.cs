/*
 * Fans each analytics call out to a fixed set of inner services, in the order they were supplied.
 * IsEnabled is true when at least one inner service is enabled, so an empty set reports false.
 * Initialisation runs on all services at once, while event and user-id calls go to them one after
 * another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Analytics.Contract.Service;

namespace Presentation.Implementation.ApplicationService.Analytics.Service
{
    /// <inheritdoc />
    public class CompositeAnalyticsService : IAnalyticsService
    {
        private readonly List<IAnalyticsService> _innerServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeAnalyticsService"/> class.
        /// </summary>
        /// <param name="innerServices">The inner services.</param>
        public CompositeAnalyticsService(IEnumerable<IAnalyticsService> innerServices)
        {
            // Copied once, so the source sequence is enumerated a single time and later changes to
            // it have no effect.
            _innerServices = innerServices.ToList();
        }

        /// <inheritdoc />
        public bool IsEnabled => _innerServices.Any(s => s.IsEnabled);

        /// <inheritdoc />
        public Task InitAsync(bool isEnabled)
        {
            // Every inner InitAsync is started before any is awaited, and the returned task
            // completes only when all have finished.
            return Task.WhenAll(_innerServices.Select(s => s.InitAsync(isEnabled)));
        }

        /// <inheritdoc />
        public void LogEvent(string eventId, IDictionary<string, string> parameters)
        {
            // Runs in sequence, so an exception from one service stops the event reaching the
            // services after it.
            foreach (var service in _innerServices)
            {
                service.LogEvent(eventId, parameters);
            }
        }

        /// <inheritdoc />
        public void SetUserId(string userId)
        {
            foreach (var service in _innerServices)
            {
                service.SetUserId(userId);
            }
        }
    }
}
