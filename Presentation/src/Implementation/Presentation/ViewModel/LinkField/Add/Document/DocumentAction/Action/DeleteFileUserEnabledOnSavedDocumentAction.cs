using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.LinkField.Add.Document;
using Presentation.ViewModel.LinkField.Add.Document.Action;
using System;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentAction.Action
{
  /// <summary>
  /// <see cref="IUserEnabledDocumentAction" /> action to delete the file <see cref="IDeletableDocumentFile" />.
  /// <para>This action is user enabled, but is only available when the <see cref="IDocumentFile" />
  /// is an instance of <see cref="IDeletableDocumentFile" />.</para>
  /// <para><b>Note:</b> The file is deleted on the <see cref="IOnSavedDocumentAction" />.</para>
  /// </summary>
  public class DeleteFileUserEnabledOnSavedDocumentAction : IOnSavedDocumentAction, IUserEnabledDocumentAction
  {
    /// <inheritdoc />
    public string ActionName => Strings.LinkFieldAddDocumentDeleteFileDocumentActionName;

    /// <inheritdoc />
    public bool IsEnabledByDefault => true;

    /// <inheritdoc />
    public bool CanUserChangeValue => true;

    /// <inheritdoc />
    public Task PerformActionAsync(IDocumentFile documentFile)
    {
      // Runs after the record is saved, so the original file is removed only once the save has
      // gone through.
      documentFile.AssertNotNull(nameof(documentFile));

      // The factory only offers this action for deletable files; reaching this branch means it was
      // attached to some other file.
      if (!(documentFile is IDeletableDocumentFile deletableDocumentFile))
      {
        throw new ArgumentException(nameof(documentFile));
      }

      // The returned task is passed straight through, so deletion failures surface to whoever
      // awaits it.
      return deletableDocumentFile.DeleteFileAsync();
    }
  }
}
