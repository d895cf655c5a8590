/*
 * Extends the Forms Material frame renderer for MaterialFrame, applying its elevation, click
 * handling and border width to the native card. OnElementChanged applies all three once, and
 * OnElementPropertyChanged reapplies the one that changed. Both stop once _isDisposed is set.
 * OnElementChanged also swallows ObjectDisposedException, so a renderer torn down in the middle of
 * an update is ignored.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using TalreRen.Toolkit.XF.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Material.Android;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Renderers
{
    public class AndroidMaterialFameRenderer : MaterialFrameRenderer
    {
        /// <summary>
        /// Set in Dispose after the base dispose, so property and element callbacks that arrive
        /// afterwards do nothing.
        /// </summary>
        private bool _isDisposed;

        private MaterialFrame MaterialFrame => Element as MaterialFrame;

        /// <summary>
        /// The context is wrapped so Material theme attributes resolve for the native card.
        /// </summary>
        [Xamarin.Forms.Internals.Preserve(Conditional = true)]
        public AndroidMaterialFameRenderer(Context context) : base(XamarinFormsMaterialThemeManager.WrapContextIfNeeded(context))
        {
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null || _isDisposed)
            {
                return;
            }

            try
            {
                // Registers the effect control provider for the new element's effects.
                EffectUtilities.RegisterEffectControlProvider(this, e.OldElement, e.NewElement);

                UpdateElevation();
                UpdateInteractable();
                UpdateBorderWidth();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Checked before calling the base, so the base renderer does not touch views that are
            // already disposed.
            if (_isDisposed)
            {
                return;
            }

            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == MaterialFrame.ElevationProperty.PropertyName)
            {
                UpdateElevation();
                return;
            }

            if (e.PropertyName == MaterialFrame.InteractableProperty.PropertyName)
            {
                UpdateInteractable();
                return;
            }

            if (e.PropertyName == MaterialFrame.BorderWidthProperty.PropertyName)
            {
                UpdateBorderWidth();
                return;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _isDisposed = true;
        }

        private void UpdateElevation()
        {
            // By default, MaterialFrame's elevation will be increased on click. In order to prevent this behavior
            // a new instance of StateListAnimator should be assigned
            // https://github.com/xamarin/Xamarin.Forms/blob/52cbecdf1e9395de00695b61bd8b2cedd0f2e209/Xamarin.Forms.Material.Android/MaterialFrameRenderer.cs#L150-L155
            Control.StateListAnimator = new StateListAnimator();
            // Elevation is set on the renderer view itself, not on the card Control.
            ViewCompat.SetElevation(this, (float)MaterialFrame.Elevation);
        }

        private void UpdateInteractable()
        {
            // Clickability is set on the renderer view, not on the Control.
            Clickable = MaterialFrame.Interactable;
        }

        private void UpdateBorderWidth()
        {
            // Border width is scaled by density and truncated. For example, 1.5 at density 3 gives
            // 4.5, which becomes 4 px.
            var density = DeviceDisplay.MainDisplayInfo.Density;
            var borderWidth = MaterialFrame.BorderWidth;
            Control.StrokeWidth = (int)(borderWidth * density);
        }
    }
}
