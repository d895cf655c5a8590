using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An effect that provides autocomplete/suggestion capabilities to an InputView.
    /// </summary>
    public class InputViewAutocompleteEffect : RoutingEffect
    {
        /// <summary>
        /// Attached bindable property used to set the autocompleted entry item source.
        /// </summary>
        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.CreateAttached("Suggestions", typeof(IEnumerable), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property used to set the minimum number of charactes that need to be entered before
        /// the autocomplete suggestions are shown.
        /// <remarks>
        /// This is optional. If not specified, the default value is 0.
        /// </remarks>
        /// </summary>
        public static readonly BindableProperty MinCharacterCountProperty =
            BindableProperty.CreateAttached("MinCharacterCount", typeof(int), typeof(InputViewAutocompleteEffect), 0, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property used to specify an auchor view for the autocomplete suggestions.
        /// <remarks>
        /// This is optional. If not specified, the parent view of the entry will be used.
        /// </remarks>
        /// </summary>
        public static readonly BindableProperty AnchorViewProperty =
            BindableProperty.CreateAttached("AnchorView", typeof(View), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property indicating if the autocomplete view should be anchored to the bottom of the
        /// autocomplete suggestion view. Set to true if the view should be displayed below. Set to false
        /// if the view should be displayed above of the autocomplete suggestion view.
        /// <remarks>
        /// This is optional. Default is true.
        /// </remarks>
        /// </summary>
        public static readonly BindableProperty ShowAutocompleteSuggestionViewAsDropdownProperty =
            BindableProperty.CreateAttached("ShowAutocompleteSuggestionViewAsDropdown", typeof(bool), typeof(InputViewAutocompleteEffect), true, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property of type <see cref="IAutocompleteSuggestionView"/> which defines the behaviour of the autocompleteSuggestionView.
        /// </summary>
        public static readonly BindableProperty AutocompleteSuggestionViewProperty =
            BindableProperty.CreateAttached("AutocompleteSuggestionView", typeof(IAutocompleteSuggestionView), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property of type <see cref="IAutocompleteFilteringProcessor"/> which defines the behaviour of the container processing the suggestions based on the user's input.
        ///
        /// There are several implementations of this interface available:
        /// <list type="bullet">
        /// <item>
        /// <term><see cref="SynchronousAutocompleteFilteringProcessor"/></term>
        /// <description>filtering is done in a synchronous fashion</description>
        /// </item>
        /// <item>
        /// <term><see cref="GroupingAsynchronousAutocompleteFilteringProcessor{TKey, TValue}"/></term>
        /// <description>filtering and grouping is done in an asynchronous task with throttling</description>
        /// </item>
        /// <item>
        /// <term><see cref="BaseFuzzyAutocompleteFilteringProcessor"/></term>
        /// <description>suggestions are filtered using fuzzy matching</description>
        /// </item>
        /// </list>
        /// </summary>
        public static readonly BindableProperty AutocompleteFilteringProcessorProperty =
            BindableProperty.CreateAttached("AutocompleteFilteringProcessor", typeof(IAutocompleteFilteringProcessor), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property of type <see cref="IAutocompleteSelectionProcessor"/> which defines the behaviour of the entry / container layout containing the autocompleted entry and autocomplete suggestion view when performing an autocomplete suggestion selection.
        ///
        /// One implementation is
        /// <see cref="InputViewValueSetterAutocompleteSelectionProcessor"/>, which sets the <see cref="Xamarin.Forms.InputView"/>.Text value to the display value of the user's selection.
        /// </summary>
        public static readonly BindableProperty AutocompleteSelectionProcessorProperty =
            BindableProperty.CreateAttached("AutocompleteSelectionProcessor", typeof(IAutocompleteSelectionProcessor), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        /// <summary>
        /// Attached bindable property of type <see cref="IAutocompleteSuggestionToSkipManager"/>.
        ///
        /// This interface defines the behaviour of skipping suggestions when user input is
        /// processed and notifies when the suggestions to skip need to be refreshed.
        /// </summary>
        public static readonly BindableProperty AutocompleteSuggestionToSkipManagerProperty =
            BindableProperty.CreateAttached("AutocompleteSuggestionToSkipManager", typeof(IAutocompleteSuggestionToSkipManager), typeof(InputViewAutocompleteEffect), null, propertyChanged: OnPropertyChanged);

        private bool _isInitialized;
        private readonly HashSet<object> _suggestionsToSkip;

        /// <summary>
        /// The collection of values used to make the suggestions.
        /// </summary>
        public IEnumerable Suggestions { get; set; }

        /// <summary>
        /// The number of characters the use needs to enter before the suggestion list is displayed.
        /// </summary>
        public int MinCharacterCount { get; set; }

        /// <summary>
        /// The view the suggestion list is anchored to.
        /// </summary>
        public View AnchorView { get; set; }

        /// <summary>
        /// Indicates if autocomplete suggestion list should be anchored to the bottom (false means the autocomplete suggestion list is anchored to the top).
        /// </summary>
        public bool ShowAutocompleteSuggestionViewAsDropdown { get; set; }

        /// <summary>
        /// The view responsible for autocomplete suggestion view behaviour.
        /// </summary>
        public IAutocompleteSuggestionView AutocompleteSuggestionView { get; set; }

        /// <summary>
        /// The filtering processor used to filter suggestions based on the user input.
        /// </summary>
        public IAutocompleteFilteringProcessor AutocompleteFilteringProcessor { get; set; }

        /// <summary>
        /// The processor used to provide a behaviour when an entry selection is made.
        /// </summary>
        public IAutocompleteSelectionProcessor AutocompleteSelectionProcessor { get; set; }

        /// <summary>
        /// The processor used to keep track of which items are to be skipped.
        /// </summary>
        public IAutocompleteSuggestionToSkipManager AutocompleteSuggestionToSkipManager { get; set; }

        /// <summary>
        /// An event that is triggered when the suggestions should be shown. This usually occurs when the InputView
        /// has been given focus.
        /// </summary>
        public event EventHandler ShouldShowSuggestions;

        /// <summary>
        /// An event that is triggered when the suggestions should be hidden. This usually occurs when the InputView
        /// has had focus taken away.
        /// </summary>
        public event EventHandler ShouldHideSuggestions;
        private InputView InputView { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputViewAutocompleteEffect"/> class.
        /// </summary>
        public InputViewAutocompleteEffect() : base("TalreRen.Toolkit.XF.Effects.InputViewAutocompleteEffect")
        {
            _suggestionsToSkip = new HashSet<object>();
        }

        /// <summary>
        /// Initializes the state of the effect by subscribing to events.
        /// </summary>
        /// <param name="element">The entry context for the effect.</param>
        public void Init(Element element)
        {
            // Guards against subscribing twice, which would run every handler twice per event.
            if (_isInitialized) return;

            if (!(element is InputView inputView))
            {
                // Thrown from OnAttached, so attaching this effect to anything that is not an
                // InputView fails at attach time.
                throw new Exception($"{GetType().Name} applies only to InputView");
            }

            InputView = inputView;
            inputView.TextChanged += OnTextChanged;
            inputView.PropertyChanged += OnPropertyChanged;
            // AutocompleteSuggestionView is dereferenced without a check; the attached-property
            // factory only creates the effect when it is set.
            AutocompleteSuggestionView.ShouldHideSuggestions += OnAutocompleteSuggestionViewShouldHideSuggestions;
            AutocompleteSuggestionView.ItemSelected += OnSuggestionItemSelected;

            if (AutocompleteSuggestionToSkipManager != null)
            {
                AutocompleteSuggestionToSkipManager.SuggestionsNeedToBeRefreshed += OnSuggestionsNeedToBeRefreshed;
            }

            // Runs before _isInitialized is set and also filters once, so
            // AutocompleteFilteringProcessor must already be set here; a null selection
            // processor is skipped.
            UpdateSuggestionsToSkip();

            _isInitialized = true;
        }

        /// <summary>
        /// Uninitializes the state of the effect by unsubscribing from events.
        /// </summary>
        /// <param name="element">The entry context for the effect.</param>
        public void DeInit(Element element)
        {
            // Only an initialized effect attached to an InputView unsubscribes, mirroring the
            // checks in Init.
            if (!_isInitialized || !(element is InputView inputView)) return;

            inputView.TextChanged -= OnTextChanged;
            inputView.PropertyChanged -= OnPropertyChanged;
            AutocompleteSuggestionView.ShouldHideSuggestions -= OnAutocompleteSuggestionViewShouldHideSuggestions;
            AutocompleteSuggestionView.ItemSelected -= OnSuggestionItemSelected;

            if (AutocompleteSuggestionToSkipManager != null)
            {
                AutocompleteSuggestionToSkipManager.SuggestionsNeedToBeRefreshed -= OnSuggestionsNeedToBeRefreshed;
            }

            // Cleared so the effect no longer keeps the view alive once detached.
            InputView = null;
            _isInitialized = false;
        }

        /// <summary>
        /// Send the event notification that suggestions should be shown.
        /// </summary>
        public void SendShowSuggestions()
        {
            ShouldShowSuggestions?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Send the event notification that suggestions should be hidden.
        /// </summary>
        public void SendHideSuggestions()
        {
            ShouldHideSuggestions?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Init(Element);
        }

        protected override void OnDetached()
        {
            base.OnDetached();
            DeInit(Element);
        }

        /// <summary>
        /// Text shorter than MinCharacterCount hides the list instead of filtering; with the
        /// default of 0 every change, including clearing the field, refilters.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs eventArgs)
        {
            var inputView = (sender as InputView);
            var text = inputView.Text ?? string.Empty;

            if (text.Length < MinCharacterCount)
            {
                SendHideSuggestions();

                return;
            }

            ReprocessSuggestions();

            SendShowSuggestions();
        }

        /// <summary>
        /// Only focus changes matter here; every other property change on the view is ignored.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == VisualElement.IsFocusedProperty.PropertyName)
            {
                OnIsFocusedChanged();
            }
        }

        private void OnAutocompleteSuggestionViewShouldHideSuggestions(object sender, EventArgs e)
        {
            SendHideSuggestions();
        }

        private void OnSuggestionItemSelected(object sender, object item)
        {
            // Throws if no selection processor was attached, since nothing here checks for null.
            AutocompleteSelectionProcessor.ProcessSelectedItemInput(item, _suggestionsToSkip);
        }

        /// <summary>
        /// Gaining focus with enough text refilters and shows; losing focus, or too little text,
        /// always hides.
        /// </summary>
        private void OnIsFocusedChanged()
        {
            var entry = InputView;
            var text = entry.Text ?? string.Empty;

            if (entry.IsFocused && text.Length >= MinCharacterCount)
            {
                ReprocessSuggestions();

                SendShowSuggestions();
            }
            else
            {
                SendHideSuggestions();
            }
        }

        /// <summary>
        /// The skip manager signals here when its list changes, which rebuilds the skip set and
        /// refilters.
        /// </summary>
        private void OnSuggestionsNeedToBeRefreshed(object sender, EventArgs e)
        {
            UpdateSuggestionsToSkip();
        }

        /// <summary>
        /// The same _suggestionsToSkip instance is passed on every call, so processors see later
        /// changes to it, including ones made while an asynchronous filter is running.
        /// </summary>
        private void ReprocessSuggestions()
        {
            var text = InputView.Text ?? string.Empty;

            AutocompleteFilteringProcessor.ProcessTextInput(text, Suggestions, AutocompleteSuggestionView, _suggestionsToSkip);
        }

        /// <summary>
        /// Clear and refill rather than replace, keeping the set instance already handed to the
        /// processors.
        /// </summary>
        private void UpdateSuggestionsToSkip()
        {
            _suggestionsToSkip.Clear();

            if (AutocompleteSuggestionToSkipManager != null)
            {
                foreach (var item in AutocompleteSuggestionToSkipManager.GetSuggestionsToSkip())
                {
                    _suggestionsToSkip.Add(item);
                }
            }

            // The selection processor is told before refiltering so it can act on the new skip set
            // first.
            AutocompleteSelectionProcessor?.OnSuggestionsToSkipUpdated(_suggestionsToSkip);

            ReprocessSuggestions();
        }

        /// <summary>
        /// Static getter for <see cref="SuggestionsProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The suggestions.</returns>
        public static IEnumerable GetSuggestions(BindableObject element)
        {
            return (IEnumerable)element.GetValue(SuggestionsProperty);
        }

        /// <summary>
        /// Static setter for <see cref="SuggestionsProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The suggestions.</param>
        public static void SetSuggestions(BindableObject element, IEnumerable value)
        {
            element.SetValue(SuggestionsProperty, value);
        }

        /// <summary>
        /// Static setter for <see cref="MinCharacterCountProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied min character count.</param>
        public static void SetMinCharacterCount(BindableObject element, int value)
        {
            element.SetValue(MinCharacterCountProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="MinCharacterCountProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The min character count.</returns>
        public static int GetMinCharacterCount(BindableObject element)
        {
            return (int)element.GetValue(MinCharacterCountProperty);
        }

        /// <summary>
        /// Static getter for <see cref="AnchorViewProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The anchor view.</returns>
        public static View GetAnchorView(BindableObject element)
        {
            return (View)element.GetValue(AnchorViewProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AnchorViewProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied anchor view.</param>
        public static void SetAnchorView(BindableObject element, View value)
        {
            element.SetValue(AnchorViewProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="ShowAutocompleteSuggestionViewAsDropdownProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The indicator.</returns>
        public static bool GetShowAutocompleteSuggestionViewAsDropdown(BindableObject element)
        {
            return (bool)element.GetValue(ShowAutocompleteSuggestionViewAsDropdownProperty);
        }

        /// <summary>
        /// Static setter for <see cref="ShowAutocompleteSuggestionViewAsDropdownProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied indicator.</param>
        public static void SetShowAutocompleteSuggestionViewAsDropdown(BindableObject element, bool value)
        {
            element.SetValue(ShowAutocompleteSuggestionViewAsDropdownProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="AutocompleteSuggestionViewProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The autocomplete view.</returns>
        public static IAutocompleteSuggestionView GetAutocompleteSuggestionView(BindableObject element)
        {
            return (IAutocompleteSuggestionView)element.GetValue(AutocompleteSuggestionViewProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AutocompleteSuggestionViewProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied autocomplete view.</param>
        public static void SetAutocompleteSuggestionView(BindableObject element, IAutocompleteSuggestionView value)
        {
            element.SetValue(AutocompleteSuggestionViewProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="AutocompleteFilteringProcessorProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The autocomplete filtering processor.</returns>
        public static IAutocompleteFilteringProcessor GetAutocompleteFilteringProcessor(BindableObject element)
        {
            return (IAutocompleteFilteringProcessor)element.GetValue(AutocompleteFilteringProcessorProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AutocompleteFilteringProcessorProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied autocomplete filtering processor.</param>
        public static void SetAutocompleteFilteringProcessor(BindableObject element, IAutocompleteFilteringProcessor value)
        {
            element.SetValue(AutocompleteFilteringProcessorProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="AutocompleteSelectionProcessorProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The selection processor.</returns>
        public static IAutocompleteSelectionProcessor GetAutocompleteSelectionProcessor(BindableObject element)
        {
            return (IAutocompleteSelectionProcessor)element.GetValue(AutocompleteSelectionProcessorProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AutocompleteSelectionProcessorProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied selection processor.</param>
        public static void SetAutocompleteSelectionProcessor(BindableObject element, IAutocompleteSelectionProcessor value)
        {
            element.SetValue(AutocompleteSelectionProcessorProperty, value);
        }

        /// <summary>
        /// Static getter for <see cref="AutocompleteSuggestionToSkipManagerProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <returns>The suggestion to skip manager.</returns>
        public static IAutocompleteSuggestionToSkipManager GetAutocompleteSuggestionToSkipManager(BindableObject element)
        {
            return (IAutocompleteSuggestionToSkipManager)element.GetValue(AutocompleteSuggestionToSkipManagerProperty);
        }

        /// <summary>
        /// Static setter for <see cref="AutocompleteSuggestionToSkipManagerProperty"/>.
        /// </summary>
        /// <param name="element">The bindable object.</param>
        /// <param name="value">The supplied suggestion to skip manager.</param>
        public static void SetAutocompleteSuggestionToSkipManager(BindableObject element, IAutocompleteSuggestionToSkipManager value)
        {
            element.SetValue(AutocompleteSuggestionToSkipManagerProperty, value);
        }

        /// <summary>
        /// Shared change handler for every attached property: any change removes the current effect
        /// and builds a fresh one from all current values, so the old effect is detached and
        /// deinitialized first.
        /// </summary>
        private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement view)
            {
                // Only the first matching effect is removed; the rebuild keeps at most one per
                // view.
                var touchListenerEffect = view.Effects.FirstOrDefault(e => e is InputViewAutocompleteEffect);

                if (touchListenerEffect != null)
                {
                    view.Effects.Remove(touchListenerEffect);
                }

                var suggestions = GetSuggestions(bindable);
                var autocompleteSuggestionView = GetAutocompleteSuggestionView(bindable);
                var autocompleteFilteringProcessor = GetAutocompleteFilteringProcessor(bindable);

                // We can only add an actual effect if all the requirements are in place
                if (suggestions == null || autocompleteSuggestionView == null || autocompleteFilteringProcessor == null) return;

                // A new instance is created rather than updated, because the effect copies the
                // attached values once and does not watch them afterwards.
                var effect = new InputViewAutocompleteEffect()
                {
                    Suggestions = suggestions,
                    AnchorView = GetAnchorView(bindable),
                    ShowAutocompleteSuggestionViewAsDropdown = GetShowAutocompleteSuggestionViewAsDropdown(bindable),
                    AutocompleteFilteringProcessor = autocompleteFilteringProcessor,
                    AutocompleteSuggestionView = autocompleteSuggestionView,
                    AutocompleteSelectionProcessor = GetAutocompleteSelectionProcessor(bindable),
                    AutocompleteSuggestionToSkipManager = GetAutocompleteSuggestionToSkipManager(bindable),
                    MinCharacterCount = GetMinCharacterCount(bindable),
                };

                // Adding the effect attaches it, which calls Init and subscribes to the view and
                // the suggestion view.
                view.Effects.Add(effect);
            }
        }
    }
}
