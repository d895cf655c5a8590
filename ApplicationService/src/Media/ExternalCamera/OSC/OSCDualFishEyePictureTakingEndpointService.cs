/*
 * Takes an unstitched dual fish-eye photo on an OSC camera. It sets image capture with no
 * stitching, then starts the capture and gets back an execution id. It polls the command status
 * once a second and reports progress until a photo result arrives. A TaskCompletionSource turns
 * this polling into the awaited result. Failures become OSC exceptions through Intercept.
 */
namespace ApplicationService.Media.ExternalCamera.OSC
{
    using System;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using ApplicationService.Contract.Media;
    using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
    using Common.Extension;

    public class OSCDualFishEyePictureTakingEndpointService : BaseOSCEndpointService, IDualFishEyePhotoTakingEndpointService
    {
        private readonly IOSCController _oscController;

        public OSCDualFishEyePictureTakingEndpointService(IOSCController oscController)
        {
            oscController.AssertNotNull(nameof(oscController));
            _oscController = oscController;
        }

        public string Name => "OSC Dual fish eye";

        public async Task<IAsyncMediaResult> TakePictureAsync(IProgress<double> captureProgress = null)
        {
            try
            {
                var taskCompletionSource = new TaskCompletionSource<IAsyncMediaResult>();
                // Progress runs from 0 to 1; the camera's in-progress values are passed through
                // unchanged between these two reports.
                captureProgress?.Report(0);

                // Options must be applied before the capture command, so the photo is taken
                // without stitching.
                await _oscController.SetCameraOptionsAsync(
                    new OSCCameraOptions
                    {
                        CaptureMode = CaptureMode.Image,
                        PhotoStitching = PhotoStitching.None
                    }
                );

                var executionId = await _oscController.TakePictureAsync();

                IDisposable disposable = null;

                // Interval does not wait for the async handler, so ticks may overlap; the
                // subscription is disposed on a result or an error, which stops polling.
                disposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(
                    async _ =>
                    {
                        try
                        {
                            var commandStatus = await _oscController.GetCommandStatusAsync(executionId);

                            switch (commandStatus)
                            {
                                // Any other status type is ignored and polling continues on the
                                // next tick.
                                case IInProgessCommandStatus inProgessCommandStatus:
                                    captureProgress?.Report(inProgessCommandStatus.Progress);
                                    break;
                                case IPhotoResultCommandStatus photoResultCommandStatus:
                                    captureProgress?.Report(1);
                                    disposable.Dispose();
                                    // TrySetResult is used because an overlapping tick may try to
                                    // complete the task a second time, and that second attempt
                                    // must be ignored rather than throw.
                                    taskCompletionSource.TrySetResult(new OSCMediaResult(photoResultCommandStatus.FileUri)
                                    {
                                        MediaType = MediaType.Photo
                                    });
                                    break;
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception inside a tick is passed to the awaiting caller, because
                            // it cannot propagate out of the subscription callback.
                            taskCompletionSource.TrySetException(this.Intercept(e));
                            disposable.Dispose();
                        }
                    }
                );

                // Suspends until a polling tick completes or faults the task; there is no timeout.
                return await taskCompletionSource.Task;
            }
            catch (Exception e)
            {
                // An exception that was already converted is not an ApiException, so Intercept
                // returns it unchanged here.
                throw this.Intercept(e);
            }
        }
    }
}
