/*
 * Takes an equirectangular photo by asking an OSC camera to stitch on the device. The flow is to
 * set the options, start the capture to get an execution id, and then poll that id's status every
 * second. In-progress statuses are reported to the caller, and the file URI of the finished photo
 * completes a TaskCompletionSource that the method awaits. API errors are converted by Intercept.
 */
namespace ApplicationService.Media.ExternalCamera.OSC
{
    using System;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using ApplicationService.Contract.Media;
    using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
    using Common.Extension;

    public class OSCEquirectangularPictureTakingEndpointService : BaseOSCEndpointService, IEquirectangularPhotoTakingEndpointService
    {
        private readonly IOSCController _oscController;

        public OSCEquirectangularPictureTakingEndpointService(IOSCController oscController)
        {
            oscController.AssertNotNull(nameof(oscController));
            _oscController = oscController;
        }

        public string Name => "OSC Equirectangular";

        public async Task<IAsyncMediaResult> TakePictureAsync(IProgress<double> captureProgress = null)
        {
            try
            {
                var taskCompletionSource = new TaskCompletionSource<IAsyncMediaResult>();
                // The initial 0 lets the caller show progress before the HTTP calls begin; 1 is
                // reported once the photo is ready.
                captureProgress?.Report(0);

                // OnDevice stitching is what makes the camera return one equirectangular image,
                // and it must be set before TakePictureAsync.
                await _oscController.SetCameraOptionsAsync(
                    new OSCCameraOptions
                    {
                        CaptureMode = CaptureMode.Image,
                        PhotoStitching = PhotoStitching.OnDevice
                    }
                );

                var executionId = await _oscController.TakePictureAsync();

                IDisposable disposable = null;

                // Polling stops only when the subscription is disposed, on a photo result or an
                // error; it is assigned before the first tick, which fires after one second.
                disposable = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(
                    async _ =>
                    {
                        try
                        {
                            var commandStatus = await _oscController.GetCommandStatusAsync(executionId);

                            switch (commandStatus)
                            {
                                // Statuses matching neither case are ignored, leaving polling
                                // running.
                                case IInProgessCommandStatus inProgessCommandStatus:
                                    captureProgress?.Report(inProgessCommandStatus.Progress);
                                    break;
                                case IPhotoResultCommandStatus photoResultCommandStatus:
                                    captureProgress?.Report(1);
                                    disposable.Dispose();
                                    // The Try variant ignores a repeat completion from an
                                    // overlapping tick, since async handlers on Interval are not
                                    // awaited between ticks.
                                    taskCompletionSource.TrySetResult(new OSCMediaResult(photoResultCommandStatus.FileUri)
                                    {
                                        MediaType = MediaType.Photo
                                    });
                                    break;
                            }
                            
                        }
                        catch (Exception e)
                        {
                            // Errors in a tick fault the task so that the awaiting caller receives
                            // them.
                            taskCompletionSource.TrySetException(this.Intercept(e));
                            disposable.Dispose();
                        }
                    }
                );

                // Waits with no time limit until polling completes the task.
                return await taskCompletionSource.Task;
            }
            catch (Exception e)
            {
                // Intercept leaves an already converted OSC exception as it is, so errors from
                // polling are not wrapped twice.
                throw this.Intercept(e);
            }
        }
    }
}
