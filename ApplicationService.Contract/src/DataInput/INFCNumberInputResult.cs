using ApplicationService.Contract.Media.NFC;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A number input result for NFC sources.
    /// </summary>
    /// <typeparam name="TNumber">The type of the number.</typeparam>
    public interface INFCNumberInputResult<out TNumber> : INumberInputResult<TNumber>
    {
        /// <summary>
        /// Gets the tag.
        /// </summary>
        INFCTag Tag { get; }
    }
}
