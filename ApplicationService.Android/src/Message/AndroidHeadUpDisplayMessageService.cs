/*
 * Shows a heads-up overlay of text messages on top of the current activity. Messages are kept
 * under a lock in a dictionary keyed by id, and Show, Hide and ConfigureDisplay all end in
 * UpdateHUD. UpdateHUD moves to the UI thread, joins every stored message into one multi-line
 * styled string, and places a shared container view inside a dialog fragment that neither takes
 * focus nor touches. The container and text view are created once and reused. The dialog fragment
 * is recreated when the current activity's window differs from the one it was made for, and it is
 * removed once no messages remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Message;
using Common.Extension;
using AndroidX.Fragment.App;
using Android.Widget;
using Color = System.Drawing.Color;
using HUDConfiguration = ApplicationService.Contract.Message.HeadUpDisplayConfiguration;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Fragment = AndroidX.Fragment.App.Fragment;
using FragmentManager = Android.App.FragmentManager;

namespace ApplicationService.Android.Message
{
    using View = global::Android.Views.View;

    public class AndroidHeadUpDisplayMessageService : IHeadUpDisplayMessageService
    {
        /// <summary>
        /// Hosts the shared container view as its dialog content. The window flags make it a
        /// pass-through overlay, so the activity underneath stays usable.
        /// </summary>
        private class HUDDialogFragment : DialogFragment
        {
            private readonly View _contentView;
            private readonly Window _parentWindow;
            private readonly GravityFlags _gravity;

            /// <summary>
            /// Leaves all fields at their defaults, so an instance built this way has no content
            /// view, no parent window and no gravity.
            /// </summary>
            public HUDDialogFragment()
            {
            }

            public HUDDialogFragment(View contentView, Window parentWindow, GravityFlags gravity)
            {
                _contentView = contentView;
                _parentWindow = parentWindow;
                _gravity = gravity;
            }

            /// <summary>
            /// Compared with the current activity's window to decide whether this fragment can be
            /// kept.
            /// </summary>
            public Window ParentWindow => _parentWindow;

            /// <summary>
            /// Returns the same view instance every time, so that view must have no parent when
            /// shown; AddOrUpdateHUDViewToWindow detaches it before creating a new fragment.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => _contentView;

            public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
            {
                var dialog = base.OnCreateDialog(savedInstanceState);
                // The title feature has to be removed before the dialog's content is set, which is
                // why it is done here.
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialog.SetCancelable(false);
                dialog.SetCanceledOnTouchOutside(false);
                var window = dialog.Window;
                window.SetGravity(_gravity);
                window.ClearFlags(WindowManagerFlags.DimBehind);
                // NotFocusable keeps input with the activity, while NotTouchable and NotTouchModal
                // let touches pass to the windows behind the overlay.
                window.AddFlags(WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchable | WindowManagerFlags.NotTouchModal);
                window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));
                return dialog;
            }
        }

        private readonly IActivityManager _activityManager;

        private HUDConfiguration _headUpDisplayConfiguration;
        private IDictionary<string, HeadUpMessageConfiguration> _messageConfigurationDictionary;
        /// <summary>
        /// Guards the message dictionary; the UI-thread rendering also reads the display
        /// configuration under it.
        /// </summary>
        private object _messageConfigurationLock;

        /// <summary>
        /// Stays null until the first UpdateHUD with messages, and then holds the single container
        /// reused across activities.
        /// </summary>
        private LinearLayout _containerView;
        /// <summary>
        /// The fragment currently showing the overlay, or null when none is shown.
        /// </summary>
        private HUDDialogFragment _hudDialogFragment;
        private TextView _textView;
        public AndroidHeadUpDisplayMessageService(
            IActivityManager activityManager
        )
        {
            // Gives UpdateHUD a default configuration before ConfigureDisplay is ever called.
            _headUpDisplayConfiguration = new HUDConfiguration.Builder()
                .Build();
            _messageConfigurationDictionary = new Dictionary<string, HeadUpMessageConfiguration>();
            _messageConfigurationLock = new object();
            _activityManager = activityManager;
        }

        public void ConfigureDisplay(HUDConfiguration headUpDisplayConfiguration)
        {
            _headUpDisplayConfiguration = headUpDisplayConfiguration;
            // Redraws even with no messages whenever the container already exists, so style
            // changes are applied.
            UpdateHUD();
        }

        public void Hide(string headUpMessageId)
        {
            lock (_messageConfigurationLock)
            {
                // An unknown id makes Remove return false, so nothing is redrawn.
                if (_messageConfigurationDictionary.Remove(headUpMessageId))
                {
                    UpdateHUD();
                }
            }
        }

        public void Show(HeadUpMessageConfiguration headUpMessageConfiguration)
        {
            lock (_messageConfigurationLock)
            {
                // Removing first lets a repeated id replace its old configuration instead of
                // making Add throw on a duplicate key.
                _messageConfigurationDictionary.Remove(headUpMessageConfiguration.Id);
                _messageConfigurationDictionary.Add(headUpMessageConfiguration.Id, headUpMessageConfiguration);
            }

            UpdateHUD();
        }

        private void UpdateHUD()
        {
            // Nothing has been shown and nothing is pending, so there is no view to create or
            // remove.
            if (_containerView == null && !_messageConfigurationDictionary.Any())
            {
                return;
            }

            var activity = _activityManager.CurrentActivity;
            
            activity.RunOnUiThread(() => {
                // set up hud view and message
                var hudView = GetOrCreateHUDView(activity);
                // Messages and configuration are read under the lock here, on the UI thread, so a
                // concurrent Show or Hide cannot change them mid-render.
                lock (_messageConfigurationLock)
                {
                    // When this is false, the call below removes the overlay fragment, and
                    // rendering stops.
                    var shouldShowHUD = _messageConfigurationDictionary.Any();
                    var displayConfiguration = _headUpDisplayConfiguration;
                    AddOrUpdateHUDViewToWindow(hudView, activity, displayConfiguration, shouldShowHUD);
                    if(!shouldShowHUD)
                    {
                        return;
                    }

                    // create span string
                    var spanStringBuilder = new SpannableStringBuilder();
                    foreach (var config in _messageConfigurationDictionary.Values)
                    {
                        var message = config.Message;
                        // Every message after the first is prefixed with a line break; for
                        // example, "A" and "B" render as "A\r\nB".
                        if (spanStringBuilder.Any())
                        {
                            message = "\r\n" + message;
                        }
                        // Passing true to AbsoluteSizeSpan makes this size count in
                        // density-independent pixels.
                        var size = displayConfiguration.TextSize;
                        // A per-message color overrides the display-wide foreground color.
                        var color = config.Color ?? displayConfiguration.ForegroundColor;
                        Java.Lang.ICharSequence newSpanString = new SpannableString(message);
                        ((SpannableString)newSpanString).SetSpan(new ForegroundColorSpan(color.ToColor()), 0,
                            message.Length, SpanTypes.InclusiveInclusive);
                        ((SpannableString)newSpanString).SetSpan(new AbsoluteSizeSpan(size, true), 0,
                            message.Length, SpanTypes.InclusiveInclusive);
                        spanStringBuilder.Append((Java.Lang.ICharSequence)newSpanString);
                    }

                    _textView.SetText(spanStringBuilder, TextView.BufferType.Spannable);
                }
            });
        }

        /// <summary>
        /// The views are built with the context of the first activity that shows the overlay and
        /// are reused afterwards.
        /// </summary>
        private View GetOrCreateHUDView(Context context)
        {
            if (_containerView == null)
            {
                _containerView = new LinearLayout(context);
                _containerView.SetPadding(10, 10, 10, 10);
                _textView = new TextView(context);
                _textView.SetSingleLine(false);
                _containerView.AddView(_textView, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            }

            return _containerView;
        }

        private void AddOrUpdateHUDViewToWindow(
            View view,
            Activity activity,
            HUDConfiguration displayConfiguration,
            bool shouldShowHUD
        )
        {
            // For an activity that is not a FragmentActivity, the overlay is neither added nor
            // removed.
            if (!(activity is FragmentActivity fragmentActivity))
            {
                return;
            }

            // apply positioning
            var viewGravity = GravityFlags.NoGravity;
            // For example, vertical Start with horizontal End combines to Top|Right.
            viewGravity |= displayConfiguration.VerticalOptions switch
            {
                HUDConfiguration.PositionOptions.Start => GravityFlags.Top,
                HUDConfiguration.PositionOptions.Center => GravityFlags.CenterVertical,
                HUDConfiguration.PositionOptions.End => GravityFlags.Bottom,
                _ => GravityFlags.NoGravity,
            };
            viewGravity |= displayConfiguration.HorizontalOptions switch
            {
                HUDConfiguration.PositionOptions.Start => GravityFlags.Left,
                HUDConfiguration.PositionOptions.Center => GravityFlags.CenterHorizontal,
                HUDConfiguration.PositionOptions.End => GravityFlags.Right,
                _ => GravityFlags.NoGravity,
            };

            // apply display option styles
            var layoutDrawable = view.Background as GradientDrawable;
            // An existing GradientDrawable is reused, so repeated updates only change its colors.
            if (layoutDrawable == null)
            {
                layoutDrawable = new GradientDrawable();
                view.Background = layoutDrawable;
            }
            layoutDrawable.SetColor(displayConfiguration.BackgroundColor.ToColor());
            layoutDrawable.SetStroke(2, displayConfiguration.BorderColor.ToColor());
            // Opacity applies to the whole container, text included.
            view.Alpha = (float)displayConfiguration.Opacity;

            // add hud view to window
            if (_hudDialogFragment?.ParentWindow == fragmentActivity.Window && shouldShowHUD)
            {
                _containerView.BringToFront();
                return;
            }

            // remove view from parent
            view?.RemoveFromParentView();

            // remove pre-existing dialog fragment
            try
            {
                // The old fragment is looked up by tag in its own fragment manager, so it can be
                // removed even after the activity has changed.
                var fragmentManager = _hudDialogFragment?.ParentFragmentManager;
                if (fragmentManager != null)
                {
                    var fragment = fragmentManager.FindFragmentByTag(nameof(HUDDialogFragment));
                    if (fragment != null)
                    {
                        fragmentManager
                            .BeginTransaction()
                            .Remove(fragment)
                            .DisallowAddToBackStack()
                            .CommitNowAllowingStateLoss();
                    }
                }
                // Cleared so that later calls do not treat the removed fragment as current.
                _hudDialogFragment = null;
            }
            catch (Exception) { }

            // With no messages, the overlay stays removed.
            if(!shouldShowHUD)
            {
                return;
            }

            // add new dialog fragment
            var fragmentManagerNext = fragmentActivity.SupportFragmentManager;
            // The window is stored so that the next update can tell whether this fragment still
            // belongs to the current activity.
            _hudDialogFragment = new HUDDialogFragment(view, fragmentActivity.Window, viewGravity);

            try
            {
                var transaction = fragmentManagerNext
                    .BeginTransaction()
                    .DisallowAddToBackStack();
                // The tag used here is the one the removal step looks up later.
                _hudDialogFragment.Show(transaction, nameof(HUDDialogFragment));
            }
            catch (Exception)
            {
                // Resetting to null makes the next update try to create the fragment again.
                _hudDialogFragment = null;
            }
        }
    }
}
