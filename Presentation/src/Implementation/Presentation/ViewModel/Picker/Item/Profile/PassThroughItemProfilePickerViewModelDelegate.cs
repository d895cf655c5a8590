/*
 * Supplies item profile options by returning, unchanged, an observable given at construction, for
 * callers that already hold the option list.
 */
using Common.Extension;
using Presentation.ViewModel.Picker.Item.Profile;
using System;
using System.Collections.Generic;

namespace Presentation.Implementation.Presentation.ViewModel.Picker.Item.Profile
{
    public class PassThroughItemProfilePickerViewModelDelegate : IItemProfilePickerViewModelDelegate
    {
        private readonly IObservable<IEnumerable<BaseItemProfileOptionViewModel>> _optionViewModelObservable;

        public PassThroughItemProfilePickerViewModelDelegate(
            IObservable<IEnumerable<BaseItemProfileOptionViewModel>> optionViewModelObservable)
        {
            optionViewModelObservable.AssertNotNull(nameof(optionViewModelObservable));

            _optionViewModelObservable = optionViewModelObservable;
        }

        /// <summary>
        /// Returns the same instance on every call; no filtering, caching or subscription happens
        /// here.
        /// </summary>
        public IObservable<IEnumerable<BaseItemProfileOptionViewModel>> ObserveProfileOptions()
        {
            return _optionViewModelObservable;
        }
    }
}
