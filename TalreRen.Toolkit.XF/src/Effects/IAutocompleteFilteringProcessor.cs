using System.Collections;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Filters the suggestions for the typed text and hands them to the suggestion view.
    /// </summary>
    public interface IAutocompleteFilteringProcessor
    {
        void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip);
    }
}
