/*
 * Converts between FileFormatType values, file extensions and MIME types. Extension handling rests
 * on two hand-written tables, FromExtension and ToExtension; the MIME methods add a few fixed
 * mappings and otherwise use the MimeMapping library's tables, reusing the extension tables to
 * bridge between MIME type and enum. A lookup that finds nothing yields Unknown, an empty string
 * or the given default MIME type.
 */
using Common.Contract;
using MimeMapping;
using System;
using System.Linq;

namespace Common.EnumConverter
{
    public class FileFormatTypeConverter : AbstractEnumConverter<FileFormatType>
    {
        public static FileFormatType FromMimeType(string mimeType)
        {
            // Null or empty input is Unknown without consulting the library.
            if (string.IsNullOrEmpty(mimeType)) {
                return FileFormatType.Unknown;
            }

            // These two types are matched before the library lookup, so they map directly to Mp3
            // and Wav.
            if (mimeType == "audio/mpeg") {
                return FileFormatType.Mp3;
            }

            if (mimeType == "audio/x-wav") {
                return FileFormatType.Wav;
            }

            // Each extension the library lists for the type is tried in order, and the first one
            // FromExtension recognises wins; a null result counts as no extensions.
            var extensions = MimeUtility.GetExtensions(mimeType);
            foreach (string ext in extensions ?? Enumerable.Empty<string>()) {
                FileFormatType source = FromExtension(ext);
                if (source != FileFormatType.Unknown) {
                    return source;
                }
            }

            return FileFormatType.Unknown;
        }

        public static string ToMimeType(FileFormatType format, string defaultMime = "application/octet-stream")
        {
            FileFormatType source = format;
            switch (source)
            {
                // Mp3 is fixed to audio/mpeg, the same type FromMimeType maps back to Mp3.
                case FileFormatType.Mp3:
                    {
                        return "audio/mpeg";
                    }
                default:
                    {
                        // Unknown, and values without a ToExtension case such as Directory, get an
                        // empty extension here.
                        string ext = (source == FileFormatType.Unknown) ? string.Empty : ToExtension(source);
                        var trimmedExtension = ext.TrimStart('.');
                        string mappedMimeType;
                        // The lookup uses the extension without its dot: Pdf gives ".pdf", then
                        // "pdf"; if the library map holds that key, its mapping is returned,
                        // otherwise defaultMime.
                        if (MimeUtility.TypeMap.TryGetValue(trimmedExtension, out mappedMimeType))
                        {
                            return MimeUtility.GetMimeMapping(trimmedExtension);
                        }
                        return defaultMime;
                    }
            }
        }

        public static FileFormatType FromExtension(string value)
        {
            // Matching ignores case and any number of leading dots, and null becomes empty and so
            // Unknown; for example "..JPEG" becomes "jpeg" and returns Jpg.
            string key = value?.ToLowerInvariant().TrimStart('.') ?? string.Empty;
            switch (key)
            {
                case "avi":
                    return FileFormatType.Avi;
                case "csv":
                    return FileFormatType.Csv;
                case "directory":
                case "dir":
                    return FileFormatType.Directory;
                case "doc":
                    return FileFormatType.Doc;
                case "docx":
                    return FileFormatType.Docx;
                case "gif":
                    return FileFormatType.Gif;
                case "jpg":
                case "jpeg":
                    return FileFormatType.Jpg;
                case "m4a":
                    return FileFormatType.M4a;
                case "mov":
                    return FileFormatType.Mov;
                case "mp3":
                    return FileFormatType.Mp3;
                case "mp4":
                    return FileFormatType.Mp4;
                case "mpeg":
                    return FileFormatType.Mpeg;
                case "pdf":
                    return FileFormatType.Pdf;
                case "png":
                    return FileFormatType.Png;
                case "ppt":
                    return FileFormatType.Ppt;
                case "pptx":
                    return FileFormatType.Pptx;
                case "svg":
                    return FileFormatType.Svg;
                case "txt":
                    return FileFormatType.Txt;
                case "3gp":
                case "video3gp":
                    return FileFormatType.Video3gp;
                case "wav":
                    return FileFormatType.Wav;
                case "webp":
                    return FileFormatType.Webp;
                case "wma":
                    return FileFormatType.Wma;
                case "xls":
                    return FileFormatType.Xls;
                case "xlsx":
                    return FileFormatType.Xlsx;
                case "zip":
                    return FileFormatType.Zip;
                default:
                    return FileFormatType.Unknown;
            }
        }

        public static string ToExtension(FileFormatType value)
        {
            // Inverse of FromExtension for the listed formats, giving one dotted extension each,
            // so Jpg always gives ".jpg" even when it was parsed from "jpeg".
            switch (value)
            {
                case FileFormatType.Avi:
                    return ".avi";
                case FileFormatType.Csv:
                    return ".csv";
                case FileFormatType.Doc:
                    return ".doc";
                case FileFormatType.Docx:
                    return ".docx";
                case FileFormatType.Gif:
                    return ".gif";
                case FileFormatType.Jpg:
                    return ".jpg";
                case FileFormatType.M4a:
                    return ".m4a";
                case FileFormatType.Mov:
                    return ".mov";
                case FileFormatType.Mp3:
                    return ".mp3";
                case FileFormatType.Mp4:
                    return ".mp4";
                case FileFormatType.Mpeg:
                    return ".mpeg";
                case FileFormatType.Pdf:
                    return ".pdf";
                case FileFormatType.Png:
                    return ".png";
                case FileFormatType.Ppt:
                    return ".ppt";
                case FileFormatType.Pptx:
                    return ".pptx";
                case FileFormatType.Svg:
                    return ".svg";
                case FileFormatType.Txt:
                    return ".txt";
                case FileFormatType.Video3gp:
                    return ".3gp";
                case FileFormatType.Wav:
                    return ".wav";
                case FileFormatType.Webp:
                    return ".webp";
                case FileFormatType.Wma:
                    return ".wma";
                case FileFormatType.Xls:
                    return ".xls";
                case FileFormatType.Xlsx:
                    return ".xlsx";
                case FileFormatType.Zip:
                    return ".zip";
                // Unknown, Directory and any other value without a case give an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Parsing goes through the extension table instead of Enum.Parse, so it ignores case and
        /// never throws; each member named in that table lowercases to one of its labels, such as
        /// "Video3gp" and "Directory", so member names parse as well as extensions.
        /// </summary>
        public override FileFormatType FromString(string value)
        {
            return FromExtension(value);
        }
    }
}
