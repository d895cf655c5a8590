using System.Collections;
using System.Collections.Generic;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An IAutocompleteFilteringProcessor used to process a suggestion list in a synchronous fashion
    /// which groups the suggestions.
    /// <remarks>
    /// This processor might produce UI lags on the user side if the suggestions list is large.
    /// </remarks>
    /// </summary>
    /// <typeparam name="TKey">The type by which the items are to be grouped by.</typeparam>
    /// <typeparam name="TValue">The items that are to be filtered.</typeparam>
    public class GroupingSynchronousAutocompleteFilteringProcessor<TKey, TValue> : BaseGroupingAutocompleteFilteringProcessor<TKey, TValue>
    {
        /// <summary>
        /// Init.
        /// </summary>
        public GroupingSynchronousAutocompleteFilteringProcessor() : base()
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
            // Filtering and the view update both run on the calling thread, so the view shows the
            // result before this method returns.
            var filteredSuggestions = FilterSuggestions(textInput, suggestions, suggestionsToSkip);

            autocompleteSuggestionView.UpdateSuggestions(filteredSuggestions);
        }
    }
}
