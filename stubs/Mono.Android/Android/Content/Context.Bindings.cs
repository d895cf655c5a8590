// Stands in for the JNI constructors of Android.Content's Context, ContextWrapper and BroadcastReceiver, as bound
// libraries name them: a peer made from a handle of the stand-in's Java side. Receivers registered
// with a context get the broadcasts sent with an action their filter names.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        private static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> _receivers = new List<(BroadcastReceiver, IntentFilter)>();

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers)
            {
                _receivers.Add((receiver, filter));
            }
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
            {
                _receivers.RemoveAll(r => r.Receiver == receiver);
            }
        }

        /// <summary>
        /// Hands the intent to each registered receiver whose filter names its action, at once.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> receivers;
            lock (_receivers)
            {
                receivers = _receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => r.Receiver).ToList();
            }
            receivers.ForEach(r => r.OnReceive(this, intent));
        }
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }

        public bool HasAction(string action) => _actions.Contains(action);
    }

    public partial class ContextWrapper : Context
    {
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// Stands in for Android.Content.BroadcastReceiver: a receiver the app or a library registers.
    /// </summary>
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
