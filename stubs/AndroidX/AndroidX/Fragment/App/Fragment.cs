// Stands in for AndroidX.Fragment.App: fragments, the FragmentActivity holding them and its FragmentManager. A
// fragment added (a transaction commit, or DialogFragment.Show) goes through its lifecycle on the main looper as
// on Android: OnAttach, OnCreate, OnCreateDialog (dialogs), OnCreateView with the activity's inflater, OnViewCreated,
// OnStart, OnResume; removing it (or Dismiss) runs OnPause, OnStop, OnDestroyView, OnDestroy, OnDetach, and
// dismisses a DialogFragment's dialog.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
    {
        public FragmentActivity Activity { get; private set; }

        public Context Context => Activity;

        public Android.Views.View View { get; private set; }

        public Bundle Arguments { get; set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public bool IsAdded => Activity != null;

        public bool IsResumed { get; private set; }

        public FragmentManager ParentFragmentManager { get; internal set; }

        public Fragment ParentFragment { get; internal set; }

        /// <summary>
        /// With no activity this falls back to the application's resources, where AndroidX throws
        /// IllegalStateException because the fragment is not attached.
        /// </summary>
        public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.App.Application.Context.Resources;

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");

        public Context RequireContext() => RequireActivity();

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        /// <summary>
        /// The fragment goes all the way to resumed at once with a null saved state, whatever the
        /// activity's own state, where AndroidX moves fragments along with their host's lifecycle;
        /// OnSaveInstanceState and OnConfigurationChanged are never called by this stub.
        /// </summary>
        internal virtual void PerformAdd(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            OnAttach(activity);
            OnCreate(null);
            View = CreateView(activity, container);
            if (View != null)
            {
                if (container != null && View.Parent == null)
                {
                    container.AddView(View);
                }
                OnViewCreated(View, null);
            }
            OnStart();
            IsResumed = true;
            OnResume();
        }

        internal virtual Android.Views.View CreateView(FragmentActivity activity, ViewGroup container) => OnCreateView(activity.LayoutInflater, container, null);

        internal virtual void PerformRemove()
        {
            if (Activity == null)
            {
                return;
            }
            IsResumed = false;
            OnPause();
            OnStop();
            if (View != null)
            {
                (View.Parent as ViewGroup)?.RemoveView(View);
                OnDestroyView();
                View = null;
            }
            OnDestroy();
            OnDetach();
            Activity = null;
        }
    }

    public partial class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager _supportFragmentManager;

        public FragmentManager SupportFragmentManager => _supportFragmentManager ??= new FragmentManager(this);
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private readonly List<Fragment> _fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            _activity = activity;
        }

        public IList<Fragment> Fragments => _fragments.ToList();

        public Fragment FindFragmentByTag(string tag) => _fragments.LastOrDefault(f => f.Tag == tag);

        public Fragment FindFragmentById(int id) => _fragments.LastOrDefault(f => f.Id == id);

        public const int PopBackStackInclusive = 1;

        private readonly List<(string Name, List<Fragment> Added)> _backStack = new List<(string, List<Fragment>)>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public int BackStackEntryCount => _backStack.Count;

        /// <summary>
        /// Pops the back stack down to the entry of the name (and it too with PopBackStackInclusive), removing the
        /// fragments those entries added.
        /// </summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            var index = _backStack.FindLastIndex(e => e.Name == name);
            if (index < 0)
            {
                return false;
            }
            var from = (flags & PopBackStackInclusive) != 0 ? index : index + 1;
            for (var i = _backStack.Count - 1; i >= from; i--)
            {
                _backStack[i].Added.ForEach(Remove);
                _backStack.RemoveAt(i);
            }
            return true;
        }

        internal void PushBackStack(string name, List<Fragment> added) => _backStack.Add((name, added));

        /// <summary>
        /// Pending commits are not run here and the answer is always false, where AndroidX runs the
        /// pending transactions and answers true if there were any.
        /// </summary>
        public bool ExecutePendingTransactions() => false;

        internal void Add(int containerViewId, Fragment fragment, string tag)
        {
            fragment.Tag = tag;
            fragment.Id = containerViewId;
            fragment.ParentFragmentManager = this;
            _fragments.Add(fragment);
            fragment.PerformAdd(_activity, containerViewId == 0 ? null : _activity.FindViewById<ViewGroup>(containerViewId));
        }

        internal void Remove(Fragment fragment)
        {
            if (_fragments.Remove(fragment))
            {
                fragment.PerformRemove();
            }
        }
    }

    /// <summary>
    /// The operations of a transaction run in order on the main looper once it is committed.
    /// </summary>
    public partial class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<System.Action> _operations = new List<System.Action>();
        private readonly List<Fragment> _added = new List<Fragment>();
        private string _backStackName;
        private bool _addsToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Add(containerViewId, fragment, tag));
            _added.Add(fragment);
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() =>
            {
                foreach (var old in _manager.Fragments.Where(f => f.Id == containerViewId))
                {
                    _manager.Remove(old);
                }
                _manager.Add(containerViewId, fragment, tag);
            });
            _added.Add(fragment);
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            _operations.Add(() => _manager.Remove(fragment));
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            _backStackName = name;
            _addsToBackStack = true;
            return this;
        }

        /// <summary>
        /// Both of these are no-ops, where AndroidX throws from DisallowAddToBackStack after
        /// AddToBackStack.
        /// </summary>
        public FragmentTransaction DisallowAddToBackStack() => this;

        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        public int Commit()
        {
            new Handler(Looper.MainLooper).Post(Run);
            // This always returns 0, where AndroidX returns the back stack entry's id, or a
            // negative number when the transaction is not added to the back stack.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();

        public void CommitNow() => Run();

        public void CommitNowAllowingStateLoss() => Run();

        private void Run()
        {
            foreach (var operation in _operations)
            {
                operation();
            }
            if (_addsToBackStack)
            {
                _manager.PushBackStack(_backStackName, _added);
            }
        }
    }

    /// <summary>
    /// A fragment shown in its own dialog: its view is the dialog's content. Dismissing the dialog (Dismiss, or a
    /// caller cancelling the dialog as a back press would) calls OnDismiss and removes the fragment.
    /// </summary>
    public partial class DialogFragment : Fragment
    {
        public Android.App.Dialog Dialog { get; private set; }

        /// <summary>
        /// The value is read only once, when the dialog is made, so a later change doesn't reach
        /// the dialog, where AndroidX passes it on to a dialog that is already shown.
        /// </summary>
        public bool Cancelable { get; set; } = true;

        public bool ShowsDialog { get; set; } = true;

        public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity);

        public void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(this, tag).Commit();

        public int Show(FragmentTransaction transaction, string tag) => transaction.Add(this, tag).Commit();

        public virtual void Dismiss()
        {
            if (Dialog != null && Dialog.IsShowing)
            {
                Dialog.Dismiss();
                return;
            }
            ParentFragmentManager?.BeginTransaction().Remove(this).Commit();
        }

        public void DismissAllowingStateLoss() => Dismiss();

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        internal override Android.Views.View CreateView(FragmentActivity activity, ViewGroup container)
        {
            // A dialog is always made and shown, even when ShowsDialog is false, where AndroidX
            // then puts the view in the container like any fragment; OnCancel is never called
            // here.
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            Dialog.DismissEvent += (sender, e) =>
            {
                OnDismiss((IDialogInterface)sender);
                ParentFragmentManager?.BeginTransaction().Remove(this).Commit();
            };
            var view = base.CreateView(activity, container);
            Dialog.Window.DecorView = view;
            Dialog.Show();
            return view;
        }

        /// <summary>
        /// Removed, the fragment dismisses its dialog, as its OnDestroyView does on Android.
        /// </summary>
        internal override void PerformRemove()
        {
            Dialog?.Dismiss();
            base.PerformRemove();
        }
    }
}
