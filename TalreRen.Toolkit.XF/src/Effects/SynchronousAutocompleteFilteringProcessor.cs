using System.Collections;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An IAutocompleteFilteringProcessor used to process a suggestion list in a synchronous fashion.
    /// <remarks>
    /// This processor might produce UI lags on the user side if the suggestions list is large.
    /// </remarks>
    /// </summary>
    public class SynchronousAutocompleteFilteringProcessor : BaseAutocompleteFilteringProcessor
    {
        /// <summary>
        /// Init.
        /// </summary>
        public SynchronousAutocompleteFilteringProcessor() : base()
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
            // Runs on the caller's thread, which for the autocomplete effect is the UI thread, so
            // large suggestion lists delay input handling.
            var filteredSuggestions = FilterSuggestions(textInput, suggestions, suggestionsToSkip);

            autocompleteSuggestionView.UpdateSuggestions(filteredSuggestions);
        }
    }
}
