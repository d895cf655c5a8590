using ApplicationService.Contract.Media.NFC;

namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// A text input result for NFC sources.
    /// </summary>
    public interface INFCTextInputResult : ITextInputResult
    {
        /// <summary>
        /// Gets the tag.
        /// </summary>
        INFCTag Tag { get; }
    }
}
