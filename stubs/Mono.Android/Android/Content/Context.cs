// Stands in for Android.Content.Context and ContextWrapper: the app's folders lie under the data folder
// (Android.OS.Environment.DataDirectory), shared preferences are files there, and the system services are the
// stand-ins the head asks for.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string LocationService = "location";
        public const string ActivityService = "activity";
        public const string VibratorService = "vibrator";
        public const string WindowService = "window";
        public const string LayoutInflaterService = "layout_inflater";
        public const string KeyguardService = "keyguard";

        private static readonly Dictionary<string, SharedPreferences> _sharedPreferences = new Dictionary<string, SharedPreferences>();
        private static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();
        private static readonly Android.Content.Res.Resources _resources = new Android.Content.Res.Resources();

        /// <summary>
        /// The app's resources (one set for every context).
        /// </summary>
        public virtual Android.Content.Res.Resources Resources => _resources;

        public virtual Android.Content.Res.Resources.Theme Theme { get; } = new Android.Content.Res.Resources.Theme();

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id, Theme);

        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id, Theme);

        public Android.OS.Looper MainLooper => Android.OS.Looper.MainLooper;

        public virtual Android.Views.Display Display => new Android.Views.Display();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Android.Content.PM.PackageManager PackageManager { get; } = new Android.Content.PM.PackageManager();

        public virtual Android.Content.PM.ApplicationInfo ApplicationInfo { get; } = new Android.Content.PM.ApplicationInfo();

        /// <summary>
        /// The system service of the name, one for the whole app, made on first use by the stand-in that
        /// registered a factory for it (see <see cref="RegisterSystemService"/>); null where none stands in.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (_systemServices)
            {
                if (!_systemServices.TryGetValue(name, out var service) && SystemServiceFactories.TryGetValue(name, out var factory))
                {
                    service = factory(this);
                    _systemServices[name] = service;
                }
                return service;
            }
        }

        /// <summary>
        /// The factories of the system services that stand in, by service name.
        /// </summary>
        internal static readonly Dictionary<string, Func<Context, Java.Lang.Object>> SystemServiceFactories = new Dictionary<string, Func<Context, Java.Lang.Object>>
        {
            [InputMethodService] = _ => new Android.Views.InputMethods.InputMethodManager(),
            [NotificationService] = _ => new Android.App.NotificationManager(),
            [AlarmService] = _ => new Android.App.AlarmManager(),
            [LayoutInflaterService] = c => new Android.Views.LayoutInflater(c),
            [WindowService] = _ => new Android.Views.WindowManager(),
            [ClipboardService] = _ => new ClipboardManager(),
            [LocationService] = _ => new Android.Locations.LocationManager(),
            [ActivityService] = _ => new Android.App.ActivityManager(),
            [KeyguardService] = _ => new Android.App.KeyguardManager(),
        };

        public virtual Java.IO.File FilesDir => Android.OS.Environment.Folder("files");

        public virtual Java.IO.File CacheDir => Android.OS.Environment.Folder("cache");

        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            Android.OS.Environment.Folder(System.IO.Path.Combine("external", "files", type ?? string.Empty));

        public virtual Java.IO.File ExternalCacheDir => Android.OS.Environment.Folder(System.IO.Path.Combine("external", "cache"));

        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Android.OS.Environment.Folder("app_" + name);

        public virtual string PackageName => "com.talreren.program";

        public virtual Context ApplicationContext => Android.App.Application.Context;

        /// <summary>
        /// The preferences kept under the name, one file a name under the data folder's shared_prefs.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (_sharedPreferences)
            {
                if (!_sharedPreferences.TryGetValue(name, out var preferences))
                {
                    preferences = new SharedPreferences(System.IO.Path.Combine(Android.OS.Environment.Folder("shared_prefs").Path, name + ".xml"));
                    _sharedPreferences[name] = preferences;
                }
                return preferences;
            }
        }

        /// <summary>
        /// The activity of the app that the intent names is started on the main thread once the caller has returned,
        /// as Android starts it (created, started and resumed; it ends when it finishes); an intent for another app is
        /// only kept, as no other app is here.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            StartedActivities.Add(intent);
            if (intent.Component != null && typeof(Android.App.Activity).IsAssignableFrom(intent.Component))
            {
                Android.App.Application.SynchronizationContext.Post(_ => Android.App.Activity.Start(intent), null);
            }
        }

        /// <summary>
        /// The intents started from this context, in order.
        /// </summary>
        public IList<Intent> StartedActivities { get; } = new List<Intent>();
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        public Context BaseContext { get; private set; }
    }

    public enum TrimMemory
    {
        RunningModerate = 5,
        RunningLow = 10,
        RunningCritical = 15,
        UiHidden = 20,
        Background = 40,
        Moderate = 60,
        Complete = 80
    }

    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
        MultiProcess = 4
    }
}
