// Stands in for Android.App.Activity: a screen whose lifecycle the host (stubs/AndroidHost) drives by calling
// its callbacks, or that a context starts (created, started and resumed, ended when it finishes); what is set on it
// is kept, and RunOnUiThread runs on the Forms main-thread dispatcher.
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public partial class Activity : Android.Views.ContextThemeWrapper
    {
        public virtual Intent Intent { get; set; } = new Intent();

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed { get; private set; }

        public Result ResultCode { get; private set; } = Result.Canceled;

        public Intent ResultData { get; private set; }

        public virtual Application Application { get; set; }

        public Android.Views.Window Window { get; } = new Android.Views.Window();

        public Android.Views.LayoutInflater LayoutInflater => new Android.Views.LayoutInflater(this);

        public Android.Views.IWindowManager WindowManager => (Android.Views.IWindowManager)GetSystemService(WindowService);

        /// <summary>
        /// The view set as content (SetContentView), where the activity's views are found.
        /// </summary>
        public Android.Views.View ContentView { get; private set; }

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null, false));

        /// <summary>
        /// The content joins the window's decor view, a frame in the window that also holds the views added over
        /// the content (Window.AddContentView); the content it replaces leaves the window.
        /// </summary>
        public virtual void SetContentView(Android.Views.View view)
        {
            if (!(Window.DecorView is Android.Widget.FrameLayout decor))
            {
                Window.DecorView = decor = new Android.Widget.FrameLayout(this);
            }
            decor.DispatchAttachedToWindow();
            if (ContentView != null)
            {
                decor.RemoveView(ContentView);
            }
            ContentView = view;
            if (view != null)
            {
                decor.AddView(view, 0);
            }
        }

        public T FindViewById<T>(int id) where T : Android.Views.View => ContentView?.FindViewById(id) as T;

        /// <summary>
        /// Android's part, for the host that runs the activity: the lifecycle callbacks in their order.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            _state = State.Created;
            OnCreate(savedInstanceState);
        }

        public void PerformStart()
        {
            _state = State.Started;
            OnStart();
        }

        public void PerformResume()
        {
            _state = State.Resumed;
            Interlocked.Increment(ref _resumedCount);
            OnResume();
        }

        public void PerformPause()
        {
            _state = State.Paused;
            Interlocked.Decrement(ref _resumedCount);
            OnPause();
        }

        public void PerformStop()
        {
            _state = State.Stopped;
            OnStop();
        }

        public void PerformDestroy()
        {
            _state = State.Destroyed;
            OnDestroy();
        }

        private enum State
        {
            None,
            Created,
            Started,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        private State _state;

        private static int _resumedCount;

        /// <summary>
        /// Whether an activity of the app is resumed (the app is in the foreground).
        /// </summary>
        internal static bool AnyResumed => Volatile.Read(ref _resumedCount) > 0;

        /// <summary>
        /// Set once a context has started the activity (see <see cref="Start"/>): from then on Finish ends it.
        /// </summary>
        private int _running;

        /// <summary>
        /// Android's part for an activity a context starts: the activity the intent names is made with the intent,
        /// created, started and resumed, as the host starts the head's; one that finishes meanwhile goes no further
        /// and is destroyed.
        /// </summary>
        internal static void Start(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component, true);
            activity.Intent = intent;
            activity.Application = Application.Context as Application;
            var instrumentation = new Instrumentation();
            instrumentation.CallActivityOnCreate(activity, null);
            if (!activity.IsFinishing)
            {
                instrumentation.CallActivityOnStart(activity);
            }
            if (!activity.IsFinishing)
            {
                instrumentation.CallActivityOnResume(activity);
            }
            Volatile.Write(ref activity._running, 1);
            if (activity.IsFinishing)
            {
                activity.End();
            }
        }

        /// <summary>
        /// A finished activity that a context started is paused, stopped and destroyed, from where it is.
        /// </summary>
        private void End()
        {
            if (Interlocked.Exchange(ref _running, 0) == 0)
            {
                return;
            }
            var instrumentation = new Instrumentation();
            if (_state == State.Resumed)
            {
                instrumentation.CallActivityOnPause(this);
            }
            if (_state == State.Started || _state == State.Paused)
            {
                instrumentation.CallActivityOnStop(this);
            }
            if (_state != State.Destroyed)
            {
                instrumentation.CallActivityOnDestroy(this);
            }
        }

        public void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// No other app answers here but the content picker (a get-content intent), which picks the picture the
        /// PROGRAM_CAMERA_IMAGE setting (environment) names, the one picture on the host; with none, and for any other
        /// request, the activity hears back on the main looper that the request was cancelled.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            StartedActivities.Add(intent);
            var picture = intent.Action == Intent.ActionGetContent ? System.Environment.GetEnvironmentVariable("PROGRAM_CAMERA_IMAGE") : null;
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (string.IsNullOrEmpty(picture))
                {
                    OnActivityResult(requestCode, Result.Canceled, null);
                }
                else
                {
                    OnActivityResult(requestCode, Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(picture))));
                }
            });
        }

        /// <summary>
        /// The options menu the activity made last (InvalidateOptionsMenu makes it anew).
        /// </summary>
        public Android.Views.IMenu OptionsMenu { get; private set; }

        public virtual bool OnCreateOptionsMenu(Android.Views.IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(Android.Views.IMenuItem item) => false;

        public virtual void InvalidateOptionsMenu()
        {
            var menu = new Android.Views.Menu();
            OptionsMenu = OnCreateOptionsMenu(menu) ? menu : null;
        }

        public virtual void OnSaveInstanceState(Bundle outState, PersistableBundle outPersistentState)
        {
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            End();
        }

        public void SetResult(Result resultCode) => ResultCode = resultCode;

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void RunOnUiThread(Action action) => new Handler(Looper.MainLooper).Post(action);
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }
}
