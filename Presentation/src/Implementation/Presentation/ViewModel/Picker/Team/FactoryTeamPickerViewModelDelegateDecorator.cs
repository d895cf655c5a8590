/*
 * Wraps another team picker delegate but answers team requests with an observable supplied at
 * construction, while user requests still go to the wrapped delegate. A caller can therefore fix
 * the offered team list without changing where users come from.
 */
using Presentation.ViewModel.Picker.Team;
using Common.Extension;
using System;
using System.Collections.Generic;
using Presentation.ViewModel.Picker.User;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Team
{
    public class FactoryTeamPickerViewModelDelegateDecorator : ITeamPickerViewModelDelegate
    {
        private readonly ITeamPickerViewModelDelegate _innerDelegate;
        private readonly IObservable<IEnumerable<TeamOptionViewModel>> _observableTeams;

        public FactoryTeamPickerViewModelDelegateDecorator(ITeamPickerViewModelDelegate innerDelegate, IObservable<IEnumerable<TeamOptionViewModel>> observableTeams)
        {
            observableTeams.AssertNotNull(nameof(observableTeams));
            innerDelegate.AssertNotNull(nameof(innerDelegate));

            _innerDelegate = innerDelegate;
            _observableTeams = observableTeams;
        }

        /// <summary>
        /// Returns the injected stream itself, so each subscriber sees whatever it emits; the inner
        /// delegate's teams are never consulted.
        /// </summary>
        public IObservable<IEnumerable<TeamOptionViewModel>> ObserveTeams()
            => _observableTeams;

        public IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers()
            => _innerDelegate.ObserveUsers();
    }
}
