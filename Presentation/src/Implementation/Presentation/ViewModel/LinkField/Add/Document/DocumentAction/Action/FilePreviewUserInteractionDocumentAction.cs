/*
 * Shows a read-only preview of a document file as a modal screen and hands the same file back
 * unchanged. The constructor stores a navigation service and a factory that builds a
 * DocumentPreviewViewModel from an Options value. PerformActionAsync builds those options from the
 * file's format and a callback that yields its stream. It then creates the view model through the
 * factory and awaits the modal presentation before returning the file.
 */
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.Resources.i18n;
using Presentation.ViewModel.DocumentPreview;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
  /// <summary>
  /// <see cref="IUserInteractionDocumentAction" /> to show a preview of a file
  /// by navigating modally to the <see cref="DocumentPreviewViewModel" />.
  /// </summary>
  public class FilePreviewUserInteractionDocumentAction : IUserInteractionDocumentAction
  {
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Invoked once per PerformActionAsync call, with the options built for that particular file.
    /// </summary>
    private readonly Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> _documentPreviewViewModelFactory;

    /// <summary>
    /// Initializes a new instance of the <see cref="FilePreviewUserInteractionDocumentAction" /> class.
    /// </summary>
    /// <param name="navigationService"><see cref="INavigationService" />.</param>
    /// <param name="documentPreviewViewModelFactory"><see cref="DocumentPreviewViewModel" />.</param>
    public FilePreviewUserInteractionDocumentAction(INavigationService navigationService,
                                                    Func<DocumentPreviewViewModel.Options?, DocumentPreviewViewModel> documentPreviewViewModelFactory)
    {
      navigationService.AssertNotNull(nameof(navigationService));
      documentPreviewViewModelFactory.AssertNotNull(nameof(documentPreviewViewModelFactory));

      _navigationService = navigationService;
      _documentPreviewViewModelFactory = documentPreviewViewModelFactory;

      // Built once per instance here and then exposed through the get-only Icon property.
      Icon = MaterialDesignIconsHelper.FromCode("mdi-file-find", true);
    }

    /// <inheritdoc />
    public string ActionName => Strings.LinkFieldAddDocumentFilePreviewDocumentActionName;

    /// <inheritdoc />
    public IFontBasedIcon Icon { get; }

    /// <inheritdoc />
    public async Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile)
    {
      documentFile.AssertNotNull(nameof(documentFile));

      // The stream is handed over as a callback rather than opened here, so GetDocumentStream runs
      // only when the preview invokes it. Task.FromResult wraps that synchronous result to fit the
      // asynchronous signature the options expect.
      await _navigationService.PresentModalAsync(_documentPreviewViewModelFactory(DocumentPreviewViewModel.Options.From(null,
                                                                                                                        documentFile.FileFormat,
                                                                                                                        () => Task.FromResult(documentFile.GetDocumentStream()))),
                                                 true);
      // The preview does not alter the file, so the input instance is returned as is and later
      // steps keep working with it.
      return documentFile;
    }
  }
}
