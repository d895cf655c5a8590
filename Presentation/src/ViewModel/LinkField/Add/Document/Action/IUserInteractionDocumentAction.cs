using System.Threading.Tasks;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// Action that can be taken before the linked file is saved.
    /// </summary>
    public interface IUserInteractionDocumentAction : IDocumentAction
    {
        /// <summary>
        /// Icon for the button that starts this action.
        /// </summary>
        IFontBasedIcon Icon { get; }
        
        /// <summary>
        /// Perform action before the saving.
        /// </summary>
        Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile);
    }
}
