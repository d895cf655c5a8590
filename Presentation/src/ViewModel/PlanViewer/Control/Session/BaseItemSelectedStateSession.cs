/*
 * Holds an optional callback that OnItemSelected runs when it is not null; subclasses expose the
 * selected item's id through ItemId.
 */
using System;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemSelectedStateSession
    {
        private readonly Action _onItemSelectedCallback;

        protected BaseItemSelectedStateSession(Action onItemSelectedCallback)
        {
            _onItemSelectedCallback = onItemSelectedCallback;
        }

        public abstract string ItemId { get; }

        public void OnItemSelected()
        {
            _onItemSelectedCallback?.Invoke();
        }
    }
}
