/*
 * Shows a Xamarin.Forms view as an accessory bar beside the soft keyboard while an Android text
 * input has focus, and keeps the bar sized to that view. OnAttached wraps the converted native
 * view in a padded container and passes it, with a focus stream chosen by control type, to
 * AttachKeyboardInputAccessoryView. A second subscription re-measures the Forms view on every size
 * change and copies the size into the native layout params. Both subscriptions share one
 * CompositeDisposable, which OnDetached disposes to tear everything down.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Google.Android.Material.TextField;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.AppCompat.Widget;
using static System.Reactive.Linq.Observable;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using FragmentActivity = AndroidX.Fragment.App.FragmentActivity;
using RelativeLayout = Android.Widget.RelativeLayout;
using View = Android.Views.View;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Effects
{
    public class AndroidInputViewKeyboardAccessoryViewEffect : PlatformEffect
    {
        /// <summary>
        /// Set in OnAttached and disposed in OnDetached; the null-conditional there covers a detach
        /// that comes before any attach.
        /// </summary>
        private IDisposable _disposables;

        private InputViewKeyboardAccessoryViewEffect Effect => Element.Effects.FirstOrDefault(e => e is InputViewKeyboardAccessoryViewEffect) as InputViewKeyboardAccessoryViewEffect;

        protected override void OnAttached()
        {
            var view = Control ?? Container;
            var context = view.Context;
            var activity = context.GetActivity();
            // Attaching the accessory view needs a FragmentActivity, so any other host activity
            // fails the attach with an exception.
            if (!(activity is FragmentActivity fragmentActivity))
            {
                throw new Exception("Parent activity isn't of type FragmentActivity");
            }

            // Stays null when the control is not one of the four handled input types, and is
            // passed on as null in that case.
            IObservable<bool> hasFocusObservable = null;
            if (view is EditText editText)
            {
                hasFocusObservable = editText.FocusObservable();
            }
            else if (view is TextInputLayout textInputLayout)
            {
                hasFocusObservable = textInputLayout.EditText.FocusObservable();
            }
            else if (view is Android.Widget.SearchView searchView)
            {
                hasFocusObservable = searchView.FocusObservable();
            }
            else if (view is AndroidX.AppCompat.Widget.SearchView searchView2)
            {
                hasFocusObservable = searchView2.FocusObservable();
            }

            var disposables = new CompositeDisposable();
            _disposables = disposables;
            var accessoryView = Effect.AccessoryView;
            var nativeAccessoryView = accessoryView.ToNative(context);
            // Detaches the native view from any earlier parent, because Android allows a view to
            // have only one parent before AddView.
            nativeAccessoryView.RemoveFromParentView();
            var container = new RelativeLayout(context);
            // The 16-unit margins are LayoutParams values, so they are raw pixels and not scaled
            // by screen density.
            container.AddView(nativeAccessoryView, new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            {
                LeftMargin = 16,
                RightMargin = 16,
                TopMargin = 16,
                BottomMargin = 16
            });
            view.AttachKeyboardInputAccessoryView(fragmentActivity, container, hasFocusObservable, GravityFlags.Right,
                    _ =>
                    {
                        // Measuring with -1 in both directions places no bound, so Minimum is the
                        // view's natural size, which is then applied at its current X and Y.
                        var measureRequest = accessoryView.Measure(-1, -1);
                        var desiredSize = measureRequest.Minimum;
                        accessoryView.Layout(new Rectangle(accessoryView.Bounds.X, accessoryView.Bounds.Y,
                            desiredSize.Width, desiredSize.Height));
                    })
                .DisposeWith(disposables);


            // StartWith emits one value at once, so the sizing below runs on attach and again
            // after every SizeChanged event.
            FromEventPattern(
                    h => accessoryView.SizeChanged += h,
                    h => accessoryView.SizeChanged -= h)
                .Select(_ => Unit.Default)
                .StartWith(Unit.Default)
                .Subscribe(_ =>
                {
                    var metrics = activity.Resources.DisplayMetrics;
                    // Pixels divided by density give Forms units. For example, 1080 px at density
                    // 2.75 is about 392.7 units as the measuring bound.
                    var screenWidth = metrics.WidthPixels / metrics.Density;
                    var screenHeight = metrics.HeightPixels / metrics.Density;
                    var measureRequest = accessoryView.Measure(screenWidth, screenHeight);
                    accessoryView.LayoutTo(
                        new Rectangle(0, 0, measureRequest.Minimum.Width, measureRequest.Minimum.Height));

                    var layoutParams = nativeAccessoryView.LayoutParameters;
                    // Converts back to pixels for the native view, truncating. For example, 100
                    // units × 2.75 sets a width of 275 px.
                    layoutParams.Width = (int)(measureRequest.Minimum.Width * metrics.Density);
                    layoutParams.Height = (int)(measureRequest.Minimum.Height * metrics.Density);
                })
                .DisposeWith(disposables);
        }

        protected override void OnDetached()
        {
            _disposables?.Dispose();
        }
    }
}
