/*
 * Narrows the teams of a wrapped delegate with a filter that can change over time, and passes
 * users through untouched.
 */
using Presentation.ViewModel.Picker.Team;
using Common.Extension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Presentation.ViewModel.Picker.User;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Team
{
    public class FilteringTeamPickerViewModelDelegateDecorator : ITeamPickerViewModelDelegate
    {
        private readonly ITeamPickerViewModelDelegate _innerDelegate;
        private readonly IObservable<Func<TeamOptionViewModel, bool>> _predicate;

        public FilteringTeamPickerViewModelDelegateDecorator(ITeamPickerViewModelDelegate innerDelegate, IObservable<Func<TeamOptionViewModel, bool>> predicate)
        {
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            predicate.AssertNotNull(nameof(predicate));

            _innerDelegate = innerDelegate;
            _predicate = predicate;
        }

        /// <summary>
        /// Because of CombineLatest, nothing is emitted until both the inner teams and the
        /// predicate have produced a value, and a new list is built whenever either changes. For
        /// example, teams A, B and C with a filter that keeps A give [A], and a later filter that
        /// keeps B and C re-filters the same last list to [B, C].
        /// </summary>
        public IObservable<IEnumerable<TeamOptionViewModel>> ObserveTeams()
            => _innerDelegate.ObserveTeams().CombineLatest(_predicate, (teams, filter) => teams.Where(filter).ToList());

        public IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers()
            => _innerDelegate.ObserveUsers();
    }
}
