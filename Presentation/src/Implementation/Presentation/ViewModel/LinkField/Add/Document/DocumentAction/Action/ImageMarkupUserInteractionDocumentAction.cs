/*
 * Lets the user draw on an image in an image editor and returns the edited result as a new
 * temporary document file. PerformActionAsync first asks the editor service whether the file path
 * can be edited and throws if it cannot. It then runs the editor with the file's name and path,
 * takes the format from the edited file's extension and loads the edited file into a
 * TempFileDocumentFile. If the original is deletable, the result is a
 * DeletableDocumentFileDecorator built from both the original and the new file. Cancelling the
 * editor leaves the original file as the result.
 */
using ApplicationService.Contract.File;
using ApplicationService.Contract.Media;
using Common.EnumConverter;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
  /// <summary>
  /// <see cref="IUserInteractionDocumentAction" /> to markup an image document file.
  /// </summary>
  public partial class ImageMarkupUserInteractionDocumentAction : IUserInteractionDocumentAction
  {
    private readonly IImageEditorService _imageEditorService;
    /// <summary>
    /// Passed to each TempFileDocumentFile created for an edited image.
    /// </summary>
    private readonly IFileThumbnailService _fileThumbnailService;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageMarkupUserInteractionDocumentAction" /> class.
    /// </summary>
    /// <param name="fileThumbnailService"><see cref="IFileThumbnailService" />.</param>
    /// <param name="imageEditorService"><see cref="IImageEditorService" />.</param>
    public ImageMarkupUserInteractionDocumentAction(IFileThumbnailService fileThumbnailService,
                                                    IImageEditorService imageEditorService)
    {
      fileThumbnailService.AssertNotNull(nameof(fileThumbnailService));
      imageEditorService.AssertNotNull(nameof(imageEditorService));

      _fileThumbnailService = fileThumbnailService;
      _imageEditorService = imageEditorService;

      Icon = MaterialDesignIconsHelper.FromCode("mdi-pencil", true);
    }

    /// <inheritdoc />
    public string ActionName => Strings.LinkFieldAddDocumentImageMarkupDocumentActionName;

    /// <inheritdoc />
    public IFontBasedIcon Icon { get; }

    /// <inheritdoc />
    public async Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // Checked before any editing starts, so an unsupported input fails with an exception that
      // names its file format rather than failing inside the editor.
      if (!await _imageEditorService.CanEditAsync(documentFile.FilePath))
      {
        throw new Exception($"Image cannot be edited -> [FileFormatTYpe: {documentFile.FileFormat}]");
      }

      try
      {
        var editedImageFile = await _imageEditorService.EditAsync(new ImageEditingConfiguration.Builder
                                                                  {
                                                                    Title = documentFile.Name,
                                                                    FilePath = documentFile.FilePath
                                                                  }.Build());

        // The format comes from the edited file's extension rather than from the input document,
        // so the returned document matches whatever file the editor produced.
        var fileFormatType = FileFormatTypeConverter.FromExtension(Path.GetExtension(editedImageFile.FilePath));
        var editedDocumentFile = new TempFileDocumentFile(_fileThumbnailService);
        editedDocumentFile.InitWithTempFile(editedImageFile, fileFormatType);

        return documentFile is IDeletableDocumentFile deletableDocumentFile
                 ? new DeletableDocumentFileDecorator(deletableDocumentFile, editedDocumentFile)
                 : editedDocumentFile;
      }
      catch (OperationCanceledException)
      {
      }

      // Reached only when the editor raises OperationCanceledException, which is caught above. The
      // unchanged input is returned, so a cancelled edit leaves the document as it was.
      return documentFile;
    }
  }
}
