/*
 * Runs images through the classification service and adds a warning when the not-safe-for-work
 * confidence is above the configured threshold; the document still passes. Files that are not
 * images pass without their content being read.
 */
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.AI;
using Common.Extension;
using Presentation.Contract.Provider;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.ViewModel.LinkField.Add.Document;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add.Document.DocumentValidator
{
    public class NsfwImageDocumentValidator : IDocumentValidator
    {
        private readonly INsfwClassificationService _nsfwClassificationService;
        private readonly IConstantProvider _constantProvider;

        public NsfwImageDocumentValidator(INsfwClassificationService nsfwClassificationService, IConstantProvider constantProvider)
        {
            nsfwClassificationService.AssertNotNull(nameof(nsfwClassificationService));
            constantProvider.AssertNotNull(nameof(constantProvider));

            _nsfwClassificationService = nsfwClassificationService;
            _constantProvider = constantProvider;
        }

        public async Task<ValidationResult> ValidateAsync(IDocumentFile documentFile)
        {
            // Non-image formats skip both the classifier and the opening of the stream.
            if (!documentFile.FileFormat.IsImage())
            {
                return new ValidationResult(true);
            }

            // Only the not-safe-for-work label is used; if it is missing from the predictions, the image passes
            // without a message.
            IPrediction<NsfwLabel> pornPrediction = (await _nsfwClassificationService.PredictImageAsync(documentFile.GetDocumentStream()))
                .FirstOrDefault(p => p.Label == NsfwLabel.NotSafeForWork);

            // A missing prediction makes the lifted comparison false, so the image passes. The
            // comparison is strict, so a confidence equal to the threshold adds no warning.
            if (pornPrediction?.Confidence > _constantProvider.NsfwPredictionConfidenceThreshold)
            {
                // The result stays valid, and the warning shows Confidence times 100, so 0.87 is
                // shown as 87.
                return new ValidationResult(true,
                    InformativeMessage.Warning(string.Format(Strings.LinkFieldAddDocumentNsfwImageDocumentValidatorMessage, pornPrediction.Confidence * 100)));
            }

            return new ValidationResult(true);
        }
    }
}
