/*
 * Feeds a progress dialog its title, message, nullable progress and cancel availability as
 * streams, and accepts its cancel request.
 */
namespace Presentation.ViewModel.Dialog
{
    using System;

    public interface IDialogProgressViewModelDelegate
    {
        IObservable<string> ObserveTitle();

        IObservable<string> ObserveMessage();

        IObservable<double?> ObserveProgress();

        IObservable<bool> ObserveCanCancel();

        void Cancel();
    }
}
