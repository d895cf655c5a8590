// Stands in for SkiaSharp.Views.Forms' touch event args and actions.
using System;

namespace SkiaSharp.Views.Forms
{
    public enum SKTouchAction
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited
    }

    public class SKTouchEventArgs : EventArgs
    {
        public SKTouchEventArgs(long id, SKTouchAction type, SKPoint location, bool inContact)
        {
            Id = id;
            ActionType = type;
            Location = location;
            InContact = inContact;
        }

        public long Id { get; }

        public SKTouchAction ActionType { get; }

        public SKPoint Location { get; }

        public bool InContact { get; }

        /// <summary>
        /// Set by the handler that took the touch.
        /// </summary>
        public bool Handled { get; set; }
    }
}
