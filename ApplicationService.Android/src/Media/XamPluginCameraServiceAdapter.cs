/*
 * Exposes photo capture, video capture and a choice between the two, built on the media plugin.
 * Each capture method gets a context from the provider, queues an async lambda on that context's
 * UI thread, and returns a task that the lambda later completes with a result, a cancellation or
 * an exception. CaptureMediaAsync may ask the user through the dialog service which kind to
 * capture, then hands off to one of the two capture methods. A photo is copied into memory and its
 * file deleted, while a video result reads from the file left on disk.
 */
using Android.Content;
using Common.Contract.Logger;
using Common.Extension;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Media;
using ApplicationService.Resources.i18n;
using Common;
using Common.EnumConverter;
using Xamarin.Essentials;
using CameraDevice = Plugin.Media.Abstractions.CameraDevice;

namespace ApplicationService.Android.Media
{
    /// <summary>
    /// Adapts Xam.Plugin.Media to ICameraService. The work runs on the UI thread, and each task is
    /// finished only through its TaskCompletionSource.
    /// </summary>
    public class XamPluginCameraServiceAdapter : ICameraService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// The provider is called on every capture rather than once, so each call uses whatever
        /// context it returns at that moment.
        /// </summary>
        private readonly Func<global::Android.Content.Context> _contextProvider;
        private readonly IDialogService _dialogService;

        public XamPluginCameraServiceAdapter(ILogger logger, Func<global::Android.Content.Context> contextProvider, IDialogService dialogService)
        {
            logger.AssertNotNull(nameof(logger));
            contextProvider.AssertNotNull(nameof(contextProvider));
            dialogService.AssertNotNull(nameof(dialogService));
            _logger = logger;
            _contextProvider = contextProvider;
            _dialogService = dialogService;
        }

        public Task<IPhotoCameraResult> TakePictureAsync(PhotoCaptureConfiguration configuration)
        {
            var context = _contextProvider?.Invoke();
            // The returned task is tied to this source, not to the queued lambda, so the lambda
            // must reach one of the TrySet calls below on every path or the caller waits forever.
            var tcs = new TaskCompletionSource<IPhotoCameraResult>();

            // The async lambda is not awaited by anyone, so any error inside it can only reach the
            // caller through the catch blocks that fault or cancel the source.
            context.RunOnUiThread(async () =>
            {
                try
                {
                    // Initialize is awaited on every call, before each capture request.
                    await CrossMedia.Current.Initialize();
                    var photoFile = await CrossMedia.Current.TakePhotoAsync(ConvertToStoreCameraMediaOptions(configuration));

                    // A null file from the plugin is treated as the user giving up, and is
                    // reported as a cancellation rather than a null result.
                    if (photoFile == null)
                    {
                        tcs.TrySetCanceled();
                        return;
                    }

                    // The photo is copied into memory so the temp file can be deleted before the
                    // result is handed back.
                    var memoryStream = new MemoryStream();
                    using (var inputStream = photoFile.GetStream())
                    {
                        await inputStream.CopyToAsync(memoryStream);
                    }

                    // The memory stream is rewound so consumers read from the start.
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    // A failed gallery save is logged and does not fail the capture.
                    try
                    {
                        if (configuration.SaveToAlbum)
                        {
                            // The gallery save reads the photo from its path, which is why it must
                            // run before the file is deleted below.
                            await NativeMedia.MediaGallery.SaveAsync(NativeMedia.MediaFileType.Image, photoFile.Path);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }

                    // The photo file is deleted only after the gallery save has read it.
                    try
                    {
                        System.IO.File.Delete(photoFile.Path);
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }

                    // The format comes from the path's extension, and the path is still valid as a
                    // string after the delete.
                    var result = new PhotoCameraResult
                    {
                        Stream = memoryStream,
                        Length = memoryStream.Length,
                        FileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(photoFile.Path))
                    };
                    // TrySetResult is used instead of SetResult, so a source that is already
                    // completed does not throw here.
                    tcs.TrySetResult(result);
                }
                catch (OperationCanceledException)
                {
                    // TaskCanceledException derives from OperationCanceledException, so both end
                    // up as a cancelled task rather than a faulted one.
                    tcs.TrySetCanceled();
                }
                catch (Exception e)
                {
                    // Any other failure, such as an error while copying the stream, faults the
                    // returned task with the original exception.
                    tcs.TrySetException(e);
                }
            });

            return tcs.Task;
        }

        public Task<IVideoCameraResult> CaptureVideoAsync(VideoCaptureConfiguration configuration)
        {
            var context = _contextProvider?.Invoke();
            var tcs = new TaskCompletionSource<IVideoCameraResult>();

            context.RunOnUiThread(async () =>
            {
                try
                {
                    await CrossMedia.Current.Initialize();
                    // This takes the same path as the photo capture, except that no copy into
                    // memory is made.
                    var videoFile = await CrossMedia.Current.TakeVideoAsync(ConvertToStoreVideoMediaOptions(configuration));

                    if (videoFile == null)
                    {
                        tcs.TrySetCanceled();
                        return;
                    }

                    try
                    {
                        if (configuration.SaveToAlbum)
                        {
                            await NativeMedia.MediaGallery.SaveAsync(NativeMedia.MediaFileType.Video, videoFile.Path);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error(e);
                    }

                    // Unlike photos, the video file stays on disk because the result streams
                    // straight from it.
                    var result = new VideoCameraResult
                    {
                        Stream = videoFile.GetStream(),
                        Length = new FileInfo(videoFile.Path).Length,
                        FileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(videoFile.Path))
                    };
                    // The open stream from GetStream goes to the caller and is not disposed here,
                    // so the consumer owns it. The length is read from the file on disk.
                    tcs.TrySetResult(result);
                }
                catch (OperationCanceledException)
                {
                    tcs.TrySetCanceled();
                }
                catch (Exception e)
                {
                    tcs.TrySetException(e);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Because this method is async, the argument check and the dialog cancellation below show
        /// up as a faulted or cancelled task instead of a synchronous throw. For example, a photo
        /// configuration with a null video configuration skips the dialog and goes straight to
        /// TakePictureAsync.
        /// </summary>
        public async Task<ICameraResult> CaptureMediaAsync(PhotoCaptureConfiguration photoConfiguration, VideoCaptureConfiguration videoConfiguration)
        {
            // Passing both configurations asks the user to choose. Passing one uses it directly.
            if (photoConfiguration == null && videoConfiguration == null)
            {
                throw new Exception("At least one of the parameter must be set");
            }

            if (photoConfiguration != null && videoConfiguration != null)
            {
                // The button ids "photo" and "video" are what the check below compares against.
                // The titles are only the text shown to the user.
                var result = await _dialogService.ShowAsync(new DialogConfiguration.Builder
                {
                    Title = Strings.CameraServiceCaptureMediaDialogTitle,
                    Buttons = new List<DialogButton>
                    {
                        new DialogButton("photo")
                        {
                            Style = DialogButton.DialogButtonStyle.Normal,
                            Title = Strings.CameraServiceCaptureMediaDialogPhotoOptionTitle
                        },
                        new DialogButton("video")
                        {
                            Style = DialogButton.DialogButtonStyle.Normal,
                            Title = Strings.CameraServiceCaptureMediaDialogVideoOptionTitle
                        }
                    },
                    IsDismissable = true,
                    Type = DialogConfiguration.DialogType.OptionPicker
                }.Build());

                // Dismissing the dialog with no button chosen cancels the operation.
                if (result.ButtonClicked == null)
                {
                    // Throwing an OperationCanceledException subtype from an async method marks
                    // the returned task as Canceled, so awaiting callers see a cancellation.
                    throw new TaskCanceledException();
                }

                // Any button other than "photo" is treated as the video choice.
                if (result.ButtonClicked?.Id == "photo")
                {
                    // Clearing the configuration that was not chosen lets the single-configuration
                    // branches below pick the remaining one.
                    videoConfiguration = null;
                }
                else
                {
                    photoConfiguration = null;
                }
            }

            if (photoConfiguration != null)
            {
                return await TakePictureAsync(photoConfiguration);
            }

            // This is reached only when the video configuration is the one left, either because it
            // was passed alone or because the dialog cleared the photo one.
            return await CaptureVideoAsync(videoConfiguration);
        }

        /// <summary>
        /// Rear maps to the rear camera, and every other Camera value falls through to the front
        /// camera. Metadata saving and the compression quality are fixed and do not depend on the
        /// configuration.
        /// </summary>
        private StoreCameraMediaOptions ConvertToStoreCameraMediaOptions(PhotoCaptureConfiguration configuration)
        {
            return new StoreCameraMediaOptions
            {
                DefaultCamera = configuration.Camera == Camera.Rear ? CameraDevice.Rear : CameraDevice.Front,
                SaveMetaData = true,
                CompressionQuality = 92
            };
        }

        /// <summary>
        /// When MaxVideoDuration has no value, GetValueOrDefault passes the underlying type's
        /// default as DesiredLength.
        /// </summary>
        private StoreVideoOptions ConvertToStoreVideoMediaOptions(VideoCaptureConfiguration configuration)
        {
            return new StoreVideoOptions
            {
                DefaultCamera = configuration.Camera == Camera.Rear ? CameraDevice.Rear : CameraDevice.Front,
                SaveMetaData = true,
                CompressionQuality = 92,
                DesiredLength = configuration.MaxVideoDuration.GetValueOrDefault()
            };
        }

        /// <summary>
        /// This type and the one below add no members. They only join the shared media result base
        /// classes to the camera result interfaces that the capture methods return.
        /// </summary>
        private class PhotoCameraResult : PhotoMediaResult, IPhotoCameraResult
        {
        }

        private class VideoCameraResult : VideoMediaResult, IVideoCameraResult
        {
        }
    }
}
