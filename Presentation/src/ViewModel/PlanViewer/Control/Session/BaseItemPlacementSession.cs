/*
 * Tracks one item being placed on the plan: its fixed id, the coordinates it ends up at and its
 * editing state, all observable through ReactiveObject change notifications. Cancel forces
 * Cancelled from any state. ConfirmEditing has an effect only while State is PendingConfirmation,
 * which other code in the assembly sets through the internal setter.
 */
using Common.Contract.Logger;
using Common.Drawing;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemPlacementSession : ReactiveObject, IPlanViewerSession
    {
        private PointD coordinates;
        private ItemEditingState state;

        public BaseItemPlacementSession(string itemId)
        {
            ItemId = itemId;
        }

        public string ItemId { get; }

        public PointD Coordinates
        {
            get => coordinates;
            internal set => this.RaiseAndSetIfChanged(ref coordinates, value);
        }
        public ItemEditingState State
        {
            get => state;
            internal set => this.RaiseAndSetIfChanged(ref state, value);
        }

        public void Cancel()
        {
            State = ItemEditingState.Cancelled;
        }

        public virtual void ConfirmEditing(PointD coordinates)
        {
            // Calls in any other state, including after Cancelled or an earlier Confirmed, are
            // ignored and leave Coordinates unchanged.
            if (State == ItemEditingState.PendingConfirmation)
            {
                // Coordinates is assigned before State, so subscribers that react to Confirmed
                // already see the final position.
                Coordinates = coordinates;
                State = ItemEditingState.Confirmed;
            }
        }
    }
}
