/*
 * Shows subcategories grouped under their categories and reports the user's choice or cancellation
 * as a stream. Each time the incoming subcategory collection changes, the entire list of rows is
 * rebuilt: a category with exactly one subcategory of the same title becomes a single selectable
 * row, and every other category becomes a group row holding one child row per subcategory. The
 * rebuilt rows go into a source list, which is bound on the main thread to Items. Selecting or
 * cancelling may pop the navigation stack and then pushes the result into a subject that callers
 * read through ActionObservable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Model.Category;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using Presentation.Contract.Provider;
using Presentation.Extension;
using Presentation.Extension.Entity.Category;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Unit = System.Reactive.Unit;

namespace Presentation.ViewModel.Picker.Category
{
    public class SubcategoryPickerViewModel : BaseViewModel
    {
        private readonly Func<ICategory, ReadOnlyObservableCollection<ItemGroupViewModel>, CategoryGroupViewModel> _categoryGroupViewModelFactory;
        private readonly Func<ISubcategory, int?, bool, SubcategoryGroupViewModel> _subcategoryGroupViewModelFactory;
        private readonly SubcategoryPickerOptions _pickerOptions;
        private readonly INavigationService _navigationService;
        private readonly string _title;
        private readonly string _message;
        private readonly ReadOnlyObservableCollection<SubcategoryWrapper> _subcategories;
        private readonly bool _closeWhenValueSelected;
        private readonly ISubject<DataInputResult<ISubcategory>> _actionSubject;
        private readonly SourceList<ItemGroupViewModel> _itemSourceList;
        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _items;
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private readonly ReactiveCommand<ItemGroupViewModel, Unit> _selectItemCommand;

        /// <summary>
        /// Pairs a subcategory with the optional item count to show next to it. A null count means
        /// no count is shown and it adds nothing to its category's total.
        /// </summary>
        public struct SubcategoryWrapper
        {
            private readonly ISubcategory _subcategory;
            private readonly int? _count;

            public SubcategoryWrapper(ISubcategory subcategory, int? count = null)
            {
                _subcategory = subcategory;
                _count = count;
            }

            public ISubcategory Subcategory => _subcategory;
            public int? Count => _count;
        }

        /// <summary>
        /// Collects the settings for closing on selection and for the title and message. The picker
        /// reads them once in its constructor.
        /// </summary>
        public struct SubcategoryPickerOptions
        {
            private SubcategoryPickerOptions(bool closeWhenValueSelected, string title, string message)
            {
                CloseWhenValueSelected = closeWhenValueSelected;
                Title = title;
                Message = message;
            }

            public bool CloseWhenValueSelected { get; }
            public string Title { get; }
            public string Message { get; }

            public static SubcategoryPickerOptions Default()
            {
                // The parameterless struct value leaves CloseWhenValueSelected false and Title and
                // Message null, whereas From defaults closeWhenValueSelected to true, so the two
                // factory methods differ in whether the picker closes on selection.
                return new SubcategoryPickerOptions();
            }

            public static SubcategoryPickerOptions From(bool closeWhenValueSelected = true, string title = null, string message = null)
            {
                return new SubcategoryPickerOptions(closeWhenValueSelected, title, message);
            }
        }

        public SubcategoryPickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, INavigationService navigationService, ReadOnlyObservableCollection<SubcategoryWrapper> subcategories, Func<ICategory, ReadOnlyObservableCollection<ItemGroupViewModel>, CategoryGroupViewModel> categoryGroupViewModelFactory, Func<ISubcategory, int?, bool, SubcategoryGroupViewModel> subcategoryGroupViewModelFactory, SubcategoryPickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));
            subcategories.AssertNotNull(nameof(subcategories));
            categoryGroupViewModelFactory.AssertNotNull(nameof(categoryGroupViewModelFactory));
            subcategoryGroupViewModelFactory.AssertNotNull(nameof(subcategoryGroupViewModelFactory));

            _navigationService = navigationService;
            _subcategories = subcategories;
            _categoryGroupViewModelFactory = categoryGroupViewModelFactory;
            _subcategoryGroupViewModelFactory = subcategoryGroupViewModelFactory;
            // When no options are passed, Default is used, which means a selection does not pop
            // the navigation stack.
            _pickerOptions = pickerOptions ?? SubcategoryPickerOptions.Default();
            _title = _pickerOptions.Title;
            _message = _pickerOptions.Message;
            _closeWhenValueSelected = _pickerOptions.CloseWhenValueSelected;

            // The subject is seeded with null so that it has a value from the start.
            // ActionObservable filters null out, and because a BehaviorSubject replays its latest
            // value, a subscriber that arrives late still receives the last result.
            _actionSubject = new BehaviorSubject<DataInputResult<ISubcategory>>(null);

            _itemSourceList = new SourceList<ItemGroupViewModel>();
            // With a reset threshold of 1, any changeset with more than one change is applied to
            // Items as a single reset, so each full rebuild below reaches the view as one refresh
            // rather than as many separate removes and adds.
            _itemSourceList
                .Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out _items, 1)
                .Subscribe()
                .DisposeWith(Disposables);

            _subcategories
                .ToObservableChangeSet()
                .ToCollection()
                .Subscribe(c =>
                {
                    // Subcategories are grouped by their category's Id, so separate category
                    // instances that share an Id fall into one group. The groups are then ordered
                    // by the category's Sort value.
                    var subcategories = c
                        .GroupBy(x => x.Subcategory.Category, LambdaEqualityComparer.Create<ICategory, string>(s => s.Id))
                        .OrderBy(x => x.Key.Sort)
                        .ToList();

                    var items = new List<ItemGroupViewModel>();

                    foreach (var group in subcategories)
                    {
                        var category = group.Key;
                        var groupItems = group.ToList();
                        
                        // A category that holds only one subcategory with the very same title, for
                        // example a category "Fuel" whose only subcategory is "Fuel", is flattened
                        // into one selectable row that uses the category's icon, instead of a
                        // group with a single child.
                        if (groupItems.Count == 1)
                        {
                            var singleItem = groupItems.First();
                            if (category.Title == singleItem.Subcategory.Title)
                            {
                                items.Add(_subcategoryGroupViewModelFactory(singleItem.Subcategory, singleItem.Count, true));
                                continue;
                            }
                        }

                        // Any other category becomes a group row. Its children are built as a
                        // fixed snapshot, and the group's Count sums their non-null counts.
                        items.Add(_categoryGroupViewModelFactory(category, new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>(groupItems.Select(x => _subcategoryGroupViewModelFactory(x.Subcategory, x.Count, false))))));
                    }

                    // Clearing and refilling inside one Edit produces a single changeset, so Items
                    // never shows an empty list between the two steps.
                    _itemSourceList.Edit(l =>
                    {
                        l.Clear();
                        l.AddRange(items);
                    });
                })
                .DisposeWith(Disposables);

            // The navigation stack is popped before Cancel is emitted, so subscribers receive the
            // result only after the picker has closed.
            _cancelCommand = ReactiveCommand
                .CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Back");
                    await _navigationService.PopNavigationStackAsync();
                    _actionSubject.OnNext(DataInputResult<ISubcategory>.Cancel);
                })
                .HandleException(this);

            _selectItemCommand = ReactiveCommand
                .CreateFromTask<ItemGroupViewModel>(async vm =>
                {
                    // Only leaf rows can be chosen; selecting a category group row does nothing.
                    if (!(vm is SubcategoryGroupViewModel subcategoryGroupViewModel))
                    {
                        return;
                    }
                    var category = subcategoryGroupViewModel.Subcategory;
                    EventTracker.UserEvent($"Select Item [{category.ToLogString()}]");
                    // When CloseWhenValueSelected is false, the picker stays open and the
                    // selection is emitted without navigating.
                    if (_closeWhenValueSelected)
                    {
                        await _navigationService.PopNavigationStackAsync();
                    }
                    _actionSubject.OnNext(DataInputResult<ISubcategory>.Set(subcategoryGroupViewModel.Subcategory));
                })
                .HandleException(this);
        }

        public string Title => _title;
        public string Message => _message;
        public ReadOnlyObservableCollection<ItemGroupViewModel> Items => _items;

        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;
        public ReactiveCommand<ItemGroupViewModel, Unit> SelectItemCommand => _selectItemCommand;

        /// <summary>
        /// The seed null is filtered out here, so subscribers see only real Set or Cancel results.
        /// </summary>
        internal IObservable<DataInputResult<ISubcategory>> ActionObservable => _actionSubject.Where(x => x != null).AsObservable();
    }
}
