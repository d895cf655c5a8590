namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides the input result of a text input.
    /// </summary>
    public interface ITextInputResult
    {
        /// <summary>
        /// Gets the text.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Gets  a value indicating which input source was used to generate the text.
        /// </summary>
        TextSource TextSource { get; }
    }
}
