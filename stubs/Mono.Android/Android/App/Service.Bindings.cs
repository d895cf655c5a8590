// Stands in for Android.App.Service and the [Service] and [IntentFilter] attributes that declare one: a service is
// created and called by whoever plays the platform; nothing starts it here.
using System;

namespace Android.App
{
    public abstract partial class Service : Android.Content.ContextWrapper
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }
}
