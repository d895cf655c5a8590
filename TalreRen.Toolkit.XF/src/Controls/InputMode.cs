using System;

namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// How chips are entered: as free text, from the suggestion source, or both.
    /// </summary>
    [Flags]
    public enum InputMode
    {
        FreeText = 1,
        FromSource = 2,
        Entry = FreeText,
        Simple = FreeText,
        Autocomplete = FromSource,
        Suggestions = FreeText | FromSource
    }
}
