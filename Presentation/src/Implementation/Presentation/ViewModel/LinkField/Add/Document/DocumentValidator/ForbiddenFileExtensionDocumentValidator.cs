/*
 * Fails a document whose file extension is on a configured block list, ignoring case, and names
 * the offending extension in the error.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator
{
    public class ForbiddenFileExtensionDocumentValidator : IDocumentValidator
    {
        private readonly HashSet<string> _forbiddenFileExtension;

        public ForbiddenFileExtensionDocumentValidator(IEnumerable<string> forbiddenFileExtension)
        {
            forbiddenFileExtension.AssertNotNull(nameof(forbiddenFileExtension));
            // Entries are lowercased once here, and the file's extension is lowercased before
            // lookup, so ".EXE" matches ".exe". Path.GetExtension returns the leading dot, so
            // entries need that dot to match.
            _forbiddenFileExtension = new HashSet<string>(forbiddenFileExtension.Select(e => e.ToLowerInvariant()));
        }

        public Task<ValidationResult> ValidateAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));

            // Empty paths and paths without an extension pass.
            if (!string.IsNullOrEmpty(documentFile.FilePath) && Path.HasExtension(documentFile.FilePath))
            {
                string fileExtension = Path.GetExtension(documentFile.FilePath).ToLowerInvariant();
                if (_forbiddenFileExtension.Contains(fileExtension))
                {
                    return Task.FromResult(new ValidationResult(false, 
                        InformativeMessage.Error(string.Format(Strings.LinkFieldAddDocumentForbiddenFileExtensionDocumentValidatorMessage, fileExtension))));
                }
            }

            return Task.FromResult(new ValidationResult(true));
        }
    }
}
