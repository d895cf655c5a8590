/*
 * Contract for a source that raises Triggered whenever it fires.
 */
using System;

namespace TalreRen.Toolkit.XF.Behaviors
{
    public interface IBehaviorTrigger
    {
        event EventHandler Triggered;
    }
}
