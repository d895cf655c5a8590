/*
 * Lets the user pick photos and videos through the system content picker and returns each one as a
 * stream-backed result. PickMediaAsync cancels any pending request, stores a new
 * TaskCompletionSource on the singleton, and starts a private relay activity with the selection
 * limit and media types as extras. The relay activity opens ACTION_GET_CONTENT and turns each
 * returned URI into a PhotoResult or VideoResult. It then finishes, and its OnDestroy completes
 * the pending task with the results, the captured exception or a cancellation before clearing it.
 * On API level 29 and later, HEIC/HEIF images are re-encoded to JPEG temp files; other files keep
 * the resolver's stream.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.App;
using Common;
using Common.Contract;
using Common.Contract.Logger;
using Common.EnumConverter;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Android.Extension;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Path = System.IO.Path;

namespace ApplicationService.Android.Media
{
    public class AndroidMediaLibraryService : IMediaLibraryService
    {
        private static AndroidMediaLibraryService _instance;

        private readonly ILogger _logger;
        private readonly IFileService _fileService;
        private readonly global::Android.App.Application _application;

        /// <summary>
        /// Shared with the relay activity. Null means no request is pending; the activity's
        /// OnDestroy sets it back to null after completing it.
        /// </summary>
        private TaskCompletionSource<IEnumerable<IPickingMediaResult>> _mediaPickingtaskCompletionSource;

        private AndroidMediaLibraryService(ILogger logger, IFileService fileService, global::Android.App.Application application)
        {
            logger.AssertNotNull(nameof(logger));
            fileService.AssertNotNull(nameof(fileService));
            application.AssertNotNull(nameof(application));
            _logger = logger;
            _fileService = fileService;
            _application = application;
        }

        /// <summary>
        /// Only the arguments from the first call are kept; later calls return the same instance
        /// unchanged.
        /// </summary>
        public static AndroidMediaLibraryService GetInstance(ILogger logger, IFileService fileService, global::Android.App.Application application)
        {
            if (_instance == null)
            {
                _instance = new AndroidMediaLibraryService(logger, fileService, application);
            }

            return _instance;
        }

        public Task<IEnumerable<IPickingMediaResult>> PickMediaAsync(MediaPickingConfiguration configuration)
        {
            // Cancels an earlier caller's task, which would otherwise never complete once its
            // source is replaced.
            _mediaPickingtaskCompletionSource?.TrySetCanceled();
            _mediaPickingtaskCompletionSource = new TaskCompletionSource<IEnumerable<IPickingMediaResult>>();

            var intent = new Intent();

            intent.SetClass(_application, typeof(MediaPickerActivity));
            intent.SetFlags(ActivityFlags.NewTask);

            intent.PutExtra(MediaPickerActivity.EXTRA_SELECTION_LIMIT, configuration.SelectionLimit);
            // Media types are sent as a Java Integer list because intent extras need Java types.
            intent.PutIntegerArrayListExtra(
                MediaPickerActivity.EXTRA_MEDIA_TYPES,
                configuration.MediaTypes.Select(m => (Java.Lang.Integer)(int)m).ToList());

            _application.StartActivity(intent);

            return _mediaPickingtaskCompletionSource.Task;
        }

        [Activity(Exported = false)]
        private class MediaPickerActivity : AppCompatActivity
        {
            public const string EXTRA_SELECTION_LIMIT = nameof(EXTRA_SELECTION_LIMIT);
            public const string EXTRA_MEDIA_TYPES = nameof(EXTRA_MEDIA_TYPES);

            /// <summary>
            /// Request code used to match the picker's reply in OnActivityResult.
            /// </summary>
            private const int _mediaPickerId = 1;

            private IPickingMediaResult[] _mediaResults;
            private Exception _captureException;

            protected override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                // With no pending request, the activity closes without showing the picker;
                // OnDestroy then returns early because the source is null.
                if (_instance._mediaPickingtaskCompletionSource == null)
                {
                    Finish();
                    return;
                }

                var intent = new Intent();
                intent.SetAction(Intent.ActionGetContent);
                // Accepts any type here; when media types were supplied, ExtraMimeTypes below
                // narrows the choice.
                intent.SetType("*/*");
                // A limit of 1, or no limit extra, gives single selection. Any other value,
                // including 0, allows multiple selection.
                var allowMultiple = Intent.GetIntExtra(EXTRA_SELECTION_LIMIT, 1) != 1;
                intent.PutExtra(Intent.ExtraAllowMultiple, allowMultiple);

                var mediaTypesValue = Intent.GetIntegerArrayListExtra(EXTRA_MEDIA_TYPES);
                if (mediaTypesValue != null)
                {
                    intent.PutExtra(
                        Intent.ExtraMimeTypes,
                        mediaTypesValue.Select(m => (int)m != (int)MediaType.Photo ? "video/*" : "image/*").ToArray());
                }

                StartActivityForResult(intent, _mediaPickerId);
            }

            protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
            {
                // A cancelled or failed pick leaves _mediaResults null, so OnDestroy cancels the
                // task.
                if (requestCode == _mediaPickerId && resultCode == global::Android.App.Result.Ok)
                {
                    try
                    {
                        // ClipData carries the items of a multiple selection; a single pick
                        // arrives in Data instead.
                        if (data.ClipData != null)
                        {
                            var maxFiles = Intent.GetIntExtra(EXTRA_SELECTION_LIMIT, 0);

                            // Caps the number of items at the limit, where 0 means no cap. For
                            // example, 5 picked with a limit of 3 gives indexes 0 to 2. Items with
                            // an unsupported MIME type come back null and are dropped.
                            _mediaResults = Enumerable.Range(0, Math.Min(data.ClipData.ItemCount, maxFiles != 0 ? maxFiles : int.MaxValue))
                                .Select(i => data.ClipData.GetItemAt(i))
                                .Select(item => GetPickingMediaResultFromUri(item.Uri))
                                .Where(x => x != null)
                                .ToArray();
                        }
                        else
                        {
                            // This path has no null filter, so an unsupported type yields a
                            // one-element array holding null.
                            _mediaResults = new[] { GetPickingMediaResultFromUri(data.Data) };
                        }
                    }
                    catch (Exception e)
                    {
                        _captureException = e;
                    }
                }

                Finish();
            }

            /// <summary>
            /// Priority is exception, then results, then cancellation. Clearing the source
            /// afterwards lets the next PickMediaAsync start without cancelling anything.
            /// </summary>
            protected override void OnDestroy()
            {
                base.OnDestroy();

                var tcs = _instance?._mediaPickingtaskCompletionSource;

                if (tcs == null)
                {
                    return;
                }

                if (_captureException != null)
                {
                    tcs.TrySetException(_captureException);
                }
                else if (_mediaResults != null)
                {
                    tcs.TrySetResult(_mediaResults);
                }
                else
                {
                    tcs.TrySetCanceled();
                }

                _instance._mediaPickingtaskCompletionSource = null;
            }

            private IPickingMediaResult GetPickingMediaResultFromUri(global::Android.Net.Uri uri)
            {
                var contentResolver = ContentResolver;
                // The MIME type comes from the resolver, falling back to a guess from the URI
                // path. The stream is opened before the type is known.
                var mimeType = contentResolver.GetType(uri) ?? Java.Net.URLConnection.GuessContentTypeFromName(uri.Path);
                var stream = contentResolver.OpenInputStream(uri);
                var fileName = uri.GetFileName();

                if (mimeType.StartsWith("image/"))
                {
                    var extension = Path.GetExtension(fileName).ToLower();
                    // True on API level 29 and later, the only case in which conversion through
                    // ImageDecoder is tried.
                    var hasEnhancedDecoding = (int)Build.VERSION.SdkInt > 28;

                    // HEIC/HEIF is re-encoded as JPEG at quality 100 into a temp file, and the
                    // returned stream reads that file. Any failure is logged and falls through to
                    // returning the original stream.
                    if (hasEnhancedDecoding && (extension.EndsWith("heic") || extension.EndsWith("heif")))
                    {
                        try
                        {
                            var bitmap = ImageDecoder.DecodeBitmap(ImageDecoder.CreateSource(contentResolver, uri));
                            var compressFormat = Bitmap.CompressFormat.Jpeg;

                            if (bitmap != null && compressFormat != null)
                            {
                                var fileService = _instance?._fileService;

                                if (fileService != null)
                                {
                                    var tempFile = fileService.CreateTempFile();
                                    // CreateNew throws if the file already exists; that exception
                                    // is caught below, and the unconverted image is returned
                                    // instead.
                                    using (var fileStream = System.IO.File.Open(tempFile.FilePath, FileMode.CreateNew))
                                    {
                                        bitmap.Compress(compressFormat, 100, fileStream);
                                    }

                                    return new PhotoResult
                                    {
                                        Name = Path.ChangeExtension(fileName, "jpg"),
                                        FileFormatType = FileFormatType.Jpg,
                                        Length = new FileInfo(tempFile.FilePath).Length,
                                        Stream = System.IO.File.Open(tempFile.FilePath, FileMode.Open, FileAccess.Read)
                                    };
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            _instance?._logger.Error(e);
                        }
                    }

                    // Also reached when conversion is skipped or fails; the format is derived from
                    // the original extension.
                    return new PhotoResult
                    {
                        Name = fileName,
                        FileFormatType = FileFormatTypeConverter.FromExtension(extension),
                        Length = stream.Length,
                        Stream = stream
                    };
                }

                if (mimeType.StartsWith("video/"))
                {
                    return new VideoResult
                    {
                        Name = fileName,
                        FileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(fileName)),
                        Length = stream.Length,
                        Stream = stream
                    };
                }

                // Neither image nor video, so the caller drops this item or keeps a null entry.
                return null;
            }
        }

        /// <summary>
        /// Adds the display file name to the shared media result fields.
        /// </summary>
        private abstract class PickingMediaResult : MediaResult, IPickingMediaResult
        {
            public string Name { get; set; }
        }

        private class PhotoResult : PickingMediaResult, IPickingPhotoResult
        {
            public override MediaType MediaType => MediaType.Photo;
        }

        private class VideoResult : PickingMediaResult, IPickingVideoResult
        {
            public override MediaType MediaType => MediaType.Video;
        }
    }
}
