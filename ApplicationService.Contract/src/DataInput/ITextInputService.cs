using System.Threading.Tasks;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A service for opening text input dialogs.
    /// </summary>
    public interface ITextInputService
    {
        /// <summary>
        /// Displays a text input.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The data input result.</returns>
        Task<DataInputResult<ITextInputResult>> InputTextAsync(TextInputConfiguration configuration);
    }
}
