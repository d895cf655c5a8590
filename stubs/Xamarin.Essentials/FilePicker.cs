// Stands in for Xamarin.Essentials' FilePicker: no one picks here, so the picker comes back cancelled (null).
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null) => Task.FromResult<FileResult>(null);

        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => Task.FromResult<IEnumerable<FileResult>>(null);
    }

    public partial class PickOptions
    {
        public string PickerTitle { get; set; }

        public FilePickerFileType FileTypes { get; set; }
    }

    public partial class FilePickerFileType
    {
        private readonly IDictionary<DevicePlatform, IEnumerable<string>> _fileTypes;

        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
            _fileTypes = fileTypes;
        }

        /// <summary>
        /// A platform missing from the dictionary gives an empty list in this stub, whereas
        /// Essentials throws PlatformNotSupportedException.
        /// </summary>
        public IEnumerable<string> Value => _fileTypes.TryGetValue(DeviceInfo.Platform, out var types) ? types : new string[0];
    }

    public partial class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
