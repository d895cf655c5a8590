// Stands in for Android.Content.Intent: the action, data, type, flags, categories, target class and extras set on
// it are kept and given back; nothing is sent to another app here.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER";
        public const string ExtraMimeTypes = "android.intent.extra.MIME_TYPES";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored, and Component holds the class itself rather than a
        /// ComponentName.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>
        /// The class the intent starts, where it names one.
        /// </summary>
        public Type Component { get; private set; }

        public ICollection<string> Categories { get; } = new List<string>();

        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        public ClipData ClipData { get; set; }

        public bool HasExtra(string name) => _extras?.ContainsKey(name) == true;

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            // A category added twice is listed twice here, while Android keeps categories as a
            // set.
            Categories.Add(category);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            Bundle().PutAll(extras);
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(b => b.PutString(name, value));

        public Intent PutExtra(string name, string[] value) => Put(b => b.PutStringArray(name, value));

        public Intent PutExtra(string name, int value) => Put(b => b.PutInt(name, value));

        public Intent PutExtra(string name, long value) => Put(b => b.PutLong(name, value));

        public Intent PutExtra(string name, double value) => Put(b => b.PutDouble(name, value));

        public Intent PutExtra(string name, bool value) => Put(b => b.PutBoolean(name, value));

        public Intent PutExtra(string name, Bundle value) => Put(b => b.PutBundle(name, value));

        public Intent PutExtra(string name, IParcelable value) => Put(b => b.PutParcelable(name, value));

        public Intent PutIntegerArrayListExtra(string name, IList<Java.Lang.Integer> value) => Put(b => b.PutIntegerArrayList(name, value));

        public string GetStringExtra(string name) => _extras?.GetString(name);

        public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);

        public int GetIntExtra(string name, int defaultValue) => _extras?.GetInt(name, defaultValue) ?? defaultValue;

        public long GetLongExtra(string name, long defaultValue) => _extras?.GetLong(name, defaultValue) ?? defaultValue;

        public bool GetBooleanExtra(string name, bool defaultValue) => _extras?.GetBoolean(name, defaultValue) ?? defaultValue;

        public Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);

        public Java.Lang.Object GetParcelableExtra(string name) => _extras?.GetParcelable(name);

        public IList<Java.Lang.Integer> GetIntegerArrayListExtra(string name) => _extras?.GetIntegerArrayList(name);

        /// <summary>
        /// Always null here, as if no app could handle the intent, while Android names the matching
        /// activity.
        /// </summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager packageManager) => null;

        private Bundle Bundle() => _extras ??= new Bundle();

        private Intent Put(Action<Bundle> put)
        {
            put(Bundle());
            return this;
        }
    }

    /// <summary>
    /// Thrown where no app answers an intent that is started.
    /// </summary>
    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Stands in for Android.Content.ComponentName: the package and class an intent resolves to.
    /// </summary>
    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 67108864,
        NewTask = 268435456,
        ClearTask = 32768,
        SingleTop = 536870912,
        NoHistory = 1073741824,
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        ExcludeFromRecents = 8388608
    }
}
