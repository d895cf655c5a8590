/*
 * Describes an icon drawn from a font, with its font family, glyph value and label.
 */
namespace Presentation.Contract.Icon
{
    public enum FontBasedIconFontType
    {
        /// <summary>
        /// Unknown comes first, so it is the enum's default value.
        /// </summary>
        Unknown,
        FontAwesomeBrandsRegular,
        FontAwesomeFreeRegular,
        FontAwesomeFreeSolid,
        MaterialIconsRegular,
        MaterialDesignIcons,
        IcoFont,
    }

    public interface IFontBasedIcon
    {
        FontBasedIconFontType Font { get; }
        string Value { get; }
        string Label { get; }
    }
}
