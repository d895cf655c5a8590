/*
 * Implements a chip input: an entry beside a horizontally scrolling stack of chips bound to
 * SelectedItems. Committed text (Return/Done/Search or the done button, when FreeText is set) and
 * suggestions picked through the autocomplete effect (when FromSource is set) both go through
 * SelectItem. SelectItem filters by selection mode, duplicates and element type, then adds the
 * item, updates the shared skip set and raises ChipItemAdded. Removal, either from a chip's remove
 * command or Delete on an empty entry, goes through UnSelectItem. Layout events recompute the
 * scroll view width and use _scheduleScrollToTheEnd to bring a newly added chip into view.
 * _selectedSuggestions holds the skip set handed in by the effect's callbacks and is reused for
 * later refiltering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Input;
using ReactiveUI;
using TalreRen.Toolkit.XF.Converters;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalreRen.Toolkit.XF.Controls;

public partial class InputChip : ContentView, IAutocompleteSelectionProcessor, IAutocompleteSuggestionToSkipManager, IKeyboardKeyPressedListener, IDoneButtonListener
{
    /// <summary>
    /// Set by SelectItem and cleared by the iOS ChildAdded or Android SizeChanged handler, which
    /// then scrolls to the end once; on other platforms nothing clears it.
    /// </summary>
    private bool _scheduleScrollToTheEnd;
    /// <summary>
    /// Null until the autocomplete effect calls ProcessSelectedItemInput or
    /// OnSuggestionsToSkipUpdated; until then ReprocessSuggestions and HideSuggestions do nothing.
    /// </summary>
    private HashSet<object>? _selectedSuggestions;

    public static readonly BindableProperty ChipSpacingProperty =
        BindableProperty.Create(
            nameof(ChipSpacing),
            typeof(double),
            typeof(InputChip),
            10d,
            BindingMode.TwoWay);

    /// <summary>
    /// Fraction of the control's width kept for the entry; with the default 0.45 and a visible
    /// entry, the chip scroll view gets at most 55%.
    /// </summary>
    public static readonly BindableProperty EntryMinWidthRatioProperty =
        BindableProperty.Create(
            nameof(EntryMinWidthRatio),
            typeof(double),
            typeof(InputChip),
            0.45d,
            BindingMode.TwoWay);

    public static readonly BindableProperty EntryStyleProperty =
        BindableProperty.Create(nameof(EntryStyle), typeof(Style), typeof(InputChip), defaultBindingMode: BindingMode.TwoWay);

    public static readonly BindableProperty AutoWireChipRemoveCommandProperty =
        BindableProperty.Create(
            nameof(AutoWireChipRemoveCommand),
            typeof(bool),
            typeof(InputChip),
            true,
            BindingMode.TwoWay);

    public static readonly BindableProperty ClearEntryOnSelectionProperty =
        BindableProperty.Create(
            nameof(ClearEntryOnSelection),
            typeof(bool),
            typeof(InputChip),
            true,
            BindingMode.TwoWay);

    /// <summary>
    /// When true, Delete pressed in an empty entry removes the last chip.
    /// </summary>
    public static readonly BindableProperty DeleteLastSelectedItemOnBackwardDeleteProperty =
        BindableProperty.Create(
            nameof(DeleteLastSelectedItemOnBackwardDelete),
            typeof(bool),
            typeof(InputChip),
            true,
            BindingMode.TwoWay);

    public static readonly BindableProperty ChipDataTemplateProperty =
        BindableProperty.Create(
            nameof(ChipDataTemplate),
            typeof(DataTemplate),
            typeof(InputChip),
            null,
            BindingMode.TwoWay);

    /// <summary>
    /// Flags: FreeText lets typed text be committed, and FromSource lets suggestion picks be
    /// accepted; the default allows free text only.
    /// </summary>
    public static readonly BindableProperty InputModeProperty =
        BindableProperty.Create(
            nameof(InputMode),
            typeof(InputMode),
            typeof(InputChip),
            InputMode.FreeText,
            BindingMode.TwoWay);

    /// <summary>
    /// With Single, once the list holds any item, further additions are silently dropped.
    /// </summary>
    public static readonly BindableProperty SelectionModeProperty =
        BindableProperty.Create(
            nameof(SelectionMode),
            typeof(SelectionMode),
            typeof(InputChip),
            SelectionMode.Multiple,
            BindingMode.TwoWay);

    /// <summary>
    /// Rejects items the list already Contains, and also decides whether selections are added to
    /// the suggestion skip set.
    /// </summary>
    public static readonly BindableProperty RejectAlreadySelectedItemProperty =
        BindableProperty.Create(
            nameof(RejectAlreadySelectedItem),
            typeof(bool),
            typeof(InputChip),
            true,
            BindingMode.TwoWay);

    public event EventHandler<object>? ChipItemAdded;

    public event EventHandler<object>? ChipItemRemoved;

    public double ChipSpacing
    {
        get => (double)GetValue(ChipSpacingProperty);
        set => SetValue(ChipSpacingProperty, value);
    }

    public double EntryMinWidthRatio
    {
        get => (double)GetValue(EntryMinWidthRatioProperty);
        set => SetValue(EntryMinWidthRatioProperty, value);
    }

    public Style EntryStyle
    {
        get => (Style)GetValue(EntryStyleProperty);
        set => SetValue(EntryStyleProperty, value);
    }

    public bool AutoWireChipRemoveCommand
    {
        get => (bool)GetValue(AutoWireChipRemoveCommandProperty);
        set => SetValue(AutoWireChipRemoveCommandProperty, value);
    }

    public bool ClearEntryOnSelection
    {
        get => (bool)GetValue(ClearEntryOnSelectionProperty);
        set => SetValue(ClearEntryOnSelectionProperty, value);
    }

    public bool DeleteLastSelectedItemOnBackwardDelete
    {
        get => (bool)GetValue(DeleteLastSelectedItemOnBackwardDeleteProperty);
        set => SetValue(DeleteLastSelectedItemOnBackwardDeleteProperty, value);
    }

    public DataTemplate ChipDataTemplate
    {
        get => (DataTemplate)GetValue(ChipDataTemplateProperty);
        set => SetValue(ChipDataTemplateProperty, value);
    }

    public SelectionMode SelectionMode
    {
        get => (SelectionMode)GetValue(SelectionModeProperty);
        set => SetValue(SelectionModeProperty, value);
    }

    public bool RejectAlreadySelectedItem
    {
        get => (bool)GetValue(RejectAlreadySelectedItemProperty);
        set => SetValue(RejectAlreadySelectedItemProperty, value);
    }

    public InputMode InputMode
    {
        get => (InputMode)GetValue(InputModeProperty);
        set => SetValue(InputModeProperty, value);
    }

    public static readonly BindableProperty SuggestionsProperty =
        BindableProperty.Create(nameof(Suggestions), typeof(IEnumerable), typeof(InputChip), defaultBindingMode: BindingMode.TwoWay);

    public IEnumerable Suggestions
    {
        get => (IEnumerable)GetValue(SuggestionsProperty);
        set => SetValue(SuggestionsProperty, value);
    }

    public static readonly BindableProperty AutocompleteSuggestionViewProperty =
        BindableProperty.Create(
            nameof(AutocompleteSuggestionView),
            typeof(IAutocompleteSuggestionView),
            typeof(InputChip),
            defaultBindingMode: BindingMode.TwoWay);

    public IAutocompleteSuggestionView AutocompleteSuggestionView
    {
        get => (IAutocompleteSuggestionView)GetValue(AutocompleteSuggestionViewProperty);
        set => SetValue(AutocompleteSuggestionViewProperty, value);
    }

    /// <summary>
    /// Defaults to the control itself, so the suggestion view is anchored to the whole chip input
    /// unless another view is set.
    /// </summary>
    public static readonly BindableProperty AutocompleteSuggestionViewAnchorProperty =
        BindableProperty.Create(
            nameof(AutocompleteSuggestionViewAnchor),
            typeof(View),
            typeof(InputChip),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: b => b as InputChip);

    public View? AutocompleteSuggestionViewAnchor
    {
        get => (View?)GetValue(AutocompleteSuggestionViewAnchorProperty);
        set => SetValue(AutocompleteSuggestionViewAnchorProperty, value);
    }

    /// <summary>
    /// Takes its default from the effect's own attached property, so both agree until this one is
    /// set.
    /// </summary>
    public static readonly BindableProperty ShowAutocompleteSuggestionViewAsDropdownProperty =
        BindableProperty.Create(
            nameof(ShowAutocompleteSuggestionViewAsDropdown),
            typeof(bool),
            typeof(InputChip),
            InputViewAutocompleteEffect.ShowAutocompleteSuggestionViewAsDropdownProperty.DefaultValue,
            BindingMode.TwoWay);

    public bool ShowAutocompleteSuggestionViewAsDropdown
    {
        get => (bool)GetValue(ShowAutocompleteSuggestionViewAsDropdownProperty);
        set => SetValue(ShowAutocompleteSuggestionViewAsDropdownProperty, value);
    }

    public static readonly BindableProperty AutocompleteFilteringProcessorProperty =
        BindableProperty.Create(
            nameof(AutocompleteFilteringProcessor),
            typeof(IAutocompleteFilteringProcessor),
            typeof(InputChip),
            defaultBindingMode: BindingMode.TwoWay);

    public IAutocompleteFilteringProcessor AutocompleteFilteringProcessor
    {
        get => (IAutocompleteFilteringProcessor)GetValue(AutocompleteFilteringProcessorProperty);
        set => SetValue(AutocompleteFilteringProcessorProperty, value);
    }

    /// <summary>
    /// The creator gives each instance its own ObservableCollection&lt;object&gt;, whose element
    /// type accepts any item in SelectItem's type check.
    /// </summary>
    public static readonly BindableProperty SelectedItemsProperty =
        BindableProperty.Create(
            nameof(SelectedItems),
            typeof(IList),
            typeof(InputChip),
            defaultBindingMode: BindingMode.TwoWay,
            defaultValueCreator: _ => new ObservableCollection<object>());

    public IList SelectedItems
    {
        get => (IList)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    /// <summary>
    /// Turns committed entry text into an item; without it the string itself is added, and a result
    /// not assignable to the list's element type is dropped.
    /// </summary>
    public static readonly BindableProperty TextToItemConverterProperty =
        BindableProperty.Create(nameof(TextToItemConverter), typeof(IValueConverter), typeof(InputChip), defaultBindingMode: BindingMode.TwoWay);

    public IValueConverter TextToItemConverter
    {
        get => (IValueConverter)GetValue(TextToItemConverterProperty);
        set => SetValue(TextToItemConverterProperty, value);
    }

    public ICommand RemoveSelectedChipCommand { get; }

    public InputChip()
    {
        // Accepts either a Chip, whose BindingContext is the item, or the item itself; a Chip with
        // a null BindingContext falls back to the chip.
        RemoveSelectedChipCommand = new Command(
            p =>
            {
                var item = (p as Chip)?.BindingContext ?? p;
                UnSelectItem(item, _selectedSuggestions);
            });

        // Must run first, because the following setup calls use the views created from XAML.
        InitializeComponent();
        UpdateScrollViewWidth();
        SetUpScrollViewWidthCalculationWiring();
        SetUpAutocompleteEffect();
        SetUpRelativeLayoutConstraints();
        UpdateChipDataTemplate();
    }

    /// <summary>
    /// Reacts to three properties; replacing SelectedItems raises SuggestionsNeedToBeRefreshed, but
    /// adding to or removing from the current list does not.
    /// </summary>
    protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        if (propertyName == InputModeProperty.PropertyName)
        {
            UpdateInputMode();
        }
        else if (propertyName == ChipDataTemplateProperty.PropertyName)
        {
            UpdateChipDataTemplate();
        }
        else if (propertyName == SelectedItemsProperty.PropertyName)
        {
            SuggestionsNeedToBeRefreshed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// iOS recomputes the width when chips are added or removed, and Android when the stack's size
    /// changes. The pending scroll is queued on the main thread scheduler rather than run inside
    /// the layout event.
    /// </summary>
    private void SetUpScrollViewWidthCalculationWiring()
    {
        if (Device.RuntimePlatform == Device.iOS)
        {
            StackLayout.ChildAdded += (s, e) =>
            {
                UpdateScrollViewWidth();
                if (_scheduleScrollToTheEnd)
                {
                    _scheduleScrollToTheEnd = false;
                    Observable.Return(Unit.Default)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(
                            _ => ScrollView.ScrollToAsync(StackLayout, ScrollToPosition.End, animated: true));
                }
            };

            StackLayout.ChildRemoved += (s, e) => UpdateScrollViewWidth();
        }
        else if (Device.RuntimePlatform == Device.Android)
        {
            StackLayout.SizeChanged += (s, e) =>
            {
                UpdateScrollViewWidth();
                if (_scheduleScrollToTheEnd)
                {
                    _scheduleScrollToTheEnd = false;
                    Observable.Return(Unit.Default)
                        .ObserveOn(RxApp.MainThreadScheduler)
                        .Subscribe(
                            _ => ScrollView.ScrollToAsync(StackLayout, ScrollToPosition.End, animated: true));
                }
            };
        }

        // The entry's visibility changes the width share it takes, and hiding it also closes any
        // open suggestions.
        Entry.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(Entry.IsVisible))
            {
                UpdateScrollViewWidth();
                if (!Entry.IsVisible)
                {
                    HideSuggestions();
                }
            }
        };
    }

    /// <summary>
    /// Detaches the effect when FromSource is cleared, and reattaches it, if absent, when the flag
    /// is set.
    /// </summary>
    private void UpdateInputMode()
    {
        if (!InputMode.HasFlag(InputMode.FromSource))
        {
            RemoveAutocompleteEffect();
            return;
        }

        SetUpAutocompleteEffect();
    }

    /// <summary>
    /// Wraps the user's template so that each created chip gets the remove command, with the chip
    /// itself as parameter, which the command resolves to its BindingContext.
    /// AutoWireChipRemoveCommand is read each time a chip is created, not when the template is set.
    /// </summary>
    private void UpdateChipDataTemplate()
    {
        var chipDataTemplate = ChipDataTemplate;
        if (chipDataTemplate == null)
        {
            BindableLayout.SetItemTemplate(StackLayout, null);
            return;
        }

        BindableLayout.SetItemTemplate(
            StackLayout,
            new DataTemplate(
                () =>
                {
                    var templateValue = chipDataTemplate.CreateContent();
                    if (templateValue is Chip chip && AutoWireChipRemoveCommand)
                    {
                        chip.RemoveCommand = RemoveSelectedChipCommand;
                        chip.RemoveCommandParameter = chip;
                    }

                    return templateValue;
                }));
    }

    /// <summary>
    /// Returns true whenever the list and item are non-null, even if the item is rejected, so the
    /// key is reported as handled; false only for a null list or item. Example: in Single mode with
    /// one chip, committing "b" returns true and adds nothing.
    /// </summary>
    private bool SelectItem(
        object? item,
        HashSet<object>? selectedSuggestions)
    {
        if (SelectedItems != null && item != null)
        {
            if (SelectedItems.Count > 0 && SelectionMode == SelectionMode.Single)
            {
                return true;
            }

            if (RejectAlreadySelectedItem && SelectedItems.Contains(item))
            {
                return true;
            }

            // Uses the list's first generic argument as the element type; for an
            // ObservableCollection<string>, an int item fails the check below.
            var selectedItemsItemsType = SelectedItems.GetType().GetGenericArguments().FirstOrDefault()!;

            if (!selectedItemsItemsType.IsAssignableFrom(item.GetType()))
            {
                return true;
            }

            // Set before Add, so the layout event raised by the new chip sees the pending scroll.
            _scheduleScrollToTheEnd = true;
            SelectedItems.Add(item);

            // Adding the item to the skip set and refiltering hides the suggestion that was just
            // chosen.
            if (selectedSuggestions != null && RejectAlreadySelectedItem)
            {
                selectedSuggestions.Add(item);
                ReprocessSuggestions();
            }

            if (ClearEntryOnSelection)
            {
                Entry.Text = "";
            }

            ChipItemAdded?.Invoke(this, item);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false, and raises nothing, for an item not in the list. ChipItemRemoved fires before
    /// the skip set is updated and the suggestions are refiltered.
    /// </summary>
    private bool UnSelectItem(
        object? item,
        HashSet<object>? selectedSuggestions)
    {
        if (SelectedItems != null && SelectedItems.Contains(item))
        {
            SelectedItems.Remove(item);
            ChipItemRemoved?.Invoke(this, item);

            if (selectedSuggestions != null && selectedSuggestions.Contains(item))
            {
                selectedSuggestions.Remove(item);
                ReprocessSuggestions();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Skipped when an InputViewAutocompleteEffect is already attached. Otherwise it binds five
    /// effect properties to this control and sets the minimum character count to 0, so suggestions
    /// are offered even for empty text. It also registers this control as both the selection
    /// processor and the skip manager.
    /// </summary>
    private void SetUpAutocompleteEffect()
    {
        var entry = Entry;
        if (entry.Effects.Any(e => e is InputViewAutocompleteEffect))
        {
            return;
        }

        entry.SetBinding(
            InputViewAutocompleteEffect.SuggestionsProperty,
            new Binding(nameof(Suggestions), source: this));
        entry.SetBinding(
            InputViewAutocompleteEffect.ShowAutocompleteSuggestionViewAsDropdownProperty,
            new Binding(nameof(ShowAutocompleteSuggestionViewAsDropdown), source: this));
        entry.SetBinding(
            InputViewAutocompleteEffect.AutocompleteFilteringProcessorProperty,
            new Binding(nameof(AutocompleteFilteringProcessor), source: this));
        entry.SetBinding(
            InputViewAutocompleteEffect.AutocompleteSuggestionViewProperty,
            new Binding(nameof(AutocompleteSuggestionView), source: this));
        entry.SetBinding(
            InputViewAutocompleteEffect.AnchorViewProperty,
            new Binding(nameof(AutocompleteSuggestionViewAnchor), source: this));

        InputViewAutocompleteEffect.SetMinCharacterCount(entry, 0);
        InputViewAutocompleteEffect.SetAutocompleteSelectionProcessor(entry, this);
        InputViewAutocompleteEffect.SetAutocompleteSuggestionToSkipManager(entry, this);
    }

    private void RemoveAutocompleteEffect()
    {
        var entry = Entry;
        var effect = entry.Effects.FirstOrDefault(e => e is InputViewAutocompleteEffect) as
            InputViewAutocompleteEffect;

        if (effect == null)
        {
            return;
        }

        entry.Effects.Remove(effect);
    }

    /// <summary>
    /// Reruns the filter with the current text and skip set, so suggestions match the latest
    /// selection; needs both the effect and a skip set.
    /// </summary>
    private void ReprocessSuggestions()
    {
        var effect = Entry.Effects.FirstOrDefault(e => e is InputViewAutocompleteEffect) as
            InputViewAutocompleteEffect;

        if (effect != null && _selectedSuggestions != null)
        {
            effect.AutocompleteFilteringProcessor.ProcessTextInput(
                Entry.Text,
                effect.Suggestions,
                effect.AutocompleteSuggestionView,
                _selectedSuggestions);
        }
    }

    public void HideSuggestions()
    {
        var effect = Entry.Effects.FirstOrDefault(e => e is InputViewAutocompleteEffect) as
            InputViewAutocompleteEffect;

        if (effect != null && _selectedSuggestions != null)
        {
            effect.SendHideSuggestions();
        }
    }

    /// <summary>
    /// Stores the skip set even when FromSource is off, but only adds the item when the flag is
    /// set.
    /// </summary>
    public void ProcessSelectedItemInput(object selectedItem, HashSet<object> suggestionsToSkip)
    {
        _selectedSuggestions = suggestionsToSkip;
        if (InputMode.HasFlag(InputMode.FromSource))
        {
            SelectItem(selectedItem, suggestionsToSkip);
        }
    }

    public void OnSuggestionsToSkipUpdated(HashSet<object> suggestionsToSkip)
    {
        _selectedSuggestions = suggestionsToSkip;
    }

    public event EventHandler? SuggestionsNeedToBeRefreshed;

    /// <summary>
    /// The current selection is what suggestions must skip; it is empty when SelectedItems is null.
    /// </summary>
    public IEnumerable<object> GetSuggestionsToSkip()
    {
        return SelectedItems?.Cast<object>() ?? Enumerable.Empty<object>();
    }

    /// <summary>
    /// Returns true when the key was handled. The text is read from Entry for commits, but from the
    /// sender for Delete. Example: chips [a, b], an empty entry and Delete removes b.
    /// </summary>
    public bool OnKeyPressed(Element sender, Key key)
    {
        var commandEntry = sender as InputView;
        switch (key)
        {
            case Key.Return:
            case Key.Done:
            case Key.Search:
                var text = Entry.Text;
                // Empty or null text is never committed, so pressing Return on a blank entry
                // returns false.
                if (InputMode.HasFlag(InputMode.FreeText) && !string.IsNullOrEmpty(text))
                {
                    object item = text;
                    if (TextToItemConverter != null)
                    {
                        item = TextToItemConverter.Convert(item, typeof(object), null, CultureInfo.CurrentCulture);
                    }

                    return SelectItem(item, _selectedSuggestions);
                }

                break;

            case Key.Delete:
                if (string.IsNullOrEmpty(commandEntry!.Text) && DeleteLastSelectedItemOnBackwardDelete &&
                    SelectedItems?.Count > 0)
                {
                    // Removes the last item via an index from the end; the list's Count was
                    // checked as positive above.
                    return UnSelectItem(SelectedItems[^1], _selectedSuggestions);
                }

                break;
        }

        return false;
    }

    /// <summary>
    /// Uses the same commit path as Return for the keyboard's done button; it has no delete
    /// handling.
    /// </summary>
    public bool OnDoneButtonPressed(Element sender)
    {
        var text = Entry.Text;
        if (InputMode.HasFlag(InputMode.FreeText) && !string.IsNullOrEmpty(text))
        {
            object item = text;
            if (TextToItemConverter != null)
            {
                item = TextToItemConverter.Convert(item, typeof(object), null, CultureInfo.CurrentCulture);
            }

            return SelectItem(item, _selectedSuggestions);
        }

        return false;
    }

    /// <summary>
    /// The entry's width is 0 when hidden. Otherwise it is the larger of its minimum share (less
    /// the layout's right margin) and the space left beside the scroll view. Example: width 400,
    /// ratio 0.45, no margin: a 150 scroll view gives max(180, 250) = 250, and a 300 one gives 180.
    /// </summary>
    private void SetUpRelativeLayoutConstraints()
    {
        RelativeLayout.SetWidthConstraint(
            Entry,
            Constraint.RelativeToView(
                ScrollView,
                (relativeLayout, view) =>
                {
                    if (!Entry.IsVisible)
                    {
                        return 0;
                    }

                    return Math.Max(
                        relativeLayout.Width * EntryMinWidthRatio - relativeLayout.Margin.Right,
                        relativeLayout.Width - view.Width);
                }));
        // Places the entry at the scroll view's right edge, or at 0 when hidden.
        RelativeLayout.SetXConstraint(
            Entry,
            Constraint.RelativeToView(ScrollView, (_, view) => { return Entry.IsVisible ? view.Width : 0; }));
    }

    /// <summary>
    /// The scroll view width is the smaller of the chips' measured width and the control's width
    /// less the entry's share, and 1 when there are no chips. Example: width 400, ratio 0.45,
    /// visible entry: 150 of content gives 150, and 300 gives 220, with the rest scrolled. It
    /// returns the content width.
    /// </summary>
    private double UpdateScrollViewWidth()
    {
        var currentWidth = ScrollView.Width;
        var contentWidth = Math.Max(
            0,
            StackLayout.MeasureContentSize(StackLayout.Spacing).Width);
        var newWidth = 1d;

        if (contentWidth > 0)
        {
            newWidth = Math.Min(
                Width * (Entry.IsVisible ? 1 - EntryMinWidthRatio : 1), contentWidth);
        }

        // Sets a new constraint only when the result differs from the current width, which avoids
        // relayout for the same value.
        if (currentWidth != newWidth)
        {
            RelativeLayout.SetWidthConstraint(
                ScrollView,
                Constraint.Constant(newWidth));
        }

        return contentWidth;
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);

        // Skips the update while the scroll view is absent or not yet laid out.
        if (ScrollView?.Width > 0)
        {
            UpdateScrollViewWidth();
        }
    }
}
