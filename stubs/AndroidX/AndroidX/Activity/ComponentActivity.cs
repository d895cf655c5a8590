// Stands in for AndroidX.Activity: ComponentActivity and its back-press dispatcher (the callbacks added are kept;
// OnBackPressed runs the last enabled one, else finishes the activity); it tells the process lifecycle
// (ProcessLifecycleOwner) as it starts, resumes, pauses and stops.
using System.Collections.Generic;
using System.Linq;

namespace AndroidX.Activity
{
    public partial class ComponentActivity : Android.App.Activity
    {
        public OnBackPressedDispatcher OnBackPressedDispatcher { get; } = new OnBackPressedDispatcher();

        protected override void OnStart()
        {
            base.OnStart();
            AndroidX.Lifecycle.ProcessLifecycleOwner.Get().ActivityStarted();
        }

        protected override void OnResume()
        {
            base.OnResume();
            AndroidX.Lifecycle.ProcessLifecycleOwner.Get().ActivityResumed();
        }

        protected override void OnPause()
        {
            base.OnPause();
            AndroidX.Lifecycle.ProcessLifecycleOwner.Get().ActivityPaused();
        }

        protected override void OnStop()
        {
            base.OnStop();
            AndroidX.Lifecycle.ProcessLifecycleOwner.Get().ActivityStopped();
        }

        public override void OnBackPressed()
        {
            if (!OnBackPressedDispatcher.OnBackPressed())
            {
                base.OnBackPressed();
            }
        }
    }

    public partial class OnBackPressedDispatcher : Java.Lang.Object
    {
        private readonly List<OnBackPressedCallback> _callbacks = new List<OnBackPressedCallback>();

        public void AddCallback(OnBackPressedCallback onBackPressedCallback) => _callbacks.Add(onBackPressedCallback);

        /// <summary>
        /// The owner is ignored in this stub, so the callback is always active; in AndroidX the
        /// callback is active only while the owner's lifecycle is at least started, and it is
        /// removed when that lifecycle is destroyed.
        /// </summary>
        public void AddCallback(AndroidX.Lifecycle.ILifecycleOwner owner, OnBackPressedCallback onBackPressedCallback) => _callbacks.Add(onBackPressedCallback);

        internal bool OnBackPressed()
        {
            var callback = _callbacks.LastOrDefault(c => c.Enabled && !c.Removed);
            callback?.HandleOnBackPressed();
            return callback != null;
        }
    }

    public abstract partial class OnBackPressedCallback : Java.Lang.Object
    {
        protected OnBackPressedCallback(bool enabled)
        {
            Enabled = enabled;
        }

        public bool Enabled { get; set; }

        internal bool Removed { get; private set; }

        public abstract void HandleOnBackPressed();

        public void Remove() => Removed = true;
    }
}

namespace AndroidX.Lifecycle
{
    public partial interface ILifecycleOwner
    {
    }
}
