/*
 * Ranks grouped autocomplete suggestions against typed text with FuzzySharp and rebuilds the
 * groups from the matches. Subclasses call FilterSuggestions from ProcessTextInput. It flattens
 * every IGrouping<TKey,TValue> in the input into (key, text, value) entries and scores each
 * entry's text. It then regroups the entries that pass by their original key. SuggestionToText,
 * inherited from the base processor, supplies the scored text, and FuzzySearchRatioCutOff sets the
 * lowest score kept.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FuzzySharp;
using FuzzySharp.Extractor;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public abstract class BaseFuzzyGroupingAutocompleteFilteringProcessor<TKey, TValue> : BaseAutocompleteProcessor, IAutocompleteFilteringProcessor
    {
        #region Bindable Properties

        #region FuzzySearchRatioCutOff Property

        /// <summary>
        /// Scores below this value are discarded by ExtractSorted; the default of 50 keeps matches
        /// that FuzzySharp rates at least 50 on its 0 to 100 scale.
        /// </summary>
        public static readonly BindableProperty FuzzySearchRatioCutOffProperty = BindableProperty.Create(
            nameof(FuzzySearchRatioCutOff), typeof(int), typeof(BaseFuzzyGroupingAutocompleteFilteringProcessor<TKey, TValue>), defaultValue: 50);

        public int FuzzySearchRatioCutOff
        {
            get => (int)GetValue(FuzzySearchRatioCutOffProperty);
            set => SetValue(FuzzySearchRatioCutOffProperty, value);
        }

        #endregion

        #endregion

        #region Constructor

        protected BaseFuzzyGroupingAutocompleteFilteringProcessor() { }

        #endregion

        #region Methods

        protected IEnumerable<IGrouping<TKey, TValue>> FilterSuggestions(string textInput, IEnumerable suggestions, HashSet<object> suggestionsToSkip)
        {
            // With no text, every grouping is returned as is: no scoring, cutoff or skip set is
            // applied, and items that are not groupings are dropped.
            if (string.IsNullOrEmpty(textInput))
            {
                return suggestions.Cast<object>()
                      .Where(o => o is IGrouping<TKey, TValue>)
                      .Cast<IGrouping<TKey, TValue>>()
                      .ToList();
            }

            // Each entry keeps its group's key so it can be regrouped after scoring; items in
            // suggestionsToSkip are left out before any text is scored.
            var choices = suggestions.Cast<object>()
                           .Where(o => o is IGrouping<TKey, TValue>)
                           .Cast<IGrouping<TKey, TValue>>()
                           .SelectMany(g => g.Where(o => !suggestionsToSkip.Contains(o)).Select(o => (Key: g.Key, Text: SuggestionToText(o), Value: o)))
                           .ToList();

            // ExtractSorted returns matches in descending score order, and each result's Index
            // points back into choices, so null texts become empty strings rather than being
            // removed, which would shift those indexes. GroupBy orders groups by first appearance,
            // so the group holding the best match comes first. For example, entries A1 scoring 90,
            // B1 scoring 80 and A2 scoring 70 give A [A1, A2] then B [B1].
            return FuzzySharp.Process.ExtractSorted(textInput, choices.Select(c => c.Text ?? string.Empty), cutoff: FuzzySearchRatioCutOff)
                      .Select(r => r.Index < choices.Count
                      ? new
                      {
                          choices[r.Index].Key,
                          Score = r,
                          Suggestion = choices[r.Index]
                      }
                     : null)
                      .Where(s => s?.Score != null)

                      .GroupBy(s => s.Key)
                      .Select(group => new Grouping<TKey, TValue>
                      {
                          Key = group.Key,
                          Values = group.OrderByDescending(x => x.Score.Score)
                                      .Select(x => x.Suggestion.Value)
                                      .ToList()
                      })
                      .Where(g => g != null)
                      .ToList();
        }

        /// <summary>
        /// Minimal IGrouping whose Values list is filled by FilterSuggestions; enumerating it
        /// before Values is set throws.
        /// </summary>
        private class Grouping<TK, TV> : IGrouping<TK, TV>
        {
            public TK Key { get; set; }
            public IEnumerable<TV> Values { get; set; }

            public IEnumerator<TV> GetEnumerator()
            {
                return Values.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return Values.GetEnumerator();
            }
        }

        #endregion

        #region IAutocompleteFilteringProcessor Members

        public abstract void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip);

        #endregion
    }
}
