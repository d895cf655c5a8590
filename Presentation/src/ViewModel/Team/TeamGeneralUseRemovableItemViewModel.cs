/*
 * Represents one team in a removable list. It exposes the team's name on the main thread and a
 * Remove command that only sets IsMarkedRemoved, leaving the owner to act on that flag. Whether
 * removal is allowed comes from the supplied observable, delivered on the main thread as the
 * command's canExecute.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Business.Contract.Model.Team;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using EntitySynchronizer.Contract.Entity;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Team
{
    public class TeamGeneralUseRemovableItemViewModel : ActivableBaseViewModel
    {
        private readonly Business.Contract.Model.Team.ITeam _team;
        private readonly ReactiveCommand<Unit, Unit> _removeCommand;

        [ObservableAsProperty]
        public string Name { get; }

        public ReactiveCommand<Unit, Unit> RemoveCommand => _removeCommand;

        internal Business.Contract.Model.Team.ITeam Team => _team;

        [Reactive]
        internal bool IsMarkedRemoved { get; set; }

        public TeamGeneralUseRemovableItemViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            Business.Contract.Model.Team.ITeam team,
            IObservable<bool> canBeRemovedObservable
        ) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            logger.AssertNotNull(nameof(logger));
            schedulerProvider.AssertNotNull(nameof(schedulerProvider));
            team.AssertNotNull(nameof(team));

            _team = team;

            // Name follows _team.Name through WhenAnyValue and is set on the main thread; the
            // subscription is tied to Disposables rather than to one activation.
            this.WhenAnyValue(x => x._team.Name).ToPropertyEx(
                this,
                t => t.Name,
                scheduler: SchedulerProvider.MainThreadScheduler)
                .DisposeWith(Disposables);

            _removeCommand = ReactiveCommand
                .Create(
                    () => { IsMarkedRemoved = true; },
                    canExecute: canBeRemovedObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                ;
        }
    }
}
