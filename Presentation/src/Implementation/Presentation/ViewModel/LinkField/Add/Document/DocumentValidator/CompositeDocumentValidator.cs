/*
 * Runs every registered validator on a document in parallel and reduces their results to the
 * single most important one. A validator that throws is logged and counted as a pass with no
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator
{
    public class CompositeDocumentValidator : IDocumentValidator
    {
        private readonly IList<IDocumentValidator> _documentValidators;
        private readonly ILogger _logger;

        public CompositeDocumentValidator(ILogger logger, IEnumerable<IDocumentValidator> documentValidators)
        {
            logger.AssertNotNull(nameof(logger));
            documentValidators.AssertNotNull(nameof(documentValidators));

            _logger = logger;
            _documentValidators = documentValidators.ToList();
        }

        public async Task<ValidationResult> ValidateAsync(IDocumentFile documentFile)
        {
            documentFile.AssertNotNull(nameof(documentFile));

            // Failing results sort before passing ones, and then the highest message level comes
            // first, with a missing message ranked as Info. So a failure beats a passing warning.
            // With no validators the result is the type's default value.
            return (await Task.WhenAll(_documentValidators.Select(v => Task.Run(async () =>
            {
                try
                {
                    return await v.ValidateAsync(documentFile);
                }
                catch (System.Exception e)
                {
                    _logger.Error(e);
                    return new ValidationResult(true);
                }
            }))))
            .OrderBy(r => r.IsValid)
            .ThenByDescending(r => r.InformativeMessage?.Level ?? MessageLevel.Info)
            .FirstOrDefault();
        }
    }
}
