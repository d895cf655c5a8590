/*
 * Base type for picker rows. It provides reactive Icon, Title and Count properties that subclasses
 * set, plus a SubItems collection fixed at construction. A null subItems argument becomes an empty
 * read-only collection, so SubItems is never null and leaf rows simply have no children.
 */
using System.Collections.ObjectModel;
using ApplicationService.Contract.Media.ExternalCamera.Enpoint;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;
using ReactiveUI.Fody.Helpers;
using Common.Reactive.Extensions;
using ReactiveUI;

namespace Presentation.ViewModel.Picker.ExternalCamera
{
    public abstract class ItemGroupViewModel : ActivableBaseViewModel
    {
        #region Relay properties

        private readonly ReadOnlyObservableCollection<ItemGroupViewModel> _subItems;
        
        [Reactive] public IFontBasedIcon Icon { get; protected set; }

        [Reactive] public string Title { get; protected set; }
        
        /// <summary>
        /// Nullable, and stays null until a subclass assigns it.
        /// </summary>
        [Reactive] public int? Count { get; protected set; }
        
        public ReadOnlyObservableCollection<ItemGroupViewModel> SubItems => _subItems;

        #endregion
        
        public ItemGroupViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ReadOnlyObservableCollection<ItemGroupViewModel> subItems = null
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Wraps a new empty collection, so each row without children gets its own empty list.
            _subItems = subItems ?? new ReadOnlyObservableCollection<ItemGroupViewModel>(new ObservableCollection<ItemGroupViewModel>());
        }
    }
}
