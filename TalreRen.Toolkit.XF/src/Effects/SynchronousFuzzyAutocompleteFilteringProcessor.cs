using FuzzySharp;
using System.Collections;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An IAutocompleteFilteringProcessor implementation which is used to process a suggestion list using fuzzy matching in a synchronous fashion.
    /// </summary>
    public class SynchronousFuzzyAutocompleteFilteringProcessor : BaseFuzzyAutocompleteFilteringProcessor
    {
        /// <summary>
        /// Init.
        /// </summary>
        public SynchronousFuzzyAutocompleteFilteringProcessor() : base()
        {
        }

        /// <summary>
        /// Processes the given text input by fitering the input suggestions and updates the autocomplete suggestion view.
        /// </summary>
        /// <param name="textInput">The user input used to filter the suggestions.</param>
        /// <param name="suggestions">The list containing the suggestions to filter.</param>
        /// <param name="autocompleteSuggestionView">The view used to display the suggestions.</param>
        /// <param name="suggestionsToSkip">Suggestions to be skipped.</param>
        public override void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)
        {
            // Fuzzy scoring runs on the caller's thread, so its cost grows with the suggestion
            // count and adds directly to each keystroke.
            var filteredSuggestions = FilterSuggestions(textInput, suggestions, suggestionsToSkip);

            autocompleteSuggestionView.UpdateSuggestions(filteredSuggestions);
        }
    }
}
