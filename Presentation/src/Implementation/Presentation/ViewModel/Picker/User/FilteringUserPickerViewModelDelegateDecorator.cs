/*
 * Narrows a wrapped picker delegate's user list with a predicate that can change over time, and
 * filters again whenever either the users or the predicate emit.
 */
using Common.Extension;
using Presentation.ViewModel.Picker.User;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.User
{
    public class FilteringUserPickerViewModelDelegateDecorator : IUserPickerViewModelDelegate
    {
        private readonly IUserPickerViewModelDelegate _innerDelegate;
        private readonly IObservable<Func<UserOptionViewModel, bool>> _predicate;

        public FilteringUserPickerViewModelDelegateDecorator(
            IUserPickerViewModelDelegate innerDelegate,
            IObservable<Func<UserOptionViewModel, bool>> predicate
        )
        {
            innerDelegate.AssertNotNull(nameof(innerDelegate));
            predicate.AssertNotNull(nameof(predicate));
            _innerDelegate = innerDelegate;
            _predicate = predicate;
        }

        public IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers()
        {
            // CombineLatest emits nothing until both the inner users and the predicate have
            // produced a value. After that, each new user list or new predicate yields a freshly
            // materialized filtered list.
            return _innerDelegate
                .ObserveUsers()
                .CombineLatest(_predicate, (users, filter) => users.Where(filter).ToList());
        }
    }
}
