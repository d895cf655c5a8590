using System.Threading.Tasks;

namespace Presentation.ViewModel.LinkField.Add.Document
{
    /// <summary>
    /// Validate document file in the Add linked documents flow.
    /// </summary>
    public interface IDocumentValidator
    {
        /// <summary>
        /// Runs before the file is linked, so a failing result can stop it from being added.
        /// </summary>
        Task<ValidationResult> ValidateAsync(IDocumentFile documentFile);
    }
}
