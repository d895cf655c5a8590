using System.Text;

namespace Presentation.Contract.Service.Media.NFC
{
    /// <summary>
    /// NFC tag encoding
    /// </summary>
    public enum Encoding
    {
        /// <summary>
        /// Unknown encoding
        /// </summary>
        Unknown,

        /// <summary>
        /// ASCII encoding
        /// </summary>
        ASCII,

        /// <summary>
        /// UTF8 encoding
        /// </summary>
        UTF8,

        /// <summary>
        /// Hex encoding
        /// </summary>
        HexString,

        /// <summary>
        /// Base64 encoding
        /// </summary>
        Base64
    }
}
