/*
 * Lists the file and folder kinds the application tells apart. The last five members are aliases
 * that share the value of an earlier member.
 */
namespace Common.Contract
{
    /// <summary>
    /// Formats of the files the application handles.
    /// </summary>
    public enum FileFormatType
    {
        Unknown,
        Undefined,
        Directory,
        Folder,
        Avi,
        Bmp,
        Csv,
        Doc,
        Docx,
        Flv,
        Gif,
        Jpg,
        M4a,
        M4V,
        Mov,
        Mp3,
        Mp4,
        Mpeg,
        Pdf,
        Png,
        Ppt,
        Pptx,
        Svg,
        Tif,
        Txt,
        Video3gp,
        Wav,
        WebM,
        Webp,
        Wma,
        Xls,
        Xlsx,
        Zip,
        Document,
        Adaptable,
        /// <summary>
        /// An alias equals its target, so Jpeg, Image and Jpg compare equal, and ToString on that
        /// value may return any of the three names.
        /// </summary>
        Jpeg = Jpg,
        Image = Jpg,
        M4A = M4a,
        Mpg = Mpeg,
        SVG = Svg,
    }
}
