using System.Threading.Tasks;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A service for opening number input dialogs.
    /// </summary>
    public interface INumberInputService
    {
        /// <summary>
        /// Displays an integer-based input.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The data input result.</returns>
        Task<DataInputResult<INumberInputResult<int>>> InputIntegerAsync(IntegerInputConfiguration configuration);

        /// <summary>
        /// Displays a decimal-based input.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns>The data input result.</returns>
        Task<DataInputResult<INumberInputResult<decimal>>> InputDecimalAsync(DecimalInputConfiguration configuration);
    }
}
