namespace ApplicationService.Contract.DataInput
{
    /// <summary>
    /// Resource sources for the text input result.
    /// </summary>
    public enum TextSource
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
