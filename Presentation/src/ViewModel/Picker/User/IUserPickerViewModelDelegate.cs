/*
 * Supplies a user picker with an observable list of user options.
 */
using System;
using System.Collections.Generic;

namespace Presentation.ViewModel.Picker.User
{
    public interface IUserPickerViewModelDelegate
    {
        IObservable<IEnumerable<UserOptionViewModel>> ObserveUsers();
    }
}
