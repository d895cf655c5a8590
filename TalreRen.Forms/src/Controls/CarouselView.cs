/*
 * Extends the plugin carousel with an event raised by ForceLayout, letting subscribers redo its
 * layout on request.
 */
using CarouselView.FormsPlugin.Abstractions;
using System;
using Xamarin.Forms;

namespace TalreRen.Forms.Controls
{
    public class CarouselView : global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl
    {
        public event EventHandler ForceLayoutEvent;

        public CarouselView() : base()
        {

        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void ForceLayout()
        {
            ForceLayoutEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
