/*
 * Shows Material snackbars on the current activity's UI thread. Each snackbar is anchored to the
 * most recently added dialog fragment that is showing, or else to the window's decor view. The
 * message type picks colours from the theme dictionary given at construction; types without an
 * entry keep the default styling. An optional action dismisses the snackbar before running its
 * callback. When a navigation bar height is reported, the snackbar is lifted by that height.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using ApplicationService.Android.Extension;
using ApplicationService.Android.Helper;
using ApplicationService.Contract.Message;
using Common.Extension;
using Google.Android.Material.Snackbar;
using AndroidX.Fragment.App;

namespace ApplicationService.Android.Message;

public class AndroidSnackbarMessageService : ISnackbarMessageService
{
    #region Fields

    private readonly IActivityManager _activityManager;
    private readonly IDictionary<SnackbarType, SnackbarTypeTheme> _themes;

    #endregion

    #region Constructors

    public AndroidSnackbarMessageService(IActivityManager activityManager, IDictionary<SnackbarType, SnackbarTypeTheme> themes)
    {
        activityManager.AssertNotNull();
        themes.AssertNotNull();
            
        _activityManager = activityManager;
        _themes = themes;
    }

    #endregion

    #region ISnackbarMessageService implementation

    public void Show(SnackbarConfiguration snackbarConfiguration)
    {
        _activityManager.CurrentActivity.RunOnUiThread(() =>
        {
            // The current activity is read again inside the UI callback, so the snackbar targets
            // whichever activity is current when the callback runs.
            var currentActivity = _activityManager.CurrentActivity;
                
            global::Android.Views.View view = null;
            if (currentActivity is FragmentActivity fragmentActivity)
            {
                // Any exception while looking up a dialog fragment is swallowed, and the decor
                // view is used instead.
                try
                {
                    var dialogFragment = GetActiveDialogFragment(fragmentActivity);
                    if (dialogFragment != null)
                    {
                        view = dialogFragment.View;
                    }
                }
                catch
                {
                    // Ignored
                }
            }

            if (view == null)
            {
                view = _activityManager.CurrentActivity.Window.DecorView;
            }

            // The duration is truncated to whole milliseconds, e.g. 2.5 seconds gives 2500, and
            // passed as the snackbar's duration.
            var snackbar = Snackbar.Make(view,
                snackbarConfiguration.Message, (int)snackbarConfiguration.Duration.TotalMilliseconds);

            if (snackbarConfiguration.SnackbarAction is not null)
            {
                var action = snackbarConfiguration.SnackbarAction;
                // Dismiss runs before the callback, so the snackbar closes even when OnClicked is
                // null or throws.
                snackbar.SetAction(action.Title, _ =>
                {
                    snackbar.Dismiss();
                    action.OnClicked?.Invoke();
                });
            }

            if (_themes.TryGetValue(snackbarConfiguration.SnackbarType, out var snackbarTheme))
            {
                snackbar.SetBackgroundTint(snackbarTheme.BackgroundTint);
                snackbar.SetTextColor(snackbarTheme.TextColor);
                snackbar.SetActionTextColor(snackbarTheme.ActionTextColor);
            }

            var navigationBarHeight = currentActivity.GetNavigationBarHeight();
            if (navigationBarHeight > 0)
            {
                global::Android.Views.View snackbarView = snackbar.View;
                var layoutParameters = snackbarView.LayoutParameters;
                    
                // Workaround as Activity/Page determines bottom view height which is needed:
                // https://stackoverflow.com/questions/40019510/why-does-the-height-of-android-bottom-navigation-view-always-return-56-dp-on-bo 
                snackbarView.TranslationY = (float)(-1 * navigationBarHeight);
            }

            snackbar.Show();
        });
    }
        
    /// <summary>
    /// Scans the fragments from last to first and returns the first DialogFragment whose dialog is
    /// showing, so the most recently added visible dialog wins. A null activity, a null fragment
    /// list or no match returns null.
    /// </summary>
    private DialogFragment? GetActiveDialogFragment(FragmentActivity? activity)
    {
        if (activity is null)
        {
            return null;
        }
            
        var fragments = activity.SupportFragmentManager.Fragments;
        if (fragments != null)
        {
            foreach (var fragment in fragments.Reverse())
            {
                if (fragment is DialogFragment { Dialog: { IsShowing: true } } dialogFragment)
                {
                    return dialogFragment;
                }
            }
        }

        return null;
    }
        
    #endregion
}
