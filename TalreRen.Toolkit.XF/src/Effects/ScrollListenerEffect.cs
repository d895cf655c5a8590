using System;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Exposes a Scrolled event that code in this assembly raises through SendScrolledEventArgs; it
    /// has no attached property, so it must be added directly.
    /// </summary>
    public class ScrollListenerEffect : RoutingEffect
    {
        public ScrollListenerEffect()
            : base("TalreRen.Toolkit.XF.Effects.ScrollListenerEffect") {}

        public event EventHandler<ScrolledEventArgs> Scrolled;
        
        internal void SendScrolledEventArgs(ScrolledEventArgs scrolledEventArgs)
        {
            // The null-conditional invoke makes raising the event a no-op when nobody is
            // subscribed.
            this.Scrolled?.Invoke(this, scrolledEventArgs);
        }
    }
}
