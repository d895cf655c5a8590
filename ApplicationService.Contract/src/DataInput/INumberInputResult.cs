namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides the input result of an integer input.
    /// </summary>
    public interface INumberInputResult<out TNumber>
    {
        /// <summary>
        /// Gets the number.
        /// </summary>
        TNumber Number { get; }

        /// <summary>
        /// Gets  a value indicating which input source was used to generate the number.
        /// </summary>
        NumberSource NumberSource { get; }
    }
}
