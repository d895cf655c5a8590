using System;

namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// Events that make a step progress bar scroll to its in-progress step.
    /// </summary>
    [Flags]
    public enum ScrollingTrigger
    {
        OnAttached = 1,
        OnItemsSourceChanged = 2,
        InProgressStepChanged = 4,
        NotScrolledTimeout = 8,
        All = OnAttached | OnItemsSourceChanged | InProgressStepChanged | NotScrolledTimeout
    }
}
