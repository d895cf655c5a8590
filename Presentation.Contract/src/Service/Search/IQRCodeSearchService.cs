using System.Threading.Tasks;

namespace Presentation.Contract.Service.Search
{
    /// <summary>
    /// This interface declares methods for QR search service.
    /// </summary>
    public interface IQRCodeSearchService
    {
        /// <summary>
        /// Searches the items using QR code asynchronously.
        /// </summary>
        Task SearchItemsUsingQRCodeAsync();
    }
}
