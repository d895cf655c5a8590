/*
 * Maps a file category to an icon glyph and a display color, using a switch that picks an icon
 * code and a hex color string for each known category. Categories not listed fall through to the
 * default download icon and its own color. The overload without an out parameter delegates to the
 * first and discards the color, so both overloads always resolve the same icon.
 */
using Common.Extension;
using Presentation.Contract.Icon;
using Presentation.Icon;
using Presentation.ViewModel.DocumentRepository;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Presentation.UI.Generic.Extension
{
    public static class FileCategoryExtensions
    {
        public static IFontBasedIcon ToFontBasedIcon(this FileCategory fileCategory, out Color displayColor)
        {
            // Every branch, including default, overwrites this value, so Black never reaches the
            // caller here.
            var color = Color.Black;
            IFontBasedIcon fontBasedIcon;
            switch (fileCategory)
            {
                case FileCategory.Video:
                    fontBasedIcon = IcoFontHelper.FromCode("video-clapper", true, true);
                    color = "#673ab7".ToColor();
                    break;
                case FileCategory.Audio:
                    fontBasedIcon = IcoFontHelper.FromCode("audio", true, true);
                    color = "#ffc107".ToColor();
                    break;
                case FileCategory.Image:
                    fontBasedIcon = IcoFontHelper.FromCode("image", true, true);
                    color = "#009688".ToColor();
                    break;
                case FileCategory.Document:
                    fontBasedIcon = IcoFontHelper.FromCode("file-document", true, true);
                    color = "#cddc39".ToColor();
                    break;
                // Any other enum value, including an integer cast to FileCategory that has no
                // named member, lands here instead of throwing.
                default:
                    fontBasedIcon = IcoFontHelper.FromCode("download", true, true);
                    color = "#2196f3".ToColor();
                    break;
            }
            displayColor = color;
            return fontBasedIcon;
        }

        /// <summary>
        /// For callers that only need the glyph; `out _` throws the color away.
        /// </summary>
        public static IFontBasedIcon ToFontBasedIcon(this FileCategory fileCategory)
        {
            return fileCategory.ToFontBasedIcon(out _);
        }
    }
}
