/*
 * Filters grouped suggestions off the UI thread and delivers only the latest request once calls
 * pause. ProcessTextInput pushes each request into a subject. The pipeline built in the
 * constructor throttles those requests and runs the inherited fuzzy FilterSuggestions on the task
 * pool. It then switches to the main thread to hand the result to the view that came with that
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ReactiveUI;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class FuzzyGroupingAsynchronousAutocompleteFilteringProcessor<TKey, TValue> : BaseFuzzyGroupingAutocompleteFilteringProcessor<TKey, TValue>
    {
        #region Fields

        ISubject<(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)> _subject;

        #endregion

        #region Constructor

        public FuzzyGroupingAsynchronousAutocompleteFilteringProcessor()
        {
            _subject = new Subject<(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)>();
            // Throttle emits a request only after FilteringThrottle passes with no newer one. With
            // the 1 second default, calls at 0, 0.4 and 0.8 seconds give a single filter of the
            // 0.8 second input at about 1.8 seconds. The duration is read once here, so later
            // changes to the property do not reach this pipeline.
            _subject.Throttle(FilteringThrottle)
                    .ObserveOn(RxApp.TaskpoolScheduler)
                    .Select(x => (FilteredSuggestions: FilterSuggestions(x.textInput, x.suggestions, x.suggestionsToSkip), x.autocompleteSuggestionView))
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(x => x.autocompleteSuggestionView.UpdateSuggestions(x.FilteredSuggestions));
        }

        #endregion

        #region Bindable Properties

        #region FilteringThrottle Property

        public static readonly BindableProperty FilteringThrottleProperty = BindableProperty.Create(
           nameof(FilteringThrottle), typeof(TimeSpan), typeof(FuzzyGroupingAsynchronousAutocompleteFilteringProcessor<TKey, TValue>), defaultValue: TimeSpan.FromSeconds(1));

        public TimeSpan FilteringThrottle
        {
            get => (TimeSpan)GetValue(FilteringThrottleProperty);
            set => SetValue(FilteringThrottleProperty, value);
        }

        #endregion

        #endregion

        #region IAutocompleteFilteringProcessor Members

        public override void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)
        {
            // Returns at once; the view is updated later by the pipeline, and only if no newer
            // request arrives within the throttle window.
            _subject.OnNext((textInput, suggestions, autocompleteSuggestionView, suggestionsToSkip));
        }

        #endregion
    }
}
