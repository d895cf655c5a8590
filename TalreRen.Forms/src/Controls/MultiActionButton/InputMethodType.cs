/*
 * Default input types for the multi-action button; Unknown is the zero default.
 */
namespace TalreRen.Forms.Controls.MultiActionButton
{
    public enum InputMethodType
    {
        Unknown,
        Barcode,
        NFC
    }
}
