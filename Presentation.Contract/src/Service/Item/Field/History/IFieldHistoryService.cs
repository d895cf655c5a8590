using System.Threading.Tasks;

namespace Presentation.Contract.Service.Item.Field.History
{
    /// <summary>
    /// This interface declares methods for field history service.
    /// </summary>
    public interface IFieldHistoryService
    {
        /// <summary>
        /// Presents the info dialog containing fiels history details.
        /// </summary>
        /// <param name="fieldHistory">field history to be presented</param>
        /// <typeparam name="TFieldHistory">Field history type</typeparam>
        Task ShowFieldHistoryInfoAsync<TFieldHistory>(TFieldHistory fieldHistory);
    }
}
