/*
 * Serves as the shared base for picker rows: each row has an icon, a title, an optional count and
 * a read-only list of child rows. Derived rows fill in the three reactive properties, which raise
 * change notifications for the view, and they may pass child rows in through the constructor.
 */
using System.Collections.ObjectModel;
using Business.Contract.Model.Category;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Icon;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker.Category
{
    public abstract class ItemGroupViewModel : ActivableBaseViewModel
    {
        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _subItems;
        
        public ItemGroupViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, ReadOnlyObservableCollection<ItemGroupViewModel> subItems = null) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // When no child list is given, an empty read-only collection is used instead, so
            // SubItems is never null and leaf rows simply have no children.
            _subItems = subItems ?? new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>());
        }
        
        [Reactive] public IFontBasedIcon Icon { get; protected set; }
        [Reactive] public string Title { get; protected set; }
        [Reactive] public int? Count { get; protected set; }

        public ReadOnlyObservableCollection<ItemGroupViewModel> SubItems => _subItems;
    }
}
