/*
 * Makes the FileFormatTypeConverter lookups available as extension calls on the enum and on
 * strings. Each method passes its arguments to the converter unchanged.
 */
using Common.Contract;

namespace Common.EnumConverter
{
    /// <summary>
    /// Extension forms of the <see cref="FileFormatTypeConverter"/> lookups.
    /// </summary>
    public static class FileFormatTypeConverterExtensions
    {
        public static string ToExtension(this FileFormatType fileFormatType)
            => FileFormatTypeConverter.ToExtension(fileFormatType);

        /// <summary>
        /// Unless the caller gives another value, the converter's fallback is
        /// application/octet-stream.
        /// </summary>
        public static string ToMimeType(this FileFormatType fileFormatType, string defaultMime = "application/octet-stream")
            => FileFormatTypeConverter.ToMimeType(fileFormatType, defaultMime);

        /// <summary>
        /// Called on any string, for example a file extension.
        /// </summary>
        public static FileFormatType FromExtension(this string extension)
            => FileFormatTypeConverter.FromExtension(extension);
    }
}
