namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Input sources for the integer input result.
    /// </summary>
    public enum NumberSource
    {
        /// <summary>
        /// The source is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// The user entered the value using the keyboard.
        /// </summary>
        Keyboard,

        /// <summary>
        /// The user entered the value using the barcode feature.
        /// </summary>
        Barcode,

        /// <summary>
        /// The user entered the value using NFC.
        /// </summary>
        NFC
    }
}
