/*
 * Immutable scroll event data: horizontal and vertical deltas plus a ScrollSource value, all fixed
 * at construction.
 */
using System;

namespace TalreRen.Toolkit.XF.Effects
{
    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double dx, double dy, ScrollSource scrollSource)
        {
            Dx = dx;
            Dy = dy;
            ScrollSource = scrollSource;
        }

        public double Dx { get; }
        public double Dy { get; }
        public ScrollSource ScrollSource { get; }
    }
}
