/*
 * Holds an optional callback and runs it when OnItemHighlighted is called; subclasses report which
 * item is highlighted through ItemId.
 */
using System;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public abstract class BaseItemHighlightedStateSession
    {
        private readonly Action _onItemHighlightedCallback;

        protected BaseItemHighlightedStateSession(Action onItemHighlightedCallback)
        {
            _onItemHighlightedCallback = onItemHighlightedCallback;
        }

        public abstract string ItemId { get; }

        public void OnItemHighlighted()
        {
            // A null callback is allowed, and then the call does nothing.
            _onItemHighlightedCallback?.Invoke();
        }
    }
}
