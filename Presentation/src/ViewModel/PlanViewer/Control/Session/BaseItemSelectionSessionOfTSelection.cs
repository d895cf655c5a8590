/*
 * Adds a typed, observable Selection to the selection session. ConfirmSelection stores the chosen
 * value and then moves State to Confirmed, but only while State is InProgress.
 */
using System.Reactive;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemSelectionSession<TSelection> : BaseItemSelectionSession
    {
        private TSelection selection;

        protected BaseItemSelectionSession()
        {
        }

        public TSelection Selection
        {
            get => selection;
            internal set => this.RaiseAndSetIfChanged(ref selection, value);
        }

        public virtual void ConfirmSelection(TSelection selection)
        {
            // Once the state has left InProgress, later calls are ignored, so the first
            // confirmation wins; Selection is set before State so observers of Confirmed see it.
            if (State == ItemSelectionState.InProgress)
            {
                Selection = selection;
                State = ItemSelectionState.Confirmed;
            }
        }
    }
}
