using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.Contract;
using Common.EnumConverter;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
  /// <summary>
  /// <see cref="IOnSaveDocumentAction" /> to compress an image document file.
  /// 
  /// <para>Image is compressed by trying to find optimal size/quality-rate.</para>
  /// <para>If already existing image is optimal, no new file will be created.</para>
  /// </summary>
  public partial class ImageCompressionUserEnabledOnSaveDocumentAction : IOnSaveDocumentAction, IUserEnabledDocumentAction
  {
    private readonly IFileService _fileService;
    private readonly IFileThumbnailService _fileThumbnailService;
    private readonly IImageService _imageService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageCompressionUserEnabledOnSaveDocumentAction" /> class.
    /// </summary>
    /// <param name="imageService"><see cref="IImageService" />.</param>
    /// <param name="fileService"><see cref="IFileService" />.</param>
    /// <param name="fileThumbnailService"><see cref="IFileThumbnailService" />.</param>
    public ImageCompressionUserEnabledOnSaveDocumentAction(IImageService imageService,
                                                           IFileService fileService,
                                                           IFileThumbnailService fileThumbnailService)
    {
      imageService.AssertNotNull(nameof(imageService));
      fileService.AssertNotNull(nameof(fileService));
      fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));

      _imageService = imageService;
      _fileService = fileService;
      _fileThumbnailService = fileThumbnailService;
    }

    /// <inheritdoc />
    public string ActionName => Strings.LinkFieldAddDocumentImageCompressionDocumentActionName;

    /// <inheritdoc />
    public bool IsEnabledByDefault => false;

    /// <inheritdoc />
    public bool CanUserChangeValue => true;

    /// <inheritdoc />
    public async Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // Passes 75 as the quality argument with no second bound. A null result means the current
      // image is already optimal, so no copy is made.
      var compressResult = _imageService.AutoCompress(documentFile.GetDocumentStream(), null, 75);

      if (compressResult != null)
      {
        // The compressed bytes go into a new temp file; the original file stays untouched at this
        // point.
        var newDocumentFile = new TempFileDocumentFile(_fileThumbnailService);

        // Takes its extension from the format the compressor returned, which may differ from the
        // original format.
        await newDocumentFile.InitWithStreamAsync(_fileService,
                                                  compressResult.ImageStream,
                                                  compressResult.ImageType.ToExtension());

        // When the original could be deleted, the decorator keeps that ability on the new copy, so
        // the delete-after-save action still removes the original rather than the temp file.
        return documentFile is IDeletableDocumentFile deletableDocumentFile
                 ? new DeletableDocumentFileDecorator(deletableDocumentFile, newDocumentFile)
                 : newDocumentFile;
      }

      // With no compression result the caller keeps the original document unchanged.
      return documentFile;
    }
  }
}
