/*
 * Hosts a drawer holding a master fragment and a container holding a stack of detail fragments,
 * which navigation code drives through the Change, Push and Pop methods. Master and detail are
 * held in behavior subjects. Subscriptions made in OnCreate and OnResume and dropped in OnPause
 * replay the latest value on the main thread as fragment transactions, so changes made while
 * paused are applied on resume. The activity reports its creation and destruction to the shared
 * activity manager and claims the current-activity slot on create, resume and permission results.
 * Back and up navigation dismiss a showing dialog fragment, pop one detail, or finish the
 * activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.Widget;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;

using ApplicationService.Android.Helper;
using ApplicationService.Android.Permission;

using Drawer = AndroidX.DrawerLayout.Widget.DrawerLayout;
using ActivityManager = ApplicationService.Android.Helper.ActivityManager;
using ApplicationService.Android.View.MasterDetail;
using Java.Lang;

using ReactiveUI;
using ReactiveUI.AndroidX;
using Android.Graphics.Drawables;

namespace ApplicationService.Android.View.MasterDetail
{
	/// <summary>
	/// Orientation, screen size and keyboard changes are handled in place, so rotating doesn't
	/// recreate the activity or lose its subjects and stack.
	/// </summary>
	[Activity(Label = "", Exported = false, Theme = "@style/AppTheme.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class MasterDetailActivity : ReactiveAppCompatActivity
	{
		/// <summary>
		/// Key under which the navigation service passes the id; the same key is used when saving
		/// state.
		/// </summary>
		public static string INTENT_EXTRA_STRING_ID = "INTENT_EXTRA_STRING_ID";

		private Drawer _drawerLayout;
        private RelativeLayout _toolBarContainer;
		/// <summary>
		/// Starts as null so a subscriber sees no fragment until one is pushed; each new
		/// subscription first receives the latest value.
		/// </summary>
		private readonly BehaviorSubject<AndroidX.Fragment.App.Fragment> _masterFragments = new BehaviorSubject<AndroidX.Fragment.App.Fragment>(null);
		private readonly BehaviorSubject<AndroidX.Fragment.App.Fragment> _detailFragments = new BehaviorSubject<AndroidX.Fragment.App.Fragment>(null);
		/// <summary>
		/// Details beneath the visible one; its count also forms the back-stack tag of each detail
		/// transaction.
		/// </summary>
		private readonly Stack<AndroidX.Fragment.App.Fragment> _detailFragmentStack = new Stack<AndroidX.Fragment.App.Fragment>();
		private IDisposable _masterFragmentHandle;
		private IDisposable _detailFragmentHandle;
		private bool _isClosing;

		public static AndroidDevicePermissionService DevicePermissionService
		{
			get; set;
		}

		private ActivityManager ActivityManager => ActivityManager.Instance;

		public string Id
		{
			get;
			private set;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Taken from the launching intent, falling back to the saved bundle; the navigation
			// service's subscriptions match on this value.
			Id = Intent.GetStringExtra(INTENT_EXTRA_STRING_ID) ?? savedInstanceState?.GetString(INTENT_EXTRA_STRING_ID);
			
			// Published before the layout exists; Change*Fragment calls made by the navigation
			// subscription only store values in the subjects, and SubscribeToFragmentsChange below
			// applies them.
			ActivityManager._createdActivitiesObservable.OnNext(this);
			ActivityManager.CurrentActivity = this;

			SetContentView(Resource.Layout.MasterDetail);

			_drawerLayout = FindViewById<Drawer>(Resource.Id.drawer_layout);
            _toolBarContainer = FindViewById<RelativeLayout>(Resource.Id.toolBarContainer);
            // The default toolbar is inflated from app_bar_main without attaching it, then moved
            // into the container by SetToolBar.
            var fragment = LayoutInflater.Inflate(Resource.Layout.app_bar_main, _toolBarContainer, false);
            SetToolBar(fragment.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.mainToolbar));
            SubscribeToFragmentsChange();
        }

		public override bool OnSupportNavigateUp()
		{
			OnBackPressed();
			return true;
		}

		protected override void OnResume()
		{
			// Re-subscribes after OnPause dropped the handles; the subjects replay the latest
			// master and detail, so both are applied again.
			SubscribeToFragmentsChange();
			
			ActivityManager.CurrentActivity = this;

			base.OnResume();
		}

		protected override void OnPause()
		{
			// Gives up the current-activity slot only if this instance still holds it.
			ClearReferences();

			base.OnPause();

			// Stops applying fragment changes while paused; values pushed in the meantime are kept
			// by the subjects.
			_masterFragmentHandle?.Dispose();
			_detailFragmentHandle?.Dispose();
		}

		protected override void OnDestroy()
		{
			ClearReferences();

			// Lets the navigation service dispose the subscriptions tied to this Id.
			ActivityManager._destroyedActivitiesObservable.OnNext(this);

			base.OnDestroy();

		}

		public void SetToolBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
		{
			// Returns early when this toolbar is already in the container; a null toolbar empties
			// and hides the container and clears the support action bar.
			if (toolbar?.Parent == _toolBarContainer)
			{
				return;
            }

            _toolBarContainer.RemoveAllViews();
			_toolBarContainer.Visibility = toolbar == null ? ViewStates.Gone : ViewStates.Visible;
			if (toolbar != null)
			{
				toolbar.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				_toolBarContainer.AddView(toolbar);
			}
			SetSupportActionBar(toolbar);
		}

        internal void SetDefaultToolbar()
        {
            var fragment = LayoutInflater.Inflate(Resource.Layout.app_bar_main, _toolBarContainer, false);
            SetToolBar(fragment.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.mainToolbar));
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
		{
			var actionBarMenuContent = SupportFragmentManager.FindFragmentById(Resource.Id.detail_fragment_container) as IPageFragment;
			// With no IPageFragment in the detail container, or no items, returning false means no
			// menu is shown.
			if (actionBarMenuContent?.ActionBarMenuItems == null)
			{
				return false;
			}

			foreach (var actionBarMenuItem in actionBarMenuContent.ActionBarMenuItems)
			{
				var menuItem = menu.Add(actionBarMenuItem.Title ?? "");
				menuItem.SetShowAsActionFlags(actionBarMenuItem.ShowAsAction);

				// Resource ids of 0 or less mean no icon, or no tint.
				if (actionBarMenuItem.IconResource > 0)
				{
					var icon = GetDrawable(actionBarMenuItem.IconResource);
					if (actionBarMenuItem.TintColorResource > 0)
					{
						var wrapped = DrawableCompat.Wrap(icon);
						DrawableCompat.SetTint(wrapped, GetColor(actionBarMenuItem.TintColorResource));
					}
					menuItem.SetIcon(icon);
				}

				// Stored so OnOptionsItemSelected can map the Android item back to its click
				// action by reference.
				actionBarMenuItem.AndroidMenuItem = menuItem;
			}

			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var actionBarMenuContent = SupportFragmentManager.FindFragmentById(Resource.Id.detail_fragment_container) as IPageFragment;
			if (actionBarMenuContent?.ActionBarMenuItems != null)
			{
				var actionBarMenuItem = actionBarMenuContent.ActionBarMenuItems.FirstOrDefault(mi => mi.AndroidMenuItem == item);
				if (actionBarMenuItem != null)
				{
					actionBarMenuItem.ClickAction?.Invoke();
					return true;
				}
			}

			return base.OnOptionsItemSelected(item);
		}

		public void ChangeMasterFragment(AndroidX.Fragment.App.Fragment fragment)
		{
			_masterFragments.OnNext(fragment);
		}

		public void ChangeDetailFragment(AndroidX.Fragment.App.Fragment fragment)
		{
			// Replacing the detail discards the whole history, so a later back press closes the
			// activity unless a dialog is showing.
			_detailFragmentStack.Clear();
			_detailFragments.OnNext(fragment);
		}

		public void PushDetailFragment(AndroidX.Fragment.App.Fragment fragment)
		{
			// The shown detail is saved for PopDetailFragmentStack; a null detail is not stacked.
			if (_detailFragments.Value != null)
			{
				_detailFragmentStack.Push(_detailFragments.Value);
			}
			_detailFragments.OnNext(fragment);
		}

		public void PopDetailFragmentStack()
		{
			// Scans fragments newest first for a page fragment whose dialog is showing; such a
			// dialog is dismissed before any detail is popped.
			var dialogFragment = SupportFragmentManager.Fragments.Reverse().Where(f => f is IPageFragment).FirstOrDefault(f => (f as AndroidX.Fragment.App.DialogFragment)?.Dialog?.IsShowing == true) as AndroidX.Fragment.App.DialogFragment;
			if (dialogFragment != null)
			{
				dialogFragment.Dialog?.Dismiss();
			}
			else if (_detailFragmentStack.Count > 0)
			{
				// Rebuilds the tag under which the visible detail was added. Example:
				// ChangeDetailFragment(A) adds fragment_0, then pushing B and C adds fragment_1
				// and fragment_2; popping uses count 2, so fragment_2 is removed inclusively and B
				// is re-emitted.
				var fragmentTag = $"fragment_{_detailFragmentStack.Count}";
				SupportFragmentManager.PopBackStackImmediate(fragmentTag, AndroidX.Fragment.App.FragmentManager.PopBackStackInclusive);
				_detailFragments.OnNext(_detailFragmentStack.Pop());
			}
			else
			{
				// Nothing left to pop, so the activity finishes.
				Close();
			}
		}

		public void Close()
		{
			// Keeps repeated back presses from calling Finish more than once.
			if (_isClosing)
				return;

			_isClosing = true;
			Finish();
		}

		public override void OnBackPressed()
		{
			// A page fragment that returns false from OnBackPressed consumes the press; true lets
			// the stack pop.
			if (_detailFragments.Value is IPageFragment pageFragment)
			{
				if (!pageFragment.OnBackPressed())
				{
					return;
				}
			}

			PopDetailFragmentStack();
		}

		public override void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
		{
			base.OnSaveInstanceState(outState, outPersistentState);
			outPersistentState.PutString(INTENT_EXTRA_STRING_ID, Id);
		}

		/// <summary>
		/// False before the layout has been set up.
		/// </summary>
		public bool MasterPresented => _drawerLayout?.IsDrawerOpen(GravityCompat.Start) == true;

		public Task SetIsMasterPresentedAsync(bool isPresented)
		{
			if (isPresented)
			{
				if (_drawerLayout.IsDrawerOpen(GravityCompat.Start))
				{
					return Task.CompletedTask;
				}

				// Subscribed before OpenDrawer so the opened event can't be missed; Take(1)
				// completes the task on the first event and removes the handler.
				var t = Observable.FromEventPattern<EventHandler<Drawer.DrawerOpenedEventArgs>, Drawer.DrawerOpenedEventArgs>(h => _drawerLayout.DrawerOpened += h, h => _drawerLayout.DrawerOpened -= h).Take(1).ToTask();

				_drawerLayout.OpenDrawer(GravityCompat.Start);

				return t;
			}
			else
			{
				if (!_drawerLayout.IsDrawerOpen(GravityCompat.Start))
				{
					return Task.CompletedTask;
				}
				var t = Observable.FromEventPattern<EventHandler<Drawer.DrawerClosedEventArgs>, Drawer.DrawerClosedEventArgs>(h => _drawerLayout.DrawerClosed += h, h => _drawerLayout.DrawerClosed -= h).Take(1).ToTask();
				_drawerLayout.CloseDrawer(GravityCompat.Start);
				return t;
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			// Claims the current-activity slot again after the permission dialog, then forwards
			// the result to Xamarin.Essentials and to the static service if one is set.
			ActivityManager.CurrentActivity = this;
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			DevicePermissionService?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		private void EnableMenuDrawer(bool enabled)
		{
			if (enabled)
			{
				_drawerLayout.SetDrawerLockMode(AndroidX.DrawerLayout.Widget.DrawerLayout.LockModeUnlocked);
				// Unlocking also starts closing the drawer; the returned task is not awaited.
				SetIsMasterPresentedAsync(false);
			}
			else
			{
				_drawerLayout.SetDrawerLockMode(AndroidX.DrawerLayout.Widget.DrawerLayout.LockModeLockedClosed);
			}
		}

		private void SubscribeToFragmentsChange()
		{
			_masterFragmentHandle?.Dispose();
			// ObserveOn runs fragment transactions on the main thread. A null master removes the
			// shown master and locks the drawer closed.
			_masterFragmentHandle = _masterFragments.ObserveOn(RxApp.MainThreadScheduler).Subscribe(
	            f =>
	            {
	                var fm = SupportFragmentManager;
	                var fragmentId = Resource.Id.master_fragment_container;

	                if (f == null)
	                {
	                    var currentFragment = fm.FindFragmentById(fragmentId);
	                    if (currentFragment != null)
	                    {
	                        try
	                        {
	                            // Commits immediately even after state was saved; an exception is
	                            // ignored and leaves the old fragment in place.
	                            fm.BeginTransaction().Remove(currentFragment).CommitNowAllowingStateLoss();
	                        }
	                        catch (System.Exception ex)
	                        {
	                        }
	                    }

	                    EnableMenuDrawer(false);
	                }
	                else
	                {
	                    EnableMenuDrawer(true);

	                    try
	                    {
	                        fm.BeginTransaction().Replace(fragmentId, f).CommitNowAllowingStateLoss();
	                    }
	                    catch (System.Exception ex)
	                    {
	                    }
	                }
	            }
	        );

			_detailFragmentHandle?.Dispose();
			_detailFragmentHandle = _detailFragments.ObserveOn(RxApp.MainThreadScheduler).Subscribe(
				f =>
				{
					var fm = SupportFragmentManager;
					var fragmentId = Resource.Id.detail_fragment_container;
					if (f == null)
					{
						var currentDetailFragment = fm.FindFragmentById(Resource.Id.detail_fragment_container);
						if (currentDetailFragment != null)
						{
							try
							{
								fm.BeginTransaction().Remove(currentDetailFragment).CommitNowAllowingStateLoss();
							}
							catch (System.Exception ex)
							{

							}
						}
					}
					else
					{
						try
						{
							// Uses the stack depth when this runs; for example, the first detail
							// after ChangeDetailFragment gets fragment_0, and
							// PopDetailFragmentStack rebuilds the same tag to pop it.
							var fragmentTag = $"fragment_{_detailFragmentStack.Count}";
							// Unlike the master, the detail replace is added to the back stack
							// under that tag and committed asynchronously.
							fm.BeginTransaction().Replace(fragmentId, f, fragmentTag).AddToBackStack(fragmentTag).CommitAllowingStateLoss();
						}
						catch (System.Exception ex)
						{

						}
					}
				}
			);
		}

		private void ClearReferences()
		{
			// Clears the shared slot only if it still points here, so an activity registered later
			// is not unset.
			if (Equals(ActivityManager.CurrentActivity))
			{
				ActivityManager.CurrentActivity = null;
			}
		}
	}
}
