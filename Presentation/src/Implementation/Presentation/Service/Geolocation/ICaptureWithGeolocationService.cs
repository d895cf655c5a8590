/*
 * Runs a capture task together with geolocation. The caller passes a factory that receives a
 * CancellationToken supplied by the service, and gets back the capture result paired with the
 * geolocation result.
 */
namespace Presentation.Implementation.Presentation.Service.Geolocation
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using global::Presentation.Contract.Service;
    using global::Presentation.Contract.Service.Geolocation;

    public interface ICaptureWithGeolocationService
    {
        Task<(TResult result, IResultWithGeolocation geolocationResult)> CaptureAsync<TResult>(
            Func<CancellationToken, Task<TResult>> capturingTaskFactory,
            ICaptureWithGeolocationConfiguration captureWithGeolocationConfiguration);
    }
}
