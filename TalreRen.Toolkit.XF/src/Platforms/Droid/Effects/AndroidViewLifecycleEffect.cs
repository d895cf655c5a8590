using System;
using System.Linq;
using TalreRen.Toolkit.XF.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    /// <summary>
    /// Tells the shared ViewLifecycleEffect when the element's native view joins a window (Loaded)
    /// and when it leaves it or the effect is detached (Unloaded); a view already in a window is
    /// loaded as the effect attaches.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AndroidViewLifecycleEffect : PlatformEffect
    {
        private ViewLifecycleEffect _effect;
        private AView _view;

        protected override void OnAttached()
        {
            _effect = Element.Effects.OfType<ViewLifecycleEffect>().FirstOrDefault();
            _view = Control ?? Container;
            _view.ViewAttachedToWindow += OnViewAttachedToWindow;
            _view.ViewDetachedFromWindow += OnViewDetachedFromWindow;
            if (_view.IsAttachedToWindow)
                SetLoaded(true);
        }

        protected override void OnDetached()
        {
            _view.ViewAttachedToWindow -= OnViewAttachedToWindow;
            _view.ViewDetachedFromWindow -= OnViewDetachedFromWindow;
            SetLoaded(false);
        }

        private void OnViewAttachedToWindow(object sender, AView.ViewAttachedToWindowEventArgs e) => SetLoaded(true);

        private void OnViewDetachedFromWindow(object sender, AView.ViewDetachedFromWindowEventArgs e) => SetLoaded(false);

        private void SetLoaded(bool loaded)
        {
            if (_effect == null || _effect.IsLoaded == loaded)
                return;

            _effect.IsLoaded = loaded;
            if (loaded)
                _effect.RaiseLoaded(Element);
            else
                _effect.RaiseUnloaded(Element);
        }
    }
}
