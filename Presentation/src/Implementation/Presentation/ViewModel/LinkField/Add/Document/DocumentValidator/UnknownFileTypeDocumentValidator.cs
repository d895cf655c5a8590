/*
 * Lets a document of unknown file format through with a warning; every other format passes with no
 * message.
 */
using Common.Contract;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator
{
    public class UnknownFileTypeDocumentValidator : IDocumentValidator
    {
        public Task<ValidationResult> ValidateAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));

            // The result is valid in both branches, so this check never blocks a document.
            if (documentFile.FileFormat == FileFormatType.Unknown)
            {
                return Task.FromResult(new ValidationResult(true,
                    InformativeMessage.Warning(Strings.LinkFieldAddDocumentUnknownFileTypeDocumentValidatorMessage)));
            }

            return Task.FromResult(new ValidationResult(true));
        }
    }
}
