using Android.Views;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Views
{
    /// <summary>
    /// Data object for a DispatchEvent inteceptor.
    /// </summary>
    public class DispatchTouchEventInteceptorEvent
    {
        /// <summary>
        /// Cunstructor
        /// </summary>
        /// <param name="motionEvent"></param>
        public DispatchTouchEventInteceptorEvent(MotionEvent motionEvent)
        {
            // Only a reference is held; a MotionEvent that is recycled after dispatch should not
            // be read later through this object.
            MotionEvent = motionEvent;
        }
        /// <summary>
        /// Gets the <see cref="MotionEvent"/>
        /// </summary>
        public MotionEvent MotionEvent { get; }

        /// <summary>
        /// Gets or sets whether IObserver should not handle this DispatchEvent further.
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
