using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Applies a picked suggestion to the input.
    /// </summary>
    public interface IAutocompleteSelectionProcessor
    {
        void ProcessSelectedItemInput(object selectedItem, HashSet<object> suggestionsToSkip);

        void OnSuggestionsToSkipUpdated(HashSet<object> suggestionsToSkip);
    }
}
