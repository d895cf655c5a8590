/*
 * Base for pickers whose value is one option. It passes its options unchanged to
 * BasePickerViewModel. When they are null, the defaults apply and a pick confirms the value and
 * closes the picker at once.
 */
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;

#nullable enable
namespace Presentation.ViewModel.Picker
{
    public abstract class BaseSingleValuePickerViewModel<TValue> : BasePickerViewModel<TValue>
        where TValue: IOptionViewModel
    {
        protected BaseSingleValuePickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            IPickerOptions pickerOptions) : base(logger, schedulerProvider, eventTracker,
            errorTracker, constantProvider, navigationService, pickerOptions)
        {
        }
    }
}
