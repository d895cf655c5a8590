/*
 * Filters autocomplete suggestions against typed text, by plain substring match or by fuzzy score,
 * and hands the result to a suggestion view. The shared base turns each suggestion object into
 * display text through a delegate compiled from SuggestionType and the dotted SuggestionTextPath,
 * and rebuilds it lazily after either property changes. Each asynchronous processor pushes every
 * ProcessTextInput call into a subject, throttles bursts down to the last request, filters on the
 * task pool and calls UpdateSuggestions on the main thread. The two filtering bases differ only in
 * FilterSuggestions: substring matching keeps input order, while fuzzy matching orders by score.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FuzzySharp;
using FuzzySharp.Extractor;
using ReactiveUI;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Holds the configuration the filtering bases below share: the suggestion type and the member
    /// path that turn a suggestion into text.
    /// </summary>
    public abstract class BaseAutocompleteProcessor : BindableObject
    {
        /// <summary>
        /// Defaults to string; each suggestion is cast to this type before SuggestionTextPath is
        /// walked, and it is used only when a path is set.
        /// </summary>
        public static readonly BindableProperty SuggestionTypeProperty =
            BindableProperty.Create(nameof(SuggestionType), typeof(Type), typeof(BaseAutocompleteProcessor), typeof(string));

        public Type SuggestionType
        {
            get => (Type)GetValue(SuggestionTypeProperty);
            set => SetValue(SuggestionTypeProperty, value);
        }

        /// <summary>
        /// Dot-separated member chain, e.g. Address.City reads
        /// ((SuggestionType)suggestion).Address.City; a null or empty path means the suggestion
        /// itself is used as text if it is a string.
        /// </summary>
        public static readonly BindableProperty SuggestionTextPathProperty =
            BindableProperty.Create(nameof(SuggestionTextPath), typeof(string), typeof(BaseAutocompleteProcessor));

        public string SuggestionTextPath
        {
            get => (string)GetValue(SuggestionTextPathProperty);
            set => SetValue(SuggestionTextPathProperty, value);
        }

        /// <summary>
        /// Cached compiled text extractor; null means it must be rebuilt on the next read of
        /// SuggestionToText.
        /// </summary>
        private Func<object, string> _suggestionToText;

        protected Func<object, string> SuggestionToText
        {
            get
            {
                // Built on first read, so both bindable properties can be set, in any order,
                // before anything is compiled.
                if (_suggestionToText == null)
                {
                    UpdateSuggestionToText();
                }

                return _suggestionToText;
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only the cache is cleared here; compiling at this point could throw if the path is
            // set before its matching type, because the default type is string.
            if (propertyName == SuggestionTextPathProperty.PropertyName ||
                propertyName == SuggestionTypeProperty.PropertyName)
            {
                _suggestionToText = null;
            }
        }

        private void UpdateSuggestionToText()
        {
            // Without a path, non-string suggestions yield null text, so the substring filter
            // drops them and the fuzzy filter scores them as empty text.
            if (string.IsNullOrEmpty(SuggestionTextPath))
            {
                _suggestionToText = a => a as string;
            }
            else
            {
                // Builds suggestion => ((SuggestionType)suggestion).A.B with one member access per
                // path segment; an unknown member name makes PropertyOrField throw, a final member
                // not of type string makes Lambda throw, and a suggestion not of SuggestionType
                // fails the cast when the delegate runs.
                var oParam = Expression.Parameter(typeof(object), "suggestion");
                Expression exp = Expression.Convert(oParam, SuggestionType);

                var props = SuggestionTextPath.Split('.');

                foreach (var prop in props)
                {
                    exp = Expression.PropertyOrField(exp, prop);
                }

                // Compiled once and reused for every suggestion until a property change clears the
                // cache.
                _suggestionToText = Expression.Lambda<Func<object, string>>(exp, oParam).Compile();
            }
        }
    }

    public abstract class BaseAutocompleteFilteringProcessor
        : BaseAutocompleteProcessor, IAutocompleteFilteringProcessor
    {
        /// <summary>
        /// Keeps non-null suggestions that are not in suggestionsToSkip and whose text contains
        /// textInput, ignoring case, in input order; empty input keeps all of them. E.g. input "an"
        /// keeps "Banana" and "ANT" but not "bat".
        /// </summary>
        protected IEnumerable FilterSuggestions(string textInput, IEnumerable suggestions, HashSet<object> suggestionsToSkip)
        {
            // ToList runs the filter right away, so the work happens on the calling thread rather
            // than wherever the result is later enumerated.
            return suggestions.Cast<object>()
                              .Where(o => o != null && !suggestionsToSkip.Contains(o) &&
                                          (string.IsNullOrEmpty(textInput) || ((SuggestionToText?.Invoke(o)?.Contains(textInput, StringComparison.InvariantCultureIgnoreCase) ?? false)))).ToList();
        }

        public abstract void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip);
    }

    public class AsynchronousAutocompleteFilteringProcessor
        : BaseAutocompleteFilteringProcessor
    {
        /// <summary>
        /// Carries each request (text, suggestions, view, skip set) into the throttled pipeline
        /// built in the constructor.
        /// </summary>
        private ISubject<(string, IEnumerable, IAutocompleteSuggestionView, HashSet<object>)> _subject;

        public AsynchronousAutocompleteFilteringProcessor()
        {
            _subject = new Subject<(string, IEnumerable, IAutocompleteSuggestionView, HashSet<object>)>();

            // Throttle forwards a request only after none newer arrives within FilteringThrottle,
            // so typing a, ab, abc in quick succession filters only abc; filtering runs on the
            // task pool and UpdateSuggestions on the main thread.
            _subject.Throttle(FilteringThrottle)
                .ObserveOn(RxApp.TaskpoolScheduler)
                .Select(x => (FilterSuggestions(x.Item1, x.Item2, x.Item4), x.Item3))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                    x.Item2.UpdateSuggestions(x.Item1));
        }

        public static readonly BindableProperty FilteringThrottleProperty =
            BindableProperty.Create(nameof(FilteringThrottle), typeof(TimeSpan), typeof(AsynchronousAutocompleteFilteringProcessor), TimeSpan.FromSeconds(0.5));

        public TimeSpan FilteringThrottle
        {
            get => (TimeSpan)GetValue(FilteringThrottleProperty);
            set => SetValue(FilteringThrottleProperty, value);
        }

        public override void ProcessTextInput(string textInput, IEnumerable suggestions,
                                              IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)
        {
            // The skip set is copied because filtering happens later on another thread, so changes
            // the caller makes to its own set afterwards do not affect this request.
            var skip = new HashSet<object>(suggestionsToSkip.Cast<object>());
            _subject.OnNext((textInput, suggestions, autocompleteSuggestionView, skip));
        }
    }

    public abstract class BaseFuzzyAutocompleteFilteringProcessor
        : BaseAutocompleteProcessor, IAutocompleteFilteringProcessor
    {
        /// <summary>
        /// Score threshold passed to FuzzySharp as the cutoff, default 50 on its 0 to 100 scale.
        /// </summary>
        public static readonly BindableProperty FuzzySearchRatioCutOffProperty =
            BindableProperty.Create(nameof(FuzzySearchRatioCutOff), typeof(int), typeof(BaseFuzzyAutocompleteFilteringProcessor), 50);

        public int FuzzySearchRatioCutOff
        {
            get => (int)GetValue(FuzzySearchRatioCutOffProperty);
            set => SetValue(FuzzySearchRatioCutOffProperty, value);
        }

        protected IEnumerable FilterSuggestions(string textInput, IEnumerable suggestions, HashSet<object> suggestionsToSkip)
        {
            // Empty input returns the original sequence as it is, so nulls and skipped suggestions
            // are not removed in this case.
            if (string.IsNullOrEmpty(textInput))
            {
                return suggestions;
            }

            // Nulls and skipped items are dropped while each kept item stays paired with its text,
            // so choices and the strings given to ExtractSorted share indices.
            var choices = suggestions.Cast<object>().Select(o => o != null && !suggestionsToSkip.Contains(o)
                                                            ? (Suggestion: SuggestionToText?.Invoke(o), Context: o)
                                                            : (null, null))
                                     .Where(s => s.Context != null)
                                     .ToList();

            // Null text is scored as an empty string to keep indices aligned, and each result's
            // Index maps back to its suggestion, best score first. E.g. for choices [Apple,
            // Apricot, Banana], results with indices 1 then 0 give [Apricot, Apple].
            return Process.ExtractSorted(textInput, choices.Select(c => c.Suggestion ?? string.Empty), null,
                                        null, FuzzySearchRatioCutOff).Select(r =>
                                        choices.Count > r.Index ? choices[r.Index].Context : null)
                                    .Where(s => s != null).ToList();
        }

        public abstract void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip);
    }

    public class AsynchronousFuzzyAutocompleteFilteringProcessor
        : BaseFuzzyAutocompleteFilteringProcessor
    {
        private ISubject<(string, IEnumerable, IAutocompleteSuggestionView, HashSet<object>)> _subject;

        /// <summary>
        /// Same throttled pipeline as the substring processor, but it uses fuzzy filtering.
        /// </summary>
        public AsynchronousFuzzyAutocompleteFilteringProcessor()
        {
            _subject = new Subject<(string, IEnumerable, IAutocompleteSuggestionView, HashSet<object>)>();

            _subject.Throttle(FilteringThrottle)
                .ObserveOn(RxApp.TaskpoolScheduler)
                .Select(x => (FilterSuggestions(x.Item1, x.Item2, x.Item4), x.Item3))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                    x.Item2.UpdateSuggestions(x.Item1));
        }

        public static readonly BindableProperty FilteringThrottleProperty =
            BindableProperty.Create(nameof(FilteringThrottle), typeof(TimeSpan), typeof(AsynchronousFuzzyAutocompleteFilteringProcessor), TimeSpan.FromSeconds(0.5));

        public TimeSpan FilteringThrottle
        {
            get => (TimeSpan)GetValue(FilteringThrottleProperty);
            set => SetValue(FilteringThrottleProperty, value);
        }

        public override void ProcessTextInput(string textInput, IEnumerable suggestions, IAutocompleteSuggestionView autocompleteSuggestionView, HashSet<object> suggestionsToSkip)
        {
            // Copied for the same reason as in the substring processor: the request is filtered
            // later, away from the calling thread.
            var skip = new HashSet<object>(suggestionsToSkip.Cast<object>());
            _subject.OnNext((textInput, suggestions, autocompleteSuggestionView, skip));
        }
    }
}
