/*
 * Supplies user picker options by loading all users together with their teams and wrapping each
 * one as an option view model.
 */
using Business.Contract.Service.User;
using Common.Extension;
using Presentation.ViewModel.Picker.User;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.User
{
    public class UserPickerViewModelDelegate : IUserPickerViewModelDelegate
    {
        private readonly IUserService _userService;

        public UserPickerViewModelDelegate(IUserService userService)
        {
            userService.AssertNotNull(nameof(userService));

            _userService = userService;
        }

        /// <summary>
        /// The fetch starts when this method is called; the observable emits one list after the
        /// task completes and then completes.
        /// </summary>
        public IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers()
            => _userService.GetAllUsersWithTeamAsync()
                .ToObservable()
                .Select(aggs => aggs.Select(u => new UserOptionViewModel(u.User, u.Teams)).ToList());
    }
}
