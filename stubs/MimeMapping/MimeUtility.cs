// Stand-in for MimeUtility of the MimeMapping package (not served here): maps file extensions to
// MIME types and back, over a table of the common types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MimeMapping
{
    public static class MimeUtility
    {
        public const string UnknownMimeType = "application/octet-stream";

        /// <summary>
        /// MIME type by extension, the extension without its dot, ignoring case.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> TypeMap =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["3gp"] = "video/3gpp",
                ["avi"] = "video/x-msvideo",
                ["bmp"] = "image/bmp",
                ["csv"] = "text/csv",
                ["doc"] = "application/msword",
                ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                ["flv"] = "video/x-flv",
                ["gif"] = "image/gif",
                ["htm"] = "text/html",
                ["html"] = "text/html",
                ["jpe"] = "image/jpeg",
                ["jpeg"] = "image/jpeg",
                ["jpg"] = "image/jpeg",
                ["json"] = "application/json",
                ["m4a"] = "audio/mp4",
                ["m4v"] = "video/x-m4v",
                ["mov"] = "video/quicktime",
                ["mp3"] = "audio/mpeg",
                ["mp4"] = "video/mp4",
                ["mpeg"] = "video/mpeg",
                ["mpg"] = "video/mpeg",
                ["pdf"] = "application/pdf",
                ["png"] = "image/png",
                ["ppt"] = "application/vnd.ms-powerpoint",
                ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
                ["svg"] = "image/svg+xml",
                ["tif"] = "image/tiff",
                ["tiff"] = "image/tiff",
                ["txt"] = "text/plain",
                ["wav"] = "audio/wav",
                ["webm"] = "video/webm",
                ["webp"] = "image/webp",
                ["wma"] = "audio/x-ms-wma",
                ["xls"] = "application/vnd.ms-excel",
                ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
                ["xml"] = "text/xml",
                ["zip"] = "application/zip",
            };

        /// <summary>
        /// The MIME type of a file name, path or bare extension; unknown ones give application/octet-stream.
        /// </summary>
        public static string GetMimeMapping(string file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            var extension = file.Contains('.') ? Path.GetExtension(file).TrimStart('.') : file;
            return TypeMap.TryGetValue(extension, out var mimeType) ? mimeType : UnknownMimeType;
        }

        /// <summary>
        /// The extensions, without dot, of a MIME type; null when it is unknown.
        /// </summary>
        public static string[] GetExtensions(string mimeType)
        {
            var extensions = TypeMap
                .Where(kvp => string.Equals(kvp.Value, mimeType, StringComparison.OrdinalIgnoreCase))
                .Select(kvp => kvp.Key)
                .ToArray();
            return extensions.Length > 0 ? extensions : null;
        }
    }
}
