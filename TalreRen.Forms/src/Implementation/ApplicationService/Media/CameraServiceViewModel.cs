/*
 * Drives a camera page: commands switch lens, flash and capture mode and press the shutter, while
 * CaptureMediaAsync gives callers a task that is completed later by OnMediaCaptured,
 * OnMediaCaptureFailed or a cancel. A caller first calls CaptureMediaAsync, or TakePictureAsync or
 * CaptureVideoAsync, to store the allowed configurations, and the commands and handlers then read
 * them. The pending TaskCompletionSource and the configuration array are the state these methods
 * share. During video recording a one-second timer keeps VideoCaptureDuration current, and an
 * optional timer stops recording at the configured maximum. Captured media comes back in a
 * disposable result that owns its stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Common.Contract;
using Common.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using NativeMedia;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using ApplicationService.Contract.Media;
using Common.EnumConverter;
using CameraView = TalreRen.Forms.Controls.CameraView;

namespace TalreRen.Forms.Implementation.ApplicationService.Media
{
    public class CameraServiceViewModel : ReactiveObject
    {
        /// <summary>
        /// Reused across calls while its capture is pending; a new one is created once the
        /// previous task has completed.
        /// </summary>
        private TaskCompletionSource<ICameraResult> _mediaCaptureTaskCompletionSource;
        /// <summary>
        /// Holds the non-null configurations from the latest CaptureMediaAsync call; it is null
        /// until that call and is read by the video command, the duration label and
        /// OnMediaCaptured.
        /// </summary>
        private ICameraCaptureConfiguration[] _cameraCaptureConfigurations;
        private readonly INavigation _navigation;
        private readonly IImageService _imageService;

        #region properties

        [Reactive]
        public CameraView CameraView { get; set; }

        public ICommand SwitchCameraCommand { get; }
        public ICommand ToggleFlashCommand { get; }
        public ReactiveCommand<CameraCaptureMode, Unit> SetCameraCaptureModeCommand { get; }
        public ICommand CancelCommand { get; }
        
        public ICameraCaptureConfiguration[] CameraCaptureConfigurations => _cameraCaptureConfigurations;

        /// <summary>
        /// True only when both a photo and a video configuration were supplied; it feeds the
        /// can-execute of SetCameraCaptureModeCommand.
        /// </summary>
        [Reactive]
        public bool CanChangeCaptureMode { get; set; }

        #endregion

        #region photo

        public ReactiveCommand<Unit, Unit> TakePhotoCommand { get; }
        #endregion

        #region video

        public ReactiveCommand<Unit, Unit> CaptureVideoCommand { get; }

        [Reactive]
        public string VideoCaptureDuration { get; private set; }
        /// <summary>
        /// Set true when recording starts and false when it stops or the video arrives; while true,
        /// mode changes are blocked and the duration ticker keeps running.
        /// </summary>
        [Reactive]
        public bool VideoCaptureInProgress { get; set; }
        #endregion
        
        public CameraServiceViewModel(
            INavigation navigation,
            IImageService imageService)
        {
            imageService.AssertNotNull(nameof(imageService));
            _navigation = navigation;
            _imageService = imageService;
            
            SwitchCameraCommand = new Command(() =>
            {
                // Flips between front and back; any option other than Front ends up as Front.
                CameraView.CameraOptions = CameraView.CameraOptions == CameraOptions.Front ? CameraOptions.Back : CameraOptions.Front;
            });
            ToggleFlashCommand = new Command(() =>
            {
                // Any flash mode other than Off, such as Auto, is turned Off.
                CameraView.FlashMode = CameraView.FlashMode == CameraFlashMode.Off ? CameraFlashMode.On : CameraFlashMode.Off;
            });
            // Enabled only while a camera view is attached and set to photo mode; the picture
            // arrives later through OnMediaCaptured.
            TakePhotoCommand = ReactiveCommand.Create(() =>
            {
                CameraView.Shutter();
            }, this.WhenAnyValue(
                x => x.CameraView, 
                x => x.CameraView.CaptureMode,
                (cv, mode) => cv != null && mode == CameraCaptureMode.Photo));
            
            // Works as a start/stop toggle: the same Shutter call begins recording when
            // VideoCaptureInProgress is false and ends it when true.
            CaptureVideoCommand = ReactiveCommand.Create(() =>
            {
                if (!VideoCaptureInProgress)
                {
                    // Reads the configurations stored by CaptureMediaAsync, so that call must come
                    // before the command runs.
                    var videoConfiguration = _cameraCaptureConfigurations.FirstOrDefault(c => c is VideoCaptureConfiguration) as VideoCaptureConfiguration;
        
                    if (videoConfiguration != null)
                    {
                        // Ticks once per second on the main thread, treating the tick count as
                        // elapsed seconds, and completes once VideoCaptureInProgress has turned
                        // false.
                        Observable.Interval(TimeSpan.FromSeconds(1))
                            .ObserveOn(RxApp.MainThreadScheduler)
                            .TakeUntil(_ => !VideoCaptureInProgress)
                            .Subscribe(l => { UpdateVideoDurationLabel(TimeSpan.FromSeconds(l)); });

                        if (videoConfiguration.MaxVideoDuration.HasValue)
                        {
                            // Fires once after the maximum duration and invokes this command again
                            // to stop; the Where drops the tick if recording already stopped, so
                            // the shutter is not pressed a second time.
                            Observable.Interval(videoConfiguration.MaxVideoDuration.Value)
                                .Take(1)
                                .ObserveOn(RxApp.MainThreadScheduler)
                                .Where(_ => VideoCaptureInProgress)
                                .Select(_ => Unit.Default)
                                .InvokeCommand(CaptureVideoCommand);
                        }

                        VideoCaptureInProgress = true;
                    }
                    else
                    {
                        // Without a video configuration no timers start and the flag stays false,
                        // but Shutter below still runs.
                        VideoCaptureInProgress = false;
                    }
                }
                else
                {
                    VideoCaptureInProgress = false;
                }
                CameraView.Shutter();
            }, this.WhenAnyValue(
                x => x.CameraView, 
                x => x.CameraView.CaptureMode,
                (cv, mode) => cv != null && mode == CameraCaptureMode.Video));
            
            // Allowed only when both configurations exist, a camera is attached, it is not busy
            // and no recording is running.
            SetCameraCaptureModeCommand = ReactiveCommand.Create<CameraCaptureMode>(mode =>
            {
                CameraView.CaptureMode = mode;
            }, this.WhenAnyValue(
                x => x.CanChangeCaptureMode,
                x => x.CameraView,
                x => x.CameraView.IsBusy,
                x => x.VideoCaptureInProgress,
                (canChangeCaptureMode, cameraView, isBusy, videoCaptureInProgress) =>
                    canChangeCaptureMode && cameraView != null && !isBusy && !videoCaptureInProgress));

            CancelCommand = new Command(CancelCapturingTask);
        }

        public Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            // Because of OnlyOnRanToCompletion, a canceled or faulted capture gives a canceled
            // task here, not the original exception, and a video result casts to null.
            return CaptureMediaAsync(configuration, null).ContinueWith(t => t.Result as IPhotoCameraResult, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            return CaptureMediaAsync(null, configuration).ContinueWith(t => t.Result as IVideoCameraResult, TaskContinuationOptions.OnlyOnRanToCompletion);
        }
        
        public Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            // Throws before any state changes, so the pending task and the configurations stay as
            // they were.
            if (photoConfiguration == null && videoConfiguration == null)
            {
                throw new Exception("At least one of the parameter must be set");
            }
            // A task that is still pending is kept, so overlapping calls share one result while
            // the configuration array is replaced by the latest call.
            if (_mediaCaptureTaskCompletionSource == null || _mediaCaptureTaskCompletionSource.Task.IsCompleted)
            {
                _mediaCaptureTaskCompletionSource = new TaskCompletionSource<ICameraResult>();
            }

            // The order is photo then video, with absent ones dropped; for example, (photo, null)
            // gives a single entry and disables mode switching.
            _cameraCaptureConfigurations = Enumerable.Empty<ICameraCaptureConfiguration>()
                .Append(photoConfiguration)
                .Append(videoConfiguration)
                .Where(c => c != null)
                .ToArray();

            // Bound state is updated on the UI thread; for a video the label restarts at zero, for
            // example "00:00 / 01:30" with a 90-second limit.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                CanChangeCaptureMode = _cameraCaptureConfigurations.Count() > 1;

                if (videoConfiguration != null)
                {
                    UpdateVideoDurationLabel(TimeSpan.Zero);
                }
            });
            
            return _mediaCaptureTaskCompletionSource.Task;
        }

        public void OnMediaCaptured(object sender, MediaCapturedEventArgs e)
        {
            // Hides the preview first; the result is built only after the modal page has been
            // popped.
            CameraView.IsVisible = false;

            switch (CameraView.CaptureMode)
            {
                case CameraCaptureMode.Photo:
                    _navigation.PopModalAsync().ContinueWith(t =>
                    {
                        // get stream
                        Stream stream = new MemoryStream(e.ImageData);

                        // A nonzero rotation replaces the stream with the image service's rotated
                        // one, and Length below then measures that stream.
                        if (e.Rotation != 0)
                        {
                            stream = _imageService.Rotate(stream, e.Rotation);
                        }

                        var cameraResult = new PhotoCameraResult
                        {
                            Stream = stream,
                            Length = stream.Length,
                            FileFormatType = FileFormatType.Jpeg
                        };

                        var photoConfiguration =
                            _cameraCaptureConfigurations.FirstOrDefault(c => c is PhotoCaptureConfiguration) as
                                PhotoCaptureConfiguration;
                        
                        // The album copy uses the original unrotated bytes and is named from the
                        // local time in yyyyMMdd_HHmmss form with a .jpg extension; the save task
                        // is not awaited.
                        if (photoConfiguration is {SaveToAlbum: true})
                        {
                            MediaGallery.SaveAsync(MediaFileType.Image, e.ImageData,
                                Path.ChangeExtension(DateTime.Now.ToString("yyyyMMdd_HHmmss"), "jpg"));
                        }
                        
                        // TrySetResult does nothing if the task was already canceled or faulted.
                        _mediaCaptureTaskCompletionSource.TrySetResult(cameraResult);
                    });
                    break;

                case CameraCaptureMode.Video:
                    // Cleared before popping, which ends the duration ticker and stops the
                    // max-duration timer from invoking the command.
                    VideoCaptureInProgress = false;

                    _navigation.PopModalAsync().ContinueWith(t =>
                    {
                        // The stream is opened on the recorded file, and the format comes from the
                        // file's extension.
                        var cameraResult = new VideoCameraResult
                        {
                            Stream = File.OpenRead(e.Video.File),
                            Length = new FileInfo(e.Video.File).Length,
                            FileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(e.Video.File))
                        };

                        var videoConfiguration =
                            _cameraCaptureConfigurations.FirstOrDefault(c => c is VideoCaptureConfiguration) as
                                VideoCaptureConfiguration;

                        if (videoConfiguration is {SaveToAlbum: true})
                        {
                            MediaGallery.SaveAsync(MediaFileType.Video, e.Video.File);
                        }
                        
                        _mediaCaptureTaskCompletionSource.TrySetResult(cameraResult);
                    });
                    break;
            }
        }

        public void OnMediaCaptureFailed(object sender, string e)
        {
            // The null check covers a failure reported before any capture was requested; the
            // message becomes the exception's text.
            _mediaCaptureTaskCompletionSource?.TrySetException(new Exception(e));
        }

        public void CancelCapturingTask()
        {
            // Completes the pending task as canceled; it has no effect if the task has already
            // finished.
            _mediaCaptureTaskCompletionSource?.TrySetCanceled();
        }

        /// <summary>
        /// Builds "elapsed", or "elapsed / max" when a limit is set; for example, 30 s with a 90 s
        /// limit gives "00:30 / 01:30".
        /// </summary>
        private void UpdateVideoDurationLabel(TimeSpan ellapsedTimeSpan)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.Append(FormatTimeSpan(ellapsedTimeSpan));

            var videoConfiguration = _cameraCaptureConfigurations.FirstOrDefault(c => c is VideoCaptureConfiguration) as VideoCaptureConfiguration;

            if (videoConfiguration != null)
            {
                if (videoConfiguration.MaxVideoDuration.HasValue)
                {
                    stringBuilder.Append(" / ");
                    stringBuilder.Append(FormatTimeSpan(videoConfiguration.MaxVideoDuration.Value));
                }
            }

            VideoCaptureDuration = stringBuilder.ToString();
        }
        
        private string FormatTimeSpan(TimeSpan timeSpan)
        {
            // Minutes come from TotalMinutes, so they do not wrap at an hour: 3725 s gives
            // "62:05".
            return $"{(int) timeSpan.TotalMinutes:D2}:{timeSpan.Seconds:D2}";
        }
        
        /// <summary>
        /// Owns its stream: GetStream returns that same instance and Dispose closes it, so whoever
        /// receives the result must dispose it.
        /// </summary>
        private abstract class CameraResult: IMediaResult, ICameraResult
        { 
            public abstract MediaType MediaType { get; }
            public FileFormatType FileFormatType { get; set; }
            
            public Stream Stream { get; set; }
            public long? Length { get; set; }

            public Stream GetStream()
            {
                return Stream;
            }
            
            public void Dispose()
            {
                if (Stream != null)
                {
                    Stream.Dispose();
                }
            }
        }

        /// <summary>
        /// The subclasses only fix MediaType, which lets callers tell photo and video results
        /// apart.
        /// </summary>
        private class PhotoCameraResult: CameraResult, IPhotoCameraResult
        {
            public override MediaType MediaType => MediaType.Image;
        }

        private class VideoCameraResult: CameraResult, IVideoCameraResult
        {
            public override MediaType MediaType => MediaType.Video;
        }
    }
}
