/*
 * Applies the inherited fuzzy filter on the calling thread and passes the result straight to the
 * view on each ProcessTextInput call. There is no throttling, so every call costs a full scoring
 * pass before it returns.
 */
using System.Collections;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    public class FuzzyGroupingSynchronousAutocompleteFilteringProcessor<TKey, TValue> : BaseFuzzyGroupingAutocompleteFilteringProcessor<TKey, TValue>
    {
        #region Constructor

        public FuzzyGroupingSynchronousAutocompleteFilteringProcessor() { }

        #endregion

        #region IAutocompleteFilteringProcessor Members

        public override void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)
        {
            var filteredSuggestions = FilterSuggestions(textInput, suggestions, suggestionsToSkip);
            autocompleteSuggestionView.UpdateSuggestions(filteredSuggestions);
        }

        #endregion
    }
}
