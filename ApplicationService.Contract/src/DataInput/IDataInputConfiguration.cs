namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Provides an input configuration.
    /// </summary>
    public interface IDataInputConfiguration
    {
        /// <summary>
        /// Gets the input title.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Gets the input message.
        /// </summary>
        string Message { get; }
    }
}
