/*
 * Gives a visual element one ViewLifecycleEffect whose Loaded and Unloaded events other code can
 * subscribe to. Register finds or creates that effect. RaiseLoaded and RaiseUnloaded fire the
 * events with the element as sender, and do nothing when no handler is attached.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Effects
{
    public class ViewLifecycleEffect : RoutingEffect
    {
        public event EventHandler<EventArgs> Loaded;

        public event EventHandler<EventArgs> Unloaded;

        public ViewLifecycleEffect() : base("TalreRen.Toolkit.XF.Effects.ViewLifecycleEffect")
        {
        }

        public bool IsLoaded { get; set; }

        public void RaiseLoaded(Element element)
        {
            Loaded?.Invoke(element, EventArgs.Empty);
        }

        public void RaiseUnloaded(Element element)
        {
            Unloaded?.Invoke(element, EventArgs.Empty);
        }

        /// <summary>
        /// Reuses an existing instance, so repeated calls return the same effect and all
        /// subscribers share one pair of events.
        /// </summary>
        public static ViewLifecycleEffect Register(VisualElement element)
        {
            var control = element.Effects.OfType<ViewLifecycleEffect>().FirstOrDefault();
            if (control is null)
            {
                control = new ViewLifecycleEffect();
                element.Effects.Add(control);
            }

            return control;
        }
    }
}
