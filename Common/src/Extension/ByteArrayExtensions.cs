using System;

using Common.Contract;
using Common.EnumConverter;

namespace Common.Extension
{
    /// <summary>
    ///     Contains byte[] extensions
    /// </summary>
    public static class ByteArrayExtensions
    {
        /// <summary>
        ///     Converts the encoded evidence to a base64 string.
        /// </summary>
        public static string ToBase64(this byte[] bytes) 
            => Convert.ToBase64String(bytes);

        /// <summary>
        ///     Converts the encoded evidence to a data URI (<see href="https://developer.mozilla.org/en-US/docs/Web/HTTP/Basics_of_HTTP/Data_URIs"/>).
        /// </summary>
        /// <remarks>
        /// 	<para>This format can be directly inserted into html and displayed by modern browsers (<see href="https://en.wikipedia.org/wiki/Comparison_of_web_browsers#HTML5_support"/>):</para>
        /// 	<code><![CDATA[
        /// 	<img src="<This result>" alt="Embedded image" />
        /// 
        /// 	<!-- And if the renderer does not support embedded images: -->
        /// 	<img src="<filename or http(s) url>" alt="Folder Image" />]]>
        /// 	</code>
        /// </remarks>
        public static string ToDataUri(this byte[] bytes, FileFormatType fileFormat)
            => $"data:{FileFormatTypeConverter.ToMimeType(fileFormat, "application/octet-stream")};base64,{Convert.ToBase64String(bytes)}";

        /// <summary>
        ///     Converts the encoded evidence to a data URI (<see href="https://developer.mozilla.org/en-US/docs/Web/HTTP/Basics_of_HTTP/Data_URIs"/>).
        /// </summary>
        /// <remarks>
        /// 	<para>This format can be directly inserted into html and displayed by modern browsers (<see href="https://en.wikipedia.org/wiki/Comparison_of_web_browsers#HTML5_support"/>):</para>
        /// 	<code><![CDATA[
        /// 	<img src="<This result>" alt="Embedded image" />
        /// 
        /// 	<!-- And if the renderer does not support embedded images: -->
        /// 	<img src="<filename or http(s) url>" alt="Folder Image" />]]>
        /// 	</code>
        /// </remarks>
        public static string ToDataUri(this byte[] bytes, string fileFormat)
            => ToDataUri(bytes, FileFormatTypeConverter.FromExtension(fileFormat));

        /// <summary>
        ///     Converts the bytes to a hexadecimal representation where each byte is represented by two hexadecimal chars
        /// </summary>
        public static string ToHexString(this byte[] bytes)
            => BitConverter.ToString(bytes).Replace("-", string.Empty);
    }
}
