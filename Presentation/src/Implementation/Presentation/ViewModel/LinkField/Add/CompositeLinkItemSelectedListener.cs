/*
 * Fans out item selection and deselection events to a supplied sequence of listeners, forwarding
 * each call to every listener in the order the sequence enumerates them.
 */
using System.Collections.Generic;
using Business.Contract.Model;
using Common.Extension;
using Presentation.ViewModel.LinkField.Add;

namespace Presentation.Implementation.Presentation.ViewModel.LinkField.Add
{
    public class CompositeLinkItemSelectedListener<TItem> : ILinkItemSelectedListener<TItem> where TItem : IEntity
    {
        /// <summary>
        /// Kept as the enumerable itself, so a lazy sequence is enumerated again on each
        /// notification.
        /// </summary>
        private readonly IEnumerable<ILinkItemSelectedListener<TItem>> _listeners;

        public CompositeLinkItemSelectedListener(IEnumerable<ILinkItemSelectedListener<TItem>> listeners)
        {
            listeners.AssertNotNull(nameof(listeners));

            _listeners = listeners;
        }

        public void OnItemDeselected(TItem item)
        {
            foreach (var listener in _listeners)
                listener.OnItemDeselected(item);
        }

        public void OnItemSelected(TItem item)
        {
            foreach (var listener in _listeners)
                listener.OnItemSelected(item);
        }
    }
}
