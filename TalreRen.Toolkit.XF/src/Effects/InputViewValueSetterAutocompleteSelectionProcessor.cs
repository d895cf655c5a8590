using System.Collections.Generic;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// An implementation of <see cref="IAutocompleteSelectionProcessor"/> which uses the value of the
    /// selected item (as a string) as the Text property of the InputView.
    /// </summary>
    public class InputViewValueSetterAutocompleteSelectionProcessor : BaseAutocompleteProcessor, IAutocompleteSelectionProcessor
    {
        public static readonly BindableProperty InputViewProperty =
           BindableProperty.Create(nameof(InputView), typeof(InputView), typeof(InputViewValueSetterAutocompleteSelectionProcessor));

        public static readonly BindableProperty UnfocusOnSelectionProperty =
           BindableProperty.Create(nameof(UnfocusOnSelection), typeof(bool), typeof(InputViewValueSetterAutocompleteSelectionProcessor), true);

        /// <summary>
        /// Reference to the InputView which is to be automatically populated.
        /// </summary>
        public InputView InputView
        {
            get => (InputView)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        /// <summary>
        /// Indicates if the presentation of the autocomplete suggestions should be dismissed when a selection is made.
        /// </summary>
        public bool UnfocusOnSelection
        {
            get => (bool)GetValue(UnfocusOnSelectionProperty);
            set => SetValue(UnfocusOnSelectionProperty, value);
        }

        /// <summary>
        /// Processes the selected item by setting it to the InputView Text.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        /// <param name="suggestionsToSkip">Suggestions to be skipped.</param>
        public void ProcessSelectedItemInput(object selectedItem, HashSet<object> suggestionsToSkip)
        {
            // With no target view or no text converter the selection is ignored silently.
            if (InputView == null || SuggestionToText == null) return;

            // Setting Text raises TextChanged, so the autocomplete effect refilters and shows the
            // list again for the chosen text unless focus is removed below.
            InputView.Text = SuggestionToText(selectedItem);

            if (UnfocusOnSelection)
            {
                // Losing focus makes the autocomplete effect hide the suggestions.
                InputView.Unfocus();
            }
        }

        /// <summary>
        /// This processor does not use the skip set.
        /// </summary>
        public void OnSuggestionsToSkipUpdated(HashSet<object> suggestionsToSkip)
        {
            // Do nothing
        }
    }
}
