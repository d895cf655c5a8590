/*
 * Builds a font-based icon from a code string.
 */
namespace Presentation.Contract.Icon
{
    public interface IFontBasedIconFactory
    {
        IFontBasedIcon FromCode(string code);
    }
}
