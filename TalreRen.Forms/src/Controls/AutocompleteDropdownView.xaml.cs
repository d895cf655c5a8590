/*
 * Shows autocomplete suggestions in a CollectionView and reports the user's actions through two
 * events. Callers push new suggestions with UpdateSuggestions, which hands them to
 * CollectionViewItemsSourcePaginationBehavior on the UI thread. A selection raises ItemSelected
 * with the chosen item, and a button click raises ShouldHideSuggestions. Templates, paging values
 * and item sizing are exposed as bindable properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalreRen.Toolkit.XF.Effects;

namespace TalreRen.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutocompleteDropdownView : ContentView, IAutocompleteSuggestionView
    {
        public static readonly BindableProperty SuggestionGroupHeaderDataTemplateProperty = BindableProperty.Create(nameof(SuggestionGroupHeaderDataTemplate),
            typeof(DataTemplate), typeof(AutocompleteDropdownView), default(DataTemplate), BindingMode.OneWay);
        public DataTemplate SuggestionGroupHeaderDataTemplate
        {
            get => (DataTemplate)GetValue(SuggestionGroupHeaderDataTemplateProperty);
            set => SetValue(SuggestionGroupHeaderDataTemplateProperty, value);
        }
                
        public static readonly BindableProperty SuggestionDataTemplateProperty = BindableProperty.Create(nameof(SuggestionDataTemplate),
            typeof(DataTemplate), typeof(AutocompleteDropdownView), default(DataTemplate), BindingMode.OneWay);
        public DataTemplate SuggestionDataTemplate
        {
            get => (DataTemplate)GetValue(SuggestionDataTemplateProperty);
            set => SetValue(SuggestionDataTemplateProperty, value);
        }

        public static readonly BindableProperty SuggestionPaginationBehaviorPageSizeProperty = BindableProperty.Create(nameof(SuggestionPaginationBehaviorPageSize),
            typeof(int), typeof(AutocompleteDropdownView), null, BindingMode.OneWay);
        public int SuggestionPaginationBehaviorPageSize
        {
            get => (int)GetValue(SuggestionPaginationBehaviorPageSizeProperty);
            set => SetValue(SuggestionPaginationBehaviorPageSizeProperty, value);
        }

        public static readonly BindableProperty SuggestionPaginationBehaviorRemainingItemThresholdProperty = BindableProperty.Create(nameof(SuggestionPaginationBehaviorRemainingItemThreshold),
            typeof(int), typeof(AutocompleteDropdownView), null, BindingMode.OneWay);
        public int SuggestionPaginationBehaviorRemainingItemThreshold
        {
            get => (int)GetValue(SuggestionPaginationBehaviorRemainingItemThresholdProperty);
            set => SetValue(SuggestionPaginationBehaviorRemainingItemThresholdProperty, value);
        }

        /// <summary>
        /// Defaults to MeasureFirstItem, under which the CollectionView sizes every item from the
        /// first one measured.
        /// </summary>
        public static readonly BindableProperty ItemSizingStrategyProperty = BindableProperty.Create(nameof(ItemSizingStrategy),
            typeof(ItemSizingStrategy), typeof(AutocompleteDropdownView), ItemSizingStrategy.MeasureFirstItem, BindingMode.OneWay);
        public ItemSizingStrategy ItemSizingStrategy
        {
            get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty);
            set => SetValue(ItemSizingStrategyProperty, value);
        }

        /// <summary>
        /// Raised only from Button_Clicked; the view never hides itself, so the subscriber must act
        /// on it.
        /// </summary>
        public event EventHandler ShouldHideSuggestions;

        /// <summary>
        /// The argument is the selected suggestion object itself, taken from the CollectionView's
        /// current selection.
        /// </summary>
        public event EventHandler<object> ItemSelected;

        /// <summary>
        /// Returns this instance, so code holding only the interface can place the control in a
        /// layout.
        /// </summary>
        public Xamarin.Forms.View View => this;

        public AutocompleteDropdownView()
        {
            InitializeComponent();

            CollectionView.SelectionChanged += (s, a) =>
            {
                // Only the first item is used, whatever the selection mode.
                var entry = a.CurrentSelection?.FirstOrDefault();
                
                // Clearing SelectedItem below fires SelectionChanged again with an empty
                // selection; this guard stops that second pass from raising ItemSelected.
                if (entry == null) return;

                ItemSelected?.Invoke(this, entry);

                // Resetting the selection lets the same suggestion be tapped again, since
                // reselecting an already selected item raises no change.
                CollectionView.SelectedItem = null;
            };
        }

        public void UpdateSuggestions(IEnumerable suggestions)
        {
            // Marshals to the UI thread so suggestions may come from background work; the call
            // returns before the source is actually replaced.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Replaces the whole source rather than merging with the previous suggestions.
                CollectionViewItemsSourcePaginationBehavior.ItemsSource = suggestions;
            });
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            ShouldHideSuggestions?.Invoke(this, EventArgs.Empty);
        }
    }
}
