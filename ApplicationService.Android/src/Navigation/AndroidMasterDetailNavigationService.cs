/*
 * Implements master/detail navigation on Android by starting MasterDetailActivity instances and
 * driving the fragments of whichever one is current. NavigateToAsync and PresentModalAsync both
 * validate the activator and go through PushModal; they differ only in intent flags. PushModal
 * either shows a Dialog-mode detail fragment on the current activity or starts a new activity
 * tagged with a fresh id. It then watches the activity manager's created and destroyed streams to
 * hand that activity its master and detail fragments. Push, pop and drawer calls act on the
 * current MasterDetailActivity and do nothing when none is current.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Reactive.Linq;

using Android.Content;
using AndroidX.Fragment.App;
using ApplicationService.Android.Helper;
using ApplicationService.Android.View;
using ApplicationService.Android.View.Activator;
using ApplicationService.Android.View.MasterDetail;
using ApplicationService.Navigation;
using ApplicationService.Navigation.Resolver;

using Common.Contract.Logger;
using Common.Extension;
using ApplicationService.Navigation.ViewActivator;

namespace ApplicationService.Android.Navigation
{
    public class AndroidMasterDetailNavigationService : AbstractMasterDetailNavigationService
    {
        readonly Context _context;
        readonly IActivityManager _activityManager;

        /// <summary>
        /// Null when there is no current activity or it isn't a MasterDetailActivity, so the
        /// members below fall back to a no-op or false.
        /// </summary>
        MasterDetailActivity CurrentActivity => _activityManager.CurrentActivity as MasterDetailActivity;

        public AndroidMasterDetailNavigationService(
           Context context,
           IActivityManager activityManager,
           ILogger logger,
           IViewActivatorResolver viewResolver,
           IMenuResolver menuResolver,
           MasterDetailViewActivatorFactory masterDetailPageViewActivatorFactory)
           : base(logger, viewResolver, menuResolver, masterDetailPageViewActivatorFactory)
        {
            context.AssertNotNull(nameof(context));
            _context = context;
            _activityManager = activityManager;
        }

        public override bool IsMasterPresented => CurrentActivity?.MasterPresented ?? false;

        public override Task SetIsMasterPresentedAsync(bool isPresented)
        {
            var currentActivity = CurrentActivity;
            // Returns the activity's task, which completes when the drawer-opened or drawer-closed
            // event fires, so awaiting it waits for the drawer animation.
            return currentActivity != null ? currentActivity.SetIsMasterPresentedAsync(isPresented) : Task.CompletedTask;
        }

        protected override Task PopNavigationStackInternalAsync()
        {
            // The activity dismisses a showing dialog fragment first, otherwise pops one detail,
            // otherwise finishes itself.
            CurrentActivity?.PopDetailFragmentStack();
            return Task.CompletedTask;
        }

        protected override Task NavigateToAsync(Func<IMasterDetailViewActivator> viewActivator)
        {
            var masterDetailActivator = viewActivator();
            Check(masterDetailActivator);
            // NewTask with ClearTask removes the existing activities so the new one replaces the
            // navigation root; NoAnimation suppresses the transition.
            return PushModal(masterDetailActivator, ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.NoAnimation);
        }

        protected override Task PresentModalAsync(Func<IMasterDetailViewActivator> viewActivator)
        {
            var masterDetailActivator = viewActivator();
            Check(masterDetailActivator);
            // NewTask alone leaves existing activities in place, so the new activity is shown over
            // them instead of replacing them.
            return PushModal(masterDetailActivator, ActivityFlags.NewTask);
        }

        private Task PushModal(IMasterDetailViewActivator viewActivator, ActivityFlags activityFlags)
        {
            Check(viewActivator);

            var masterDetailActivator = viewActivator as AndroidMasterDetailViewActivator;
            if (masterDetailActivator != null)
            {
                var fragmentActivator = masterDetailActivator.DetailViewActivator as FragmentViewActivator;
                if (fragmentActivator != null)
                {
                    var pageFragment = fragmentActivator.Fragment as IPageFragment;
                    if (pageFragment != null)
                    {
                        // A Dialog-mode detail is shown as a dialog on the current activity rather
                        // than in a new activity, and it may not have a master fragment alongside
                        // it.
                        if (pageFragment.ModalPresentationMode == ModalPresentationMode.Dialog)
                        {
                            var masterFragmentActivator = masterDetailActivator.MasterViewActivator as FragmentViewActivator;
                            if (masterFragmentActivator != null && masterFragmentActivator.Fragment != null)
                            {
                                throw new Exception("Cannot present detail fragment inside a dialog if a master is attached to it");
                            }

                            var fragment = fragmentActivator.Fragment;
                            if (fragment == null)
                            {
                                throw new Exception("Cannot present detail fragment as it is not a DialogFragment");
                            }

                            // Requires a MasterDetailActivity to be current; the fragment's type
                            // name serves as its tag.
                            var fm = CurrentActivity.SupportFragmentManager;
                            fragment.Show(fm, fragment.GetType().Name);

                            return Task.CompletedTask;
                        }
                    }
                }
            }

            // The same id goes into the intent extra that the activity reads in OnCreate before it
            // publishes itself, so the filters below match only the activity this call starts.
            var id = Guid.NewGuid().ToString();

            IDisposable activityCreatedHanlde = null;
            // Subscribed before StartActivity so the creation notice can't be missed. The master
            // fragment is null when the master activator isn't an activated FragmentViewActivator,
            // and the activity then removes its master and locks the drawer.
            activityCreatedHanlde = _activityManager.CreatedActivities.Where(a => (a as MasterDetailActivity)?.Id == id).Cast<MasterDetailActivity>().Subscribe(mda =>
            {
                var mdvActivator = viewActivator as AndroidMasterDetailViewActivator;
                if (mdvActivator != null)
                {
                    var detailActivator = mdvActivator.DetailViewActivator as FragmentViewActivator;
                    if (detailActivator != null)
                    {
                        mda.ChangeMasterFragment((mdvActivator.MasterViewActivator as FragmentViewActivator)?.Fragment);
                        mda.ChangeDetailFragment(detailActivator.Fragment);
                    }
                }
            });
            IDisposable activityDestroyedHanlde = null;
            // Once the tagged activity is destroyed, both subscriptions are disposed, so they
            // don't outlive that activity.
            activityDestroyedHanlde = _activityManager.DestroyedActivities.Where(a => (a as MasterDetailActivity)?.Id == id).Cast<MasterDetailActivity>().Subscribe(mda =>
            {
                activityCreatedHanlde.Dispose();
                activityDestroyedHanlde.Dispose();
            });

            var intent = new Intent();
            intent.PutExtra(MasterDetailActivity.INTENT_EXTRA_STRING_ID, id);
            intent.SetFlags(activityFlags);
            intent.SetClass(_context, typeof(MasterDetailActivity));
            _context.StartActivity(intent);

            // Completes right away; the fragments are attached later, when the activity reports
            // its creation.
            return Task.CompletedTask;
        }

        protected override Task PushToNavigationStackAsync(Func<IMasterDetailViewActivator> viewActivator)
        {
            var masterDetailActivator = viewActivator();
            Check(masterDetailActivator);

            var androidActivator = masterDetailActivator as AndroidMasterDetailViewActivator;
            if (androidActivator != null)
            {
                var fragmentActivator = androidActivator.DetailViewActivator as FragmentViewActivator;
                if (fragmentActivator != null)
                {
                    // Stacks the detail over the current one, which
                    // PopNavigationStackInternalAsync can restore; the master activator is ignored
                    // here.
                    CurrentActivity?.PushDetailFragment(fragmentActivator.Fragment);
                }
            }

            return Task.CompletedTask;
        }

        private void Check(IMasterDetailViewActivator viewActivator)
        {
            // Accepts only an AndroidMasterDetailViewActivator whose detail is a
            // FragmentViewActivator; the master may be any activator or null.
            if (!(viewActivator is AndroidMasterDetailViewActivator androidActivator)
                || !(androidActivator.DetailViewActivator is FragmentViewActivator))
            {
                throw new ArgumentException($"The {nameof(viewActivator)} " + "instance is not an AndroidViewActivator");
            }
        }
    }

}
