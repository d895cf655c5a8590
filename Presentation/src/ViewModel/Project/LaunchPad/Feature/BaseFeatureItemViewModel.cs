/*
 * Abstract base for launch-pad feature entries. It exposes a title, icon, optional count, command
 * and child items, which subclasses fill through protected setters; ReactiveUI.Fody's [Reactive]
 * attribute weaves change notification into each property, so bound views update when a subclass
 * assigns one later.
 */
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.ObjectModel;
using System.Reactive;

namespace Presentation.ViewModel.Project.LaunchPad.Feature
{
    public abstract class BaseFeatureItemViewModel : ActivableBaseViewModel
    {
        protected BaseFeatureItemViewModel(ILogger logger,
                                           ISchedulerProvider schedulerProvider,
                                           IEventTracker eventTracker,
                                           IErrorTracker errorTracker)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {

        }

        [Reactive]
        public string Title { get; protected set; }

        [Reactive]
        public IFontBasedIcon Icon { get; protected set; }

        /// <summary>
        /// Nullable so that "no count" stays distinct from a count of zero.
        /// </summary>
        [Reactive]
        public int? Count { get; protected set; }

        [Reactive]
        public ReactiveCommand<Unit, Unit> FeatureCommand { get; protected set; }

        [Reactive]
        public ReadOnlyObservableCollection<BaseFeatureItemViewModel> SubItems { get; protected set; }
    }
}
