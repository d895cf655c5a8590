/*
 * Base for item-selection sessions, exposing an observable selection state and a cancel command.
 * The command runs Cancel and can execute only while State is InProgress. That condition is
 * re-evaluated each time State raises a change, so the command disables itself after confirmation
 * or cancellation.
 */
using System.Reactive;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemSelectionSession : ReactiveObject, IPlanViewerSession
    {
        private readonly ReactiveCommand<Unit, Unit> _cancelCommand;
        private ItemSelectionState state;

        protected BaseItemSelectionSession()
        {
            _cancelCommand = ReactiveCommand.Create(
                Cancel,
                this.WhenAnyValue(x => x.State)
                    .Select(s => s == ItemSelectionState.InProgress));
        }

        public ItemSelectionState State
        {
            get => state;
            internal set => this.RaiseAndSetIfChanged(ref state, value);
        }
        public ReactiveCommand<Unit, Unit> CancelCommand => _cancelCommand;

        /// <summary>
        /// Calling Cancel directly bypasses the command's guard and sets Cancelled in any state,
        /// even after Confirmed.
        /// </summary>
        public void Cancel()
        {
            State = ItemSelectionState.Cancelled;
        }
    }
}
