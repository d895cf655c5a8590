using System.Threading.Tasks;

namespace Presentation.Contract.Service.Search
{
    /// <summary>
    /// This interface declares methods for NFC tag search service.
    /// </summary>
    public interface INFCTagSearchService
    {
        /// <summary>
        /// Gets whether performing NFC tag search is supported(might not be the case on some devices).
        /// </summary>
        bool IsSupported { get; }

        /// <summary>
        /// Searches the items using NFC tag asynchronously.
        /// </summary>
        Task SearchItemsUsingNFCTagAsync();
    }
}
