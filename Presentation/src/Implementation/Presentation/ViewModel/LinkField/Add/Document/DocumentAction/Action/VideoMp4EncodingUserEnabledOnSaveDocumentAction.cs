/*
 * Converts a video document to MP4 when it is saved, as an action that is on by default and can be
 * switched off by the user. A document already in MP4 is returned as is, and so is any document
 * the video service fails to encode. An encoded stream is written through the file service into a
 * new temporary document file with the MP4 extension. When the source document is deletable, the
 * result wraps both the original and the new file.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.EnumConverter;
using Common.Contract;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
    /// <inheritdoc cref="IOnSaveDocumentAction" />
    /// <inheritdoc cref="IUserEnabledDocumentAction" />
    public partial class VideoMp4EncodingUserEnabledOnSaveDocumentAction : IUserEnabledDocumentAction, IOnSaveDocumentAction
    {
        private readonly IVideoService _videoService;
        private readonly IFileService _fileService;
        /// <summary>
        /// Passed to the temporary document file that holds the encoded output.
        /// </summary>
        private readonly IFileThumbnailService _fileThumbnailService;

        /// <inheritdoc />
        public string ActionName => Strings.LinkFieldAddDocumentVideoMp4EncodingDocumentActionName;

        /// <inheritdoc />
        public bool IsEnabledByDefault => true;

        /// <inheritdoc />
        public bool CanUserChangeValue => true;

        /// <summary>
        ///     Default constructor
        /// </summary>
        /// <param name="videoService">video service used to encode to mp4</param>
        /// <param name="fileService">File service used to create new file</param>
        public VideoMp4EncodingUserEnabledOnSaveDocumentAction(IVideoService videoService, IFileService fileService, IFileThumbnailService fileThumbnailService)
        {
            videoService.AssertNotNull(nameof(videoService));
            fileService.AssertNotNull(nameof(fileService));
            fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
            
            _videoService = videoService;
            _fileService = fileService;
            _fileThumbnailService = fileThumbnailService;
        }

        /// <inheritdoc />
        public async Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));
            
            // Used both as the target format for encoding and to pick the extension of the output
            // file.
            var videoFormat = FileFormatType.Mp4;

            // Already MP4: no encoding is done and the same instance is returned.
            if (documentFile.FileFormat == videoFormat)
            {
                return documentFile;
            }

            // The source format is passed along with the stream so the service knows what it is
            // decoding.
            var resultStream = await _videoService.EncodeToAsync(documentFile.GetDocumentStream(), documentFile.FileFormat, videoFormat);

            // A null stream means no encoded output, so the input document is kept as the result.
            if (resultStream == null)
            {
                return documentFile;
            }

            var decoratedVideoFile = new TempFileDocumentFile(_fileThumbnailService);
            
            // The encoded stream is written through the file service to a file whose extension
            // comes from the MP4 format.
            await decoratedVideoFile.InitWithStreamAsync(_fileService, resultStream, videoFormat.ToExtension());

            // Any deletable source, for example a temporary recording, is paired with the new file
            // by the decorator instead of being dropped.
            if (documentFile is IDeletableDocumentFile deletableDocumentFile)
            {
                return new DeletableDocumentFileDecorator(deletableDocumentFile, decoratedVideoFile);
            }

            return decoratedVideoFile;
        }
    }
}
