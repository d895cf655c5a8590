using System.Threading.Tasks;

namespace ApplicationService.Contract.Clipboard
{
    /// <summary>
    /// Interface to interact with the global clipboard
    /// </summary>
    public interface IClipboardService<T>
    {
        /// <summary>
        /// Copies the given value to the global clipboard.
        /// </summary>
        /// <param name="value">The value to copy to the global clipboard.</param>
        Task ToClipboardAsync(T value);

        /// <summary>
        /// Gets the value of the object copied.
        /// </summary>
        Task<T> FromClipBoardAsync();
    }
}
