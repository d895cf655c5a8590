using System.Threading.Tasks;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A service for opening signature input dialogs.
    /// </summary>
    public interface ITempFileSignatureInputService
    {
        /// <summary>
        /// Displays a signature input.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The data input result.</returns>
        Task<DataInputResult<ITempFileSignatureResult>> InputSignatureAsync(SignatureInputConfiguration configuration);
    }
}
