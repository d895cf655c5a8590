/*
 * Filters grouped autocomplete suggestions by a case-insensitive substring match and keeps the
 * input's group order and item order. Subclasses implement ProcessTextInput and call
 * FilterSuggestions. FilterSuggestions runs each item of every IGrouping<TKey,TValue> found in the
 * suggestions through a per-item test, using SuggestionToText from the base processor for the
 * text. It then drops the groups left empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TalreRen.Toolkit.XF.Effects
{
    public abstract class BaseGroupingAutocompleteFilteringProcessor<TKey, TValue> : BaseAutocompleteProcessor, IAutocompleteFilteringProcessor
    {
        #region Constructor

        protected BaseGroupingAutocompleteFilteringProcessor() { }

        #endregion

        #region Methods

        protected IEnumerable<IGrouping<TKey, TValue>> FilterSuggestions(string textInput, IEnumerable suggestions, HashSet<object> suggestionsToSkip)
        {
            return suggestions.Cast<object>()
                      .Where(o => o is IGrouping<TKey, TValue>)
                      .Cast<IGrouping<TKey, TValue>>()
                      .Select(g => new Grouping<TKey, TValue>
                      {
                          Key = g.Key,
                          Values = g.Where(o =>
                                      {
                                          // Null items and items in the skip set are removed even
                                          // when no text has been typed.
                                          if (o == null || suggestionsToSkip.Contains(o))
                                              return false;

                                          // Empty input matches every remaining item.
                                          if (string.IsNullOrEmpty(textInput))
                                              return true;

                                          var text = SuggestionToText(o);
                                          // The match is ordinal and ignores case, so typing "an"
                                          // keeps "Banana". An item whose text is null or empty
                                          // never matches a non-empty input.
                                          return !string.IsNullOrEmpty(text) && text.Contains(textInput, StringComparison.OrdinalIgnoreCase);
                                      })
                                      .ToList()
                      })
                      .Where(g => g?.Values?.Any() == true) // Remove empty grouped items
                      .ToList();
        }

        #endregion

        #region IAutocompleteFilteringProcessor Members

        public abstract void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip);

        #endregion

        #region Nested Types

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
    }
}
