/*
 * Forwards each crash-reporting call to every inner service, keeping the order of the sequence
 * given to the constructor. IsEnabled and HasCrashedInLastSessionAsync both combine the inner
 * answers with "any", so an empty set yields false. InitAsync passes all its arguments unchanged
 * to each service, including null delegates, and runs the calls concurrently. The remaining calls
 * loop synchronously, so an exception from one service skips the services after it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Crash.Contract;
using ApplicationService.Crash.Contract.Service;

namespace Presentation.Implementation.ApplicationService.Crash.Service
{
    /// <inheritdoc />
    public class CompositeCrashReportingService : ICrashReportingService
    {
        /// <summary>
        /// Declared as IEnumerable but assigned a materialised list, so repeated Any and Select
        /// calls do not re-enumerate the caller's sequence.
        /// </summary>
        private readonly IEnumerable<ICrashReportingService> _innerServices;

        /// <inheritdoc cref="ICrashReportingService" />
        public CompositeCrashReportingService(IEnumerable<ICrashReportingService> innerServices)
        {
            _innerServices = innerServices.ToList();
        }

        /// <inheritdoc />
        public bool IsEnabled => _innerServices.Any(s => s.IsEnabled);

        /// <inheritdoc />
        public void GenerateTestCrash()
        {
            foreach (var service in _innerServices)
            {
                service.GenerateTestCrash();
            }
        }

        /// <inheritdoc />
        public async Task<bool> HasCrashedInLastSessionAsync()
        {
            // Queries all services concurrently and waits for every answer, then ORs the results.
            // For example, inner answers [false, true] give true.
            return (await Task.WhenAll(_innerServices.Select(s => s.HasCrashedInLastSessionAsync()))).Any(hasCrashed => hasCrashed);
        }

        /// <inheritdoc />
        public Task InitAsync(
            bool isEnabled = true,
            HandlingDelegate handlingDelegate = null,
            MetaDataAttachmentDelegate attachmentDelegate = null,
            LastLogProviderDelegate lastLogProviderDelegate = null,
            CurrentLogProviderDelegate currentLogProviderDelegate = null)
        {
            // The task completes only after every inner initialisation has completed.
            return Task.WhenAll(_innerServices.Select(s => s.InitAsync(isEnabled, handlingDelegate, attachmentDelegate, lastLogProviderDelegate, currentLogProviderDelegate)));
        }

        /// <inheritdoc />
        public void SetUserId(string userId)
        {
            foreach (var service in _innerServices)
            {
                service.SetUserId(userId);
            }
        }

        /// <inheritdoc />
        public void TrackError(IErrorInfo errorInfo)
        {
            // Each error goes to every service in turn.
            foreach (var service in _innerServices)
            {
                service.TrackError(errorInfo);
            }
        }
    }
}
