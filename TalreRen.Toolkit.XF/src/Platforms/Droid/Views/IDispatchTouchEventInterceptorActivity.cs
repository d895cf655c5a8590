using System;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Views
{
    /// <summary>
    /// An activity that raises each touch event it dispatches before its views get it; a handler
    /// that marks the event handled consumes the touch.
    /// </summary>
    public interface IDispatchTouchEventInterceptorActivity
    {
        event EventHandler<DispatchTouchEventInteceptorEvent> DispatchTouch;
    }
}
