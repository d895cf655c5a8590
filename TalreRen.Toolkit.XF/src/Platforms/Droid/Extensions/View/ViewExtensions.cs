/*
 * Android View helpers: finding and detaching from parents, sharing one focus-change listener slot
 * among several listeners, and showing a view as a bar pinned above the soft keyboard while an
 * input has focus. AttachKeyboardInputAccessoryView drives a private KeyboardToolbarDialogFragment
 * from a focus observable, showing it on true and dismissing it on false, while layout changes and
 * a timer keep calling its AdjustPosition. The focus helpers defer to the
 * IViewWithUnmanagedOnFocusChangeListener extensions where a view has that slot.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using ReactiveUI;
using TalreRen.Toolkit.XF;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Platforms.Droid.Helpers;
using TalreRen.Toolkit.XF.Platforms.Droid.Views;
using System.Reactive.Disposables;
using Android.App;
using Android.Views.InputMethods;
using Activity = Android.App.Activity;

namespace TalreRen.Toolkit.XF.Platforms.Droid.Extensions.View
{
    using View = global::Android.Views.View;
    using DialogFragment = global::AndroidX.Fragment.App.DialogFragment;

    public static class ViewExtensions
    {
        /// <summary>
        /// Starts from the view's parent, so the view itself never matches; returns null once the
        /// walk reaches a parent that is not a View, or no parent at all.
        /// </summary>
        public static TView FirstParentOrDefault<TView>(this View view) where TView : View
        {
            var parent = view;
            while(parent != null)
            {
                parent = parent.Parent as View;
                if(parent is TView typedParent)
                {
                    return typedParent;
                }
            }
            return default(TView);
        }

        public static ViewGroup GetParent(this View view)
        {
            return (ViewGroup)view.Parent;
        }

        public static void RemoveFromParentView(this View view)
        {
            var parent = view.GetParent();
            parent?.RemoveView(view);
        }

        public static void AddOnFocusChangeListener(this View view, View.IOnFocusChangeListener onFocusChangeListener)
        {
            // Views exposing their own listener slot use that slot instead of
            // OnFocusChangeListener.
            if(view is IViewWithUnmanagedOnFocusChangeListener viewWithUnmanagedOnFocusChangeListener)
            {
                viewWithUnmanagedOnFocusChangeListener.AddOnFocusChangeListener(onFocusChangeListener);
            }
            else
            {
                // Same rule as the slot version: the first listener is stored directly, a second
                // wraps both in a composite, and later ones are appended unless already present.
                if(view.OnFocusChangeListener is CompositeOnFocusChangeListener compositeOnFocusChangeListener)
                {
                    if(!compositeOnFocusChangeListener.OnFocusChangeListeners.Contains(onFocusChangeListener))
                    {
                        compositeOnFocusChangeListener.OnFocusChangeListeners.Add(onFocusChangeListener);
                    }
                }
                else if(view.OnFocusChangeListener != null)
                {
                    var previousOnFocusChangeListener = view.OnFocusChangeListener;
                    var _compositeOnFocusChangeListener = new CompositeOnFocusChangeListener();
                    _compositeOnFocusChangeListener.OnFocusChangeListeners.Add(previousOnFocusChangeListener);
                    _compositeOnFocusChangeListener.OnFocusChangeListeners.Add(onFocusChangeListener);
                    view.OnFocusChangeListener = _compositeOnFocusChangeListener;
                }
                else
                {
                    view.OnFocusChangeListener = onFocusChangeListener;
                }
            }
        }

        public static void RemoveOnFocusChangeListener(this View view, View.IOnFocusChangeListener onFocusChangeListener)
        {
            if(view is IViewWithUnmanagedOnFocusChangeListener viewWithUnmanagedOnFocusChangeListener)
            {
                viewWithUnmanagedOnFocusChangeListener.RemoveOnFocusChangeListener(onFocusChangeListener);
            }
            else if(view.OnFocusChangeListener is CompositeOnFocusChangeListener compositeOnFocusChangeListener)
            {
                compositeOnFocusChangeListener.OnFocusChangeListeners.Remove(onFocusChangeListener);
            }
            else if(view.OnFocusChangeListener == onFocusChangeListener)
            {
                view.OnFocusChangeListener = null;
            }
            else
            {
                System.Console.WriteLine($"Error: Cannot remove IOnFocusChangeListener from EditText");
            }
        }
        
        /// <summary>
        /// Shows view in a dialog fragment above the keyboard whenever hasFocusObservable yields
        /// true and dismisses it on false. Only the horizontal bits of horizontalGravity are used;
        /// the window is anchored at the top and moved down by AdjustPosition.
        /// onFragmentWillShowCallback receives each new fragment before Show. Disposing the result
        /// dismisses a shown fragment and ends all subscriptions.
        /// </summary>
        public static IDisposable AttachKeyboardInputAccessoryView<TTextInput>(this TTextInput textInput, 
                FragmentActivity parentActivity, View view, IObservable<bool> hasFocusObservable, 
                GravityFlags horizontalGravity = GravityFlags.Right, Action<DialogFragment> onFragmentWillShowCallback = null) where TTextInput : View
        {
            var disposable = new CompositeDisposable();

            // Shared by the closures below; it is not cleared on dismissal, so they test its
            // Dialog to tell whether a fragment is showing.
            KeyboardToolbarDialogFragment keyboardToolbarDialogFragment = null;

            Action dismissInputAccessoryView = () => {
                // Nothing to dismiss while no fragment has a dialog; DismissAllowingStateLoss lets
                // the dismissal go through after the activity has saved its state, and any other
                // exception is swallowed.
                if(keyboardToolbarDialogFragment?.Dialog == null) return;
                try
                {
                    keyboardToolbarDialogFragment.DismissAllowingStateLoss();
                }
                catch { }
            };

            Action showInputAccessoryView = () => {
                // Guard against a second fragment while one is showing; a fresh fragment is built
                // for every show.
                if(keyboardToolbarDialogFragment?.Dialog != null) return;

                keyboardToolbarDialogFragment = new KeyboardToolbarDialogFragment(parentActivity.Window, view, horizontalGravity);
                onFragmentWillShowCallback?.Invoke(keyboardToolbarDialogFragment);
                try
                {
                    keyboardToolbarDialogFragment.Show(parentActivity.SupportFragmentManager, nameof(KeyboardToolbarDialogFragment));
                }
                catch { }
            };

            // Disposing the returned disposable therefore also dismisses a fragment that is still
            // showing.
            Disposable.Create(dismissInputAccessoryView).DisposeWith(disposable);

            // DistinctUntilChanged drops repeated focus values, so a repeated true does not try to
            // show again.
            hasFocusObservable.DistinctUntilChanged()
                              .Subscribe(hasFocus => {
                                  if(hasFocus)
                                  {
                                      showInputAccessoryView();
                                  }
                                  else
                                  {
                                      dismissInputAccessoryView();
                                  }
                              })
                              .DisposeWith(disposable);

            var decorView = parentActivity.Window.DecorView.RootView;
            // While focused, a 200 ms timer ticks to reposition the bar; Switch drops the timer as
            // soon as focus turns false, which maps to Never. Interval ticks off the main thread,
            // hence ObserveOn the main scheduler before touching windows.
            var layoutChangedWhileShownObservable = hasFocusObservable.DistinctUntilChanged()
                                                                      .Select(hasFocus => {
                                                                          return hasFocus ? Observable.Interval(TimeSpan.FromMilliseconds(200)).Select(ev => Unit.Default) : Observable.Never<Unit>();
                                                                      })
                                                                      .Switch()
                                                                      .ObserveOn(RxApp.MainThreadScheduler);

            // Layout changes of the activity's decor view trigger the same repositioning as the
            // timer ticks.
            Observable.FromEventPattern<EventHandler<View.LayoutChangeEventArgs>, View.LayoutChangeEventArgs>(
                h => decorView.LayoutChange += h,
                h => decorView.LayoutChange -= h)
                .Select(ev => Unit.Default)
                .Merge(layoutChangedWhileShownObservable)
                .Subscribe(_ => {
                    try
                    {
                        // Nothing has been shown yet; AdjustPosition itself returns early when the
                        // fragment has no dialog.
                        if(keyboardToolbarDialogFragment == null) return;
                        keyboardToolbarDialogFragment.AdjustPosition(parentActivity.Window);
                    }
                    catch(ObjectDisposedException)
                    {
                        // A disposed native object means the fragment can no longer be positioned,
                        // so it is dismissed.
                        dismissInputAccessoryView();
                    }
                })
                .DisposeWith(disposable);

            return disposable;
        }

        /// <summary>
        /// Dialog fragment hosting the accessory view in a non-focusable, top-anchored window whose
        /// Y offset puts the view at the bottom of the parent's visible area.
        /// </summary>
        private class KeyboardToolbarDialogFragment : DialogFragment
        {

            private readonly Window _parentWindow;
            private readonly View _contentView;
            private readonly GravityFlags _gravity;
            /// <summary>
            /// Soft input mode read from the dialog window before it is changed, and written back
            /// on dismiss.
            /// </summary>
            private SoftInput _originalSoftInput;

            /// <summary>
            /// Parameterless constructor for re-creation by the fragment manager; such an instance
            /// has no content view and dismisses itself in OnCreate.
            /// </summary>
            public KeyboardToolbarDialogFragment()
            {
            }

            public KeyboardToolbarDialogFragment(Window parentWindow, View contentView, GravityFlags gravity)
            {
                _parentWindow = parentWindow;
                _contentView = contentView;
                _gravity = gravity;
            }

            public override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);
                // A fragment re-created by the fragment manager has no content view to show, so
                // it removes itself; the focus subscription creates a new one when needed.
                if(_contentView == null)
                {
                    ShowsDialog = false;
                    DismissAllowingStateLoss();
                }
            }

            /// <summary>
            /// The dialog shows the caller's view directly; OnDismiss detaches it again so a later
            /// fragment can use it.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                return _contentView;
            }

            public override Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                Dialog dialog = base.OnCreateDialog(savedInstanceState);
                // No title and not cancellable, so Back or taps outside do not close the bar; only
                // the focus subscription or disposal dismisses it.
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialog.SetCancelable(false);
                dialog.SetCanceledOnTouchOutside(false);

                var window = dialog.Window;

                _originalSoftInput = window.Attributes.SoftInputMode;
                var desiredSoftInputFlags = SoftInput.AdjustResize;

                // Vertical gravity is forced to Top so AdjustPosition's Y counts from the top;
                // only the horizontal bits of the requested gravity survive, so Right stays Right.
                var gravity = GravityFlags.Top | (_gravity & GravityFlags.HorizontalGravityMask);
                window.SetGravity(gravity);
                window.ClearFlags(WindowManagerFlags.DimBehind);
                // NotFocusable keeps focus and the keyboard on the text input behind;
                // NotTouchModal lets touches outside this window reach the windows below. With no
                // dimming and a transparent background only the content view is visible.
                window.AddFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal);
                window.SetSoftInputMode(desiredSoftInputFlags);
                window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

                AdjustPosition(_parentWindow, dialog);

                return dialog;
            }

            public override void OnDismiss(IDialogInterface dialog)
            {
                base.OnDismiss(dialog);
                // A View can have only one parent, so the content view is detached here to let a
                // later fragment add it again.
                _contentView.RemoveFromParentView();
            
                if(Dialog?.Window != null)
                {
                    Dialog.Window.SetSoftInputMode(_originalSoftInput);
                }
            }

            public void AdjustPosition(Window parentWindow, Dialog dialog = null)
            {
                dialog = dialog ?? Dialog;
                if(dialog == null) return;

                var parentWindowLayoutParams = parentWindow.Attributes;
                var windowLayoutParams = dialog.Window.Attributes;

                var parentRootViewRect = new Rect();
                // The visible display frame leaves out the area covered by the soft keyboard, so
                // its height shrinks while the keyboard is up.
                parentWindow.DecorView.RootView.GetWindowVisibleDisplayFrame(parentRootViewRect);

                var parentHeight = parentRootViewRect.Height();
                // Before its first layout the content view has no measured height, so it is
                // measured at its unconstrained size.
                if(_contentView.MeasuredHeight == 0)
                {
                    _contentView.Measure(
                        View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified),
                        View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                }

                // Example: visible height 1200, parent Y 0 and content height 150 give Y = 1200 +
                // 0 - 150 = 1050, so the top-anchored window ends at the visible height.
                windowLayoutParams.Y = parentHeight + parentWindowLayoutParams.Y - _contentView.MeasuredHeight;

                // Assigning Attributes back is what applies the new position to the window.
                dialog.Window.Attributes = windowLayoutParams;
            }
        }
    }
}
