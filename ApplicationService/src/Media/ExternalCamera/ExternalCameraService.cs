/*
 * Gathers external cameras from every registered discovery service and publishes them as a stream
 * of growing snapshots. All services are started at once when GetExternalCameras is called, not
 * when someone subscribes. Each finished discovery appends its cameras to a shared list under a
 * semaphore and pushes a copy of the list. When every discovery has finished, the stream
 * completes.
 */
namespace ApplicationService.Media.ExternalCamera
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading;
    using System.Threading.Tasks;
    using ApplicationService.Contract.Media.ExternalCamera;
    using Common.Extension;

    public class ExternalCameraService : IExternalCameraService
    {
        private readonly IEnumerable<IExternalCameraDiscoveryService> _externalCameraDiscoveryServices;

        public ExternalCameraService(IEnumerable<IExternalCameraDiscoveryService> externalCameraDiscoveryServices)
        {
            externalCameraDiscoveryServices.AssertNotNull(nameof(externalCameraDiscoveryServices));
            _externalCameraDiscoveryServices = externalCameraDiscoveryServices;
        }

        public IObservable<IEnumerable<IExternalCamera>> GetExternalCameras()
        {
            List<IExternalCamera> cameras = new List<IExternalCamera>();

            // Serialises the appends and the emission, because continuations from different
            // services may run concurrently on the shared list.
            var semaphore = new SemaphoreSlim(1);
            // Starts with null so late subscribers get the latest snapshot replayed, while the
            // null placeholder itself is filtered out on return.
            var cameraSubject =
                new BehaviorSubject<IEnumerable<IExternalCamera>>(null);
            Task.WhenAll(_externalCameraDiscoveryServices.Select(s => s.DiscoverAsync().ContinueWith(
                async t =>
                {
                    // A failed or cancelled discovery is skipped and contributes no cameras; the
                    // others still emit.
                    if (t.IsCanceled || t.IsFaulted)
                    {
                        return;
                    }

                    try
                    {
                        await semaphore.WaitAsync();
                        foreach (var camera in t.Result)
                        {
                            cameras.Add(camera);
                        }

                        // Emits a copy, so later appends never change a snapshot already
                        // delivered, e.g. services yielding 2 then 1 cameras produce lists of 2
                        // and then 3.
                        cameraSubject.OnNext(cameras.ToList());
                    }
                    finally
                    {
                        semaphore.Release();
                    }
                }).Unwrap())).ContinueWith(_ => cameraSubject.OnCompleted());

            return
                cameraSubject.Where(x => x != null);
        }
    }
}
