// Stands in for Xam.Plugin.Media's CrossMedia: no camera here, so TakePhotoAsync takes what the camera sees, the
// picture that the PROGRAM_CAMERA_IMAGE setting (environment) names, into a file of its own (without one, null, as
// when the user leaves the camera), and TakeVideoAsync gives null.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static partial class CrossMedia
    {
        public static IMedia Current { get; } = new Media();

        private sealed class Media : IMedia
        {
            /// <summary>
            /// IsCameraAvailable is always false in this stub, while the plugin reports whether the
            /// device has a camera; a caller that checks it before TakePhotoAsync never reaches the
            /// photo copy below.
            /// </summary>
            public bool IsCameraAvailable => false;

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var picture = Environment.GetEnvironmentVariable("PROGRAM_CAMERA_IMAGE");
                if (string.IsNullOrEmpty(picture))
                {
                    return Task.FromResult<MediaFile>(null);
                }

                var photo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(picture));
                File.Copy(picture, photo);
                return Task.FromResult(new MediaFile(photo));
            }

            public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => Task.FromResult<MediaFile>(null);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public partial interface IMedia
    {
        bool IsCameraAvailable { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
    }

    public partial class StoreCameraMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public bool SaveMetaData { get; set; }

        public int CompressionQuality { get; set; } = 100;
    }

    public partial class StoreVideoOptions : StoreCameraMediaOptions
    {
        public TimeSpan DesiredLength { get; set; }
    }

    public enum CameraDevice
    {
        Rear,
        Front
    }

    public partial class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }
}
