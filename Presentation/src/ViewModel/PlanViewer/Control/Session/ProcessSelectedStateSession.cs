/*
 * Selected-state session for a process. The process Id is copied into ItemId once, after the
 * not-null assertion, and the process is not kept.
 */
using System;
using Common.Extension;
using Business.Contract.Model.Process;

namespace Presentation.ViewModel.PlanViewer.Control.Session
{
    public class ProcessSelectedStateSession : BaseItemSelectedStateSession
    {
        public ProcessSelectedStateSession(Action onItemSelectedCallback, IProcess process)
            : base(onItemSelectedCallback)
        {
            process.AssertNotNull(nameof(process));
            ItemId = process!.Id;
        }

        public override string ItemId { get; }
    }
}
