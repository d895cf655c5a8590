/*
 * Extension helpers for BaseFragment: one reads the hosting activity's support action bar, and the
 * other walks up the parent-fragment chain to tell whether the fragment is shown inside a live
 * dialog.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using ApplicationService.Android.View;
using Common.Extension;

namespace ApplicationService.Android.Extension
{
    public static class BaseFragmentExtensions
    {
        /// <summary>
        /// Gets the support action bar from the fragment.
        /// </summary>
        /// <param name="fragment">The fragment.</param>
        /// <returns>The support action bar.</returns>
        public static ActionBar GetSupportActionBar<T>(this BaseFragment<T> fragment) where T : class
        {
            fragment.AssertNotNull(nameof(fragment));

            // The result is null when the fragment has no activity or its activity is not an
            // AppCompatActivity.
            return (fragment.Activity as AppCompatActivity)?.SupportActionBar;
        }
        
        public static bool IsDisplayedInDialog<T>(this BaseFragment<T> fragment) where T : class
        {
            Fragment currentFragment = fragment;
            while (currentFragment != null)
            {
                // A DialogFragment embedded as a plain fragment has no Dialog, so only one with a
                // non-null Dialog counts; the check starts with the fragment itself.
                if(currentFragment is DialogFragment { Dialog: not null })
                {
                    return true;
                }
                
                // Reaching the top of the chain ends the loop with false, and so does a null
                // fragment.
                currentFragment = currentFragment.ParentFragment;
            }

            return false;
        }
    }
}
