/*
 * Supplies the item profile options a picker shows, as an observable stream of option lists.
 */
using System;
using System.Collections.Generic;

namespace Presentation.ViewModel.Picker.Item.Profile
{
    public interface IItemProfilePickerViewModelDelegate
    {
        IObservable<IEnumerable<BaseItemProfileOptionViewModel>> ObserveProfileOptions();
    }
}
