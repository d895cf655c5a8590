/*
 * Produces a small PNG preview of an audio, video, image or PDF file and returns it as an
 * in-memory stream. The path overload takes the format from its argument or from the file
 * extension, picks an Android thumbnail API by format and OS level, and compresses the resulting
 * bitmap. The stream overload first copies the stream into a temporary file through the file
 * service and then calls the path overload. Any format or OS level that yields no bitmap ends in
 * ThumbnailCannotBeGeneratedException.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using Common.Contract;
using static Common.EnumConverter.FileFormatTypeConverter;
using static Common.Extension.ArgumentHelperExtensions;
using static Common.Extension.FileFormatTypeExtensions;
using static Common.Extension.StreamHelperExtensions;

namespace ApplicationService.Android.File;

public class AndroidFileThumbnailService : IFileThumbnailService
{
    private const int _thumbnailSize = 90;
    private readonly IFileService _fileService;

    public AndroidFileThumbnailService(IFileService fileService)
    {
        fileService.AssertNotNull(nameof(fileService));
        _fileService = fileService;
    }

    public Task<Stream> GenerateThumbnailAsync(string filePath, System.Drawing.Size? size = null, FileFormatType? fileFormatType = null)
    {
        return Task.Run(() =>
            {
                // Without a size, the preview is 90 by 90 pixels.
                size ??= new System.Drawing.Size(_thumbnailSize, _thumbnailSize);
                global::Android.Util.Size androidSize = new(size.Value.Width, size.Value.Height);
                // An explicit format wins over the extension. An unrecognised extension leads to
                // whatever FromExtension returns, and may end in the exception below.
                FileFormatType fileFormat = fileFormatType ?? FromExtension(Path.GetExtension(filePath));
                global::Android.Graphics.Bitmap? thumbnail = null;
                Java.IO.File file = new(filePath);
                if (fileFormat.IsAudio())
                {
                    // Audio thumbnails exist only from API 29. Below that, thumbnail stays null
                    // and the method throws.
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 29)
                        thumbnail = global::Android.Media.ThumbnailUtils.CreateAudioThumbnail(file, androidSize, null);
                }
                else if (fileFormat.IsVideo())
                {
                    if ((int)global::Android.OS.Build.VERSION.SdkInt < 29)
                        thumbnail = global::Android.Media.ThumbnailUtils.CreateVideoThumbnail(filePath, global::Android.Provider.ThumbnailKind.MiniKind);
                    else
                        thumbnail = global::Android.Media.ThumbnailUtils.CreateVideoThumbnail(file, androidSize, null);
                }
                else if (fileFormat.IsImage())
                {
                    if ((int)global::Android.OS.Build.VERSION.SdkInt < 29)
                    {
                        // Below API 29, the whole image is decoded and then centred, cropped and
                        // scaled to the requested size by ExtractThumbnail.
                        using var image = global::Android.Graphics.BitmapFactory.DecodeFile(filePath);
                        thumbnail = global::Android.Media.ThumbnailUtils.ExtractThumbnail(image, androidSize.Width, androidSize.Height);
                    }
                    else
                        thumbnail = global::Android.Media.ThumbnailUtils.CreateImageThumbnail(file, androidSize, null);
                }
                else if (fileFormat == FileFormatType.Pdf && (int)global::Android.OS.Build.VERSION.SdkInt > 21)
                {
#pragma warning disable
                    // The first page is rendered at its own size into an ARGB bitmap and then
                    // reduced to the thumbnail size. A PDF with no pages leaves thumbnail null.
                    var parcelFileDescriptor = global::Android.OS.ParcelFileDescriptor.Open(file, global::Android.OS.ParcelFileMode.ReadOnly);
                    if (parcelFileDescriptor != null)
                    {
                        using var renderer = new global::Android.Graphics.Pdf.PdfRenderer(parcelFileDescriptor);
                        if (renderer.PageCount > 0)
                        {
                            var page = renderer.OpenPage(0);
                            var firstPageBitmap = global::Android.Graphics.Bitmap.CreateBitmap(page.Width, page.Height,
                                global::Android.Graphics.Bitmap.Config.Argb8888);
                            page.Render(firstPageBitmap, null, null, global::Android.Graphics.Pdf.PdfRenderMode.ForDisplay);
                            page.Close();
                            thumbnail = global::Android.Media.ThumbnailUtils.ExtractThumbnail(firstPageBitmap,
                                androidSize.Width, androidSize.Height);
                        }
                    }
#pragma warning restore
                }

                if (thumbnail != null)
                {
                    // ReSharper disable once NotAccessedVariable
                    using var disposable = thumbnail;
                    MemoryStream thumbnailStream = new();
#pragma warning disable
                    // PNG is lossless, so the quality argument 0 has no effect on the output.
                    thumbnail.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 0, thumbnailStream);
#pragma warning restore
                    // The stream is rewound so the caller reads from the first byte. It is not
                    // disposed here and is the caller's to dispose.
                    thumbnailStream.TrySeekOrigin();
                    return Task.FromResult<Stream>(thumbnailStream);
                }

                throw new ThumbnailCannotBeGeneratedException("Cannot generate file thumbnail");
            }
        );
    }

    public async Task<Stream> GenerateThumbnailAsync(Stream fileStream, FileFormatType fileFormatType, System.Drawing.Size? size = null)
    {
        // The temporary file gets a fresh GUID name with the format's extension. It is disposed
        // only after the thumbnail has been produced, and by then the thumbnail is held entirely
        // in memory.
        using var tempFile = await _fileService.CreateTempFileFromStreamAsync(fileStream, () => Path.ChangeExtension(Guid.NewGuid().ToString(), ToExtension(fileFormatType)), true);
        return await GenerateThumbnailAsync(tempFile.FilePath, size, fileFormatType);
    }
}
