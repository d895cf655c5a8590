/*
 * Fails a document whose length exceeds the configured limit for linked documents, with an error
 * message that shows the limit in formatted form.
 */
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Formatter.File;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator
{
    public class FileSizeDocumentValidator : IDocumentValidator
    {
        private readonly IConstantProvider _constantProvider;
        private readonly IFileSizeFormatter _fileSizeFormatter;

        public FileSizeDocumentValidator(IConstantProvider constantProvider, IFileSizeFormatter fileSizeFormatter)
        {
            constantProvider.AssertNotNull(nameof(constantProvider));
            fileSizeFormatter.AssertNotNull(nameof(fileSizeFormatter));
            _constantProvider = constantProvider;
            _fileSizeFormatter = fileSizeFormatter;
        }

        public Task<ValidationResult> ValidateAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));

            // A document whose length is unknown passes this check.
            if (documentFile.FileLength.HasValue)
            {
                // The comparison is strict, so a file exactly at the limit passes.
                if (documentFile.FileLength.Value > _constantProvider.LinkedDocumentFileSizeLimit)
                {
                    // The message shows the limit, formatted by the file size formatter, and not
                    // the file's own size.
                    return Task.FromResult(new ValidationResult(false, 
                        InformativeMessage.Error(string.Format(Strings.LinkFieldAddDocumentFileTooBigDocumentValidatorMessage, _fileSizeFormatter.Format(_constantProvider.LinkedDocumentFileSizeLimit)))));
                }
            }

            return Task.FromResult(new ValidationResult(true));
        }
    }
}
