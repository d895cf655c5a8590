using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An IAutocompleteFilteringProcessor used to process a suggestion list which is delegated to a background thread
    /// which groups the suggestions.
    /// </summary>
    /// <typeparam name="TKey">The type by which the items are to be grouped by.</typeparam>
    /// <typeparam name="TValue">The items that are to be filtered.</typeparam>
    public class GroupingAsynchronousAutocompleteFilteringProcessor<TKey, TValue> : BaseGroupingAutocompleteFilteringProcessor<TKey, TValue>
    {
        /// <summary>
        /// The default of one second only matters at construction: the constructor reads
        /// FilteringThrottle before any binding or XAML setter can run, so changing this property
        /// later does not change the throttle of the pipeline.
        /// </summary>
        public static readonly BindableProperty FilteringThrottleProperty =
           BindableProperty.Create(nameof(FilteringThrottle), typeof(TimeSpan), typeof(GroupingAsynchronousAutocompleteFilteringProcessor<TKey, TValue>), TimeSpan.FromSeconds(1));

        private readonly System.Reactive.Subjects.ISubject<(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)> _subject;

        /// <summary>
        /// The duration a filtering request to be throttled for.
        /// </summary>
        public TimeSpan FilteringThrottle
        {
            get => (TimeSpan)GetValue(FilteringThrottleProperty);
            set => SetValue(FilteringThrottleProperty, value);
        }

        /// <summary>
        /// Init.
        /// </summary>
        public GroupingAsynchronousAutocompleteFilteringProcessor()
        {
            // One subject per processor instance, so all inputs that share this processor share
            // one throttle window.
            _subject = new System.Reactive.Subjects.Subject<(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)>();

            // Throttle keeps only the last request of a burst: a request is dropped whenever
            // another arrives within the window, so only the final text of a typing pause is
            // filtered.
            _subject
               .Throttle(FilteringThrottle)
               .ObserveOn(RxApp.TaskpoolScheduler)
               .Select(x =>
               {
                   // Filtering runs on the task pool, so FilterSuggestions must not touch UI
                   // objects, and the suggestions collection and the skip set may be read while
                   // the main thread changes them.
                   var filteredSuggestions = FilterSuggestions(x.textInput, x.suggestions, x.suggestionsToSkip);

                   return (filteredSuggestions, x.autocompleteSuggestionView);
               })
               .ObserveOn(RxApp.MainThreadScheduler)
               .Subscribe(x =>
               {
                   // Hopping back to the main thread is required because UpdateSuggestions changes
                   // the displayed view.
                   x.autocompleteSuggestionView.UpdateSuggestions(x.filteredSuggestions);
               });           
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
            // Returns at once; the view is updated later, after the throttle window and the
            // background filter, and not at all if a newer request arrives first.
            _subject.OnNext((textInput, suggestions, autocompleteSuggestionView, suggestionsToSkip));
        }
    }
}
