/*
 * Removes typed or pasted characters that are not in a fixed set and, when a TextInputLayout is
 * given, shows a warning as helper text whenever characters were dropped. FilterFormatted keeps
 * only the allowed characters of the incoming source and returns null to let Android accept clean
 * input unchanged.
 */
namespace ApplicationService.Android.View.Dialog;

using Google.Android.Material.TextField;
using Java.Lang;
using System.Collections.Generic;
using System.Linq;

public class AllowedCharInputFilter : Java.Lang.Object, global::Android.Text.IInputFilter
{
    private readonly HashSet<char> _allowedChars;
    private readonly TextInputLayout _textInputLayout;

    public AllowedCharInputFilter(IEnumerable<char> allowedChars, TextInputLayout textInputLayout = null)
    {
        // A null sequence gives an empty set, so every character is then removed.
        this._allowedChars = new HashSet<char>(allowedChars ?? Enumerable.Empty<char>());
        this._textInputLayout = textInputLayout;
    }

    public ICharSequence FilterFormatted(ICharSequence source, int start, int end, global::Android.Text.ISpanned dest, int dstart, int dend)
    {
        // Exclude Enter and Tab
        var result = new Java.Lang.String(string.Join("",
            source.Where(c => this._allowedChars.Contains(c))));
        
        // Display an error message if the characters typed are not consumed.
        if (this._textInputLayout is { })
        {
            if (source.Length() != result.Length())
            {
                this._textInputLayout.HelperText = ApplicationService.Resources.i18n.Strings.TextInputAllowedCharacterFilterWarningMessage;  
            }
            else
            {
                this._textInputLayout.HelperText = null;
            }
        }

        // Example: with only digits allowed, the source "12a" yields "12", which replaces the
        // input. The source "12" returns null, so Android keeps it as typed.
        if (source.Length() != result.Length())  // No need to really filter characters when the `source` is clean
        {
            return result;
        }
        
        return null;
    }
}
