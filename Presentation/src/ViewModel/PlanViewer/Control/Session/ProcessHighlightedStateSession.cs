/*
 * Highlighted-state session for a process. The constructor asserts the process is not null, and
 * ItemId reads its Id on each access.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class ProcessHighlightedStateSession : BaseItemHighlightedStateSession
    {
        private readonly IProcess _process;

        public ProcessHighlightedStateSession(Action onItemHighlightedCallback, IProcess process)
            : base(onItemHighlightedCallback)
        {
            process.AssertNotNull(nameof(process));
            _process = process;
        }

        public override string ItemId => _process.Id;
    }
}
