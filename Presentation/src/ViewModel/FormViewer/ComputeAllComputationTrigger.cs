/*
 * Trigger for a run over all computations, identified only by a fresh random execution id.
 */
using System;

namespace Presentation.ViewModel.FormViewer
{
    public class ComputeAllComputationTrigger : IComputeAllComputationTrigger
    {
        /// <summary>
        /// Private, so instances come only from Create, which always sets the id.
        /// </summary>
        ComputeAllComputationTrigger()
        {
        }

        public Guid ExecutionId
        {
            get;
            private set;
        }

        public static ComputeAllComputationTrigger Create()
        {
            return new ComputeAllComputationTrigger
            {
                ExecutionId = Guid.NewGuid()
            };
        }
    }
}
