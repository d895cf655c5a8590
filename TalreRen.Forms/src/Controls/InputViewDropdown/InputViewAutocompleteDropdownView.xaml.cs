/*
 * Shows autocomplete suggestions in a dropdown and reports the user's choice back through the
 * suggestion-view interface. On iOS it uses the list view named SuggestionListView, with its own
 * empty-state toggling. On other platforms it hands suggestions to a pagination behavior tied to
 * SuggestionCollectionView. In both cases a selection raises ItemSelected and the control then
 * clears it. UpdateSuggestions pushes new data onto the main thread. The button handler raises
 * ShouldHideSuggestions so the owner can close the dropdown.
 */
using TalreRen.Toolkit.XF.Core;
using System;
using System.Collections;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Forms.Controls.InputViewDropdown
{
    public partial class InputViewAutocompleteDropdownView : ContentView, 
        TalreRen.Toolkit.XF.Effects.IAutocompleteSuggestionView
    {
        public static readonly BindableProperty SuggestionGroupHeaderDataTemplateProperty =
            BindableProperty.Create(nameof(SuggestionGroupHeaderDataTemplate), typeof(DataTemplate), typeof(InputViewAutocompleteDropdownView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionDataTemplateProperty =
            BindableProperty.Create(nameof(SuggestionDataTemplate), typeof(DataTemplate), typeof(InputViewAutocompleteDropdownView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionPaginationBehaviorPageSizeProperty =
            BindableProperty.Create(nameof(SuggestionPaginationBehaviorPageSize), typeof(int), typeof(InputViewAutocompleteDropdownView), 15, BindingMode.TwoWay);

        public static readonly BindableProperty SuggestionPaginationBehaviorRemainingItemThresholdProperty =
            BindableProperty.Create(nameof(SuggestionPaginationBehaviorRemainingItemThreshold), typeof(int), typeof(InputViewAutocompleteDropdownView), null, BindingMode.TwoWay);

        public static readonly BindableProperty ItemSizingStrategyProperty =
                   BindableProperty.Create(nameof(ItemSizingStrategy), typeof(ItemSizingStrategy), typeof(InputViewAutocompleteDropdownView), ItemSizingStrategy.MeasureFirstItem, BindingMode.TwoWay);

        public DataTemplate SuggestionGroupHeaderDataTemplate
        {
            get => (DataTemplate)GetValue(SuggestionGroupHeaderDataTemplateProperty);
            set => SetValue(SuggestionGroupHeaderDataTemplateProperty, value);
        }

        public DataTemplate SuggestionDataTemplate
        {
            get => (DataTemplate)GetValue(SuggestionDataTemplateProperty);
            set => SetValue(SuggestionDataTemplateProperty, value);
        }

        public int SuggestionPaginationBehaviorPageSize
        {
            get => (int)GetValue(SuggestionPaginationBehaviorPageSizeProperty);
            set => SetValue(SuggestionPaginationBehaviorPageSizeProperty, value);
        }

        public int SuggestionPaginationBehaviorRemainingItemThreshold
        {
            get => (int)GetValue(SuggestionPaginationBehaviorRemainingItemThresholdProperty);
            set => SetValue(SuggestionPaginationBehaviorRemainingItemThresholdProperty, value);
        }

        public ItemSizingStrategy ItemSizingStrategy
        {
            get => (ItemSizingStrategy)GetValue(ItemSizingStrategyProperty);
            set => SetValue(ItemSizingStrategyProperty, value);
        }

        public event EventHandler ShouldHideSuggestions;
        public event EventHandler<object> ItemSelected;

        /// <summary>
        /// The interface asks for a view to host, and the control offers itself, so callers place
        /// this same instance in their layout.
        /// </summary>
        public Xamarin.Forms.View View => this;

        public InputViewAutocompleteDropdownView()
        {
            InitializeComponent();

            // The platform is checked once here, so only one of the two views ever gets a
            // selection handler.
            if (Device.RuntimePlatform == Device.iOS)
            {
                SuggestionListView.ItemSelected += (s, a) =>
                {
                    var item = a.SelectedItem;
                    // Setting SelectedItem to null below fires this handler again with a null
                    // item, and the early return swallows that second call.
                    if(item == null)
                    {
                        return;
                    }

                    // The item is raised before deselecting, so subscribers get the real object
                    // and not the null that follows.
                    this.ItemSelected?.Invoke(this, item);

                    // Manually deselect item.
                    SuggestionListView.SelectedItem = null;
                };
            }
            else
            {
                // Clearing SelectedItem raises SelectionChanged again with an empty
                // CurrentSelection. FirstOrDefault then yields null, which is skipped.
                SuggestionCollectionView.SelectionChanged += (s, a) =>
                {
                    var item = a.CurrentSelection.FirstOrDefault();
                    if (item == null)
                    {
                        return;
                    }

                    this.ItemSelected?.Invoke(this, item);
                    // Manually deselect item
                    SuggestionCollectionView.SelectedItem = null;
                };
            }
        }

        /// <summary>
        /// It may be called from any thread, because the work is queued with
        /// BeginInvokeOnMainThread. The update therefore runs after this method returns.
        /// </summary>
        public void UpdateSuggestions(IEnumerable suggestions)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Visibility is only changed when the sequence is an IList with a Count. A
                    // list with 0 items hides the list and shows NoSuggestionContainerView, and a
                    // list with 3 does the reverse. A lazy IEnumerable leaves visibility as it
                    // was.
                    if (suggestions is IList suggestionList)
                    {
                        this.SuggestionListView.IsVisible = suggestionList.Count > 0;
                        this.NoSuggestionContainerView.IsVisible = suggestionList.Count == 0;
                    }

                    this.SuggestionListView.ItemsSource = suggestions;
                }
                else
                {
                    // Off iOS the sequence goes to the pagination behavior, not to a view, and no
                    // empty-state toggling is done here.
                    CollectionViewItemsSourcePaginationBehavior.ItemsSource = suggestions;
                }
            });
        }

        private void Button_Clicked(object sender, EventArgs e)
            => this.ShouldHideSuggestions?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Only the two template properties are acted on, and only for the iOS list view.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The null check skips property changes raised before InitializeComponent has created
            // the named list view.
            if (propertyName == SuggestionGroupHeaderDataTemplateProperty.PropertyName && SuggestionListView != null)
            {
                // The template is wrapped in the decorator instead of being assigned directly, so
                // changing the bindable property replaces the whole group header template.
                SuggestionListView.GroupHeaderTemplate = new TalreRen.Toolkit.XF.Core.ViewCellWrapperDataTemplateDecorator
                {
                    InnerDataTemplate = this.SuggestionGroupHeaderDataTemplate
                };
            }
            else if (propertyName == SuggestionDataTemplateProperty.PropertyName && SuggestionListView != null)
            {
                // This works the same way as the group header. A new decorator is built on each
                // change around the current SuggestionDataTemplate.
                SuggestionListView.ItemTemplate = new TalreRen.Toolkit.XF.Core.ViewCellWrapperDataTemplateDecorator
                {
                    InnerDataTemplate = this.SuggestionDataTemplate
                };
            }
        }
    }
}
