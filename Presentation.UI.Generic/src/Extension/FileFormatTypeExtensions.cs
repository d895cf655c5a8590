/*
 * Picks an icon and display color for a file format in two stages. First the broad media family is
 * checked with IsAudio, IsImage and IsVideo. Only formats none of these accept reach the switch on
 * exact format values. Colors are set only for some switch cases; every other path keeps the Black
 * fallback. Csv and Zip take their glyphs from FontAwesomeHelper, while all other formats use
 * IcoFontHelper.
 */
using Common.Contract;
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Presentation.UI.Generic.Extension
{
    public static class FileFormatTypeExtensions
    {
        public static IFontBasedIcon ToFontBasedIcon(this FileFormatType fileFormatType, out Color displayColor)
        {
            // Black is what the caller gets for audio, image and video formats and for Txt, Csv,
            // Zip and the default case, since none of those paths assign a color. For example, Txt
            // returns the file-alt icon with Color.Black.
            var color = Color.Black;
            IFontBasedIcon fontBasedIcon;
            // The order of checks matters. A format accepted by IsAudio never reaches a later
            // check or the switch, even if it also has a case there. A format accepted by both
            // IsAudio and IsImage gets the audio icon.
            if (fileFormatType.IsAudio())
            {
                fontBasedIcon = IcoFontHelper.FromCode("file-audio", true, true);
            }
            else if (fileFormatType.IsImage())
            {
                fontBasedIcon = IcoFontHelper.FromCode("file-image", true, true);
            }
            else if (fileFormatType.IsVideo())
            {
                fontBasedIcon = IcoFontHelper.FromCode("file-video", true, true);
            }
            else
            {
                switch (fileFormatType)
                {
                    case FileFormatType.Folder:
                        fontBasedIcon = IcoFontHelper.FromCode("folder", true, true);
                        color = "#fccb2a".ToColor();
                        break;
                    // Stacked labels share one body, so Doc and Docx produce the same icon and
                    // color. Xls/Xlsx and Ppt/Pptx are paired the same way.
                    case FileFormatType.Doc:
                    case FileFormatType.Docx:
                        fontBasedIcon = IcoFontHelper.FromCode("file-word", true, true);
                        color = "#0064fc".ToColor();
                        break;
                    case FileFormatType.Pdf:
                        fontBasedIcon = IcoFontHelper.FromCode("file-pdf", true, true);
                        color = "#fc5344".ToColor();
                        break;
                    case FileFormatType.Txt:
                        fontBasedIcon = IcoFontHelper.FromCode("file-alt", true, true);
                        break;
                    case FileFormatType.Csv:
                        // This is a different icon set: the code is a class-style string and only
                        // one flag is passed, unlike the two flags given to IcoFontHelper.
                        fontBasedIcon = FontAwesomeHelper.FromCode("fas fa-file-csv", true);
                        break;
                    case FileFormatType.Xls:
                    case FileFormatType.Xlsx:
                        fontBasedIcon = IcoFontHelper.FromCode("file-excel", true, true);
                        color = "#1fbc1a".ToColor();
                        break;
                    case FileFormatType.Ppt:
                    case FileFormatType.Pptx:
                        fontBasedIcon = IcoFontHelper.FromCode("file-powerpoint", true, true);
                        color = "#fca119".ToColor();
                        break;
                    case FileFormatType.Zip:
                        fontBasedIcon = FontAwesomeHelper.FromCode("fas fa-file-archive", true);
                        break;
                    // Any format not matched above gets the generic file icon with the Black
                    // fallback.
                    default:
                        fontBasedIcon = IcoFontHelper.FromCode("file-file", true, true);
                        break;
                }
            }
            displayColor = color;
            return fontBasedIcon;
        }

        /// <summary>
        /// Same icon as the two-argument overload, with the color discarded.
        /// </summary>
        public static IFontBasedIcon ToFontBasedIcon(this FileFormatType fileFormatType)
        {
            return fileFormatType.ToFontBasedIcon(out _);
        }
    }
}
