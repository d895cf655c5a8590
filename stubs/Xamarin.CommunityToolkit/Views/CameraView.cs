// Stands in for Xamarin.CommunityToolkit's CameraView and its options and event args. There is no
// camera here: a photo shutter press captures, as a JPEG, what the camera sees, the picture that the
// PROGRAM_CAMERA_IMAGE setting (environment) names, at its own size (without one, a blank of the view's size);
// video capture fails.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public enum CameraOptions
    {
        Default,
        Front,
        Back,
        External
    }

    public enum CameraFlashMode
    {
        Off,
        On,
        Auto,
        Torch
    }

    public enum CameraCaptureMode
    {
        Default,
        Photo,
        Video
    }

    /// <summary>
    /// A recorded file.
    /// </summary>
    public class FileMediaSource
    {
        public string File { get; set; }
    }

    /// <summary>
    /// A captured photo (its bytes and rotation in degrees) or a recorded video.
    /// </summary>
    public class MediaCapturedEventArgs : EventArgs
    {
        public MediaCapturedEventArgs(string path = null, byte[] imageData = null, double rotation = 0)
        {
            ImageData = imageData;
            Rotation = rotation;
            Video = path == null ? null : new FileMediaSource { File = path };
        }

        public byte[] ImageData { get; }

        public double Rotation { get; }

        public FileMediaSource Video { get; }
    }

    public class CameraView : View
    {
        public static readonly BindableProperty CameraOptionsProperty =
            BindableProperty.Create(nameof(CameraOptions), typeof(CameraOptions), typeof(CameraView), CameraOptions.Default);

        public static readonly BindableProperty FlashModeProperty =
            BindableProperty.Create(nameof(FlashMode), typeof(CameraFlashMode), typeof(CameraView), CameraFlashMode.Off);

        public static readonly BindableProperty CaptureModeProperty =
            BindableProperty.Create(nameof(CaptureMode), typeof(CameraCaptureMode), typeof(CameraView), CameraCaptureMode.Default);

        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(CameraView), false);

        public event EventHandler<MediaCapturedEventArgs> MediaCaptured;

        public event EventHandler<string> MediaCaptureFailed;

        public CameraOptions CameraOptions
        {
            get => (CameraOptions)GetValue(CameraOptionsProperty);
            set => SetValue(CameraOptionsProperty, value);
        }

        public CameraFlashMode FlashMode
        {
            get => (CameraFlashMode)GetValue(FlashModeProperty);
            set => SetValue(FlashModeProperty, value);
        }

        public CameraCaptureMode CaptureMode
        {
            get => (CameraCaptureMode)GetValue(CaptureModeProperty);
            set => SetValue(CaptureModeProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public void Shutter()
        {
            if (CaptureMode == CameraCaptureMode.Video)
            {
                MediaCaptureFailed?.Invoke(this, "No camera is available.");
                return;
            }

            var picture = Environment.GetEnvironmentVariable("PROGRAM_CAMERA_IMAGE");
            using (var bitmap = string.IsNullOrEmpty(picture) ? new SKBitmap(Math.Max(1, (int)Width), Math.Max(1, (int)Height)) : SKBitmap.Decode(picture))
            {
                if (string.IsNullOrEmpty(picture))
                {
                    bitmap.Erase(SKColors.White);
                }

                MediaCaptured?.Invoke(this, new MediaCapturedEventArgs(imageData: bitmap.Encode(SKEncodedImageFormat.Jpeg, 70).ToArray()));
            }
        }

        public bool VideoStabilization { get; set; }

        /// <summary>
        /// There is no camera here, so the view never becomes available.
        /// </summary>
        public bool IsAvailable => false;
    }
}
