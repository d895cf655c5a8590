/*
 * Links the Java listener callbacks to managed events. Each implementor class is a Java object
 * that implements a Freshchat listener interface. When Java calls a listener method, it reads the
 * matching public delegate field and, if one is set, invokes it with the sender saved at
 * construction. The __IsEmpty helpers report when no delegate fields are set.
 * FreshchatWebViewEventArgs carries the web view weak reference from the callback to the event
 * handler.
 */
using System;
using Android.Runtime;

namespace Com.Freshchat.Consumer.Sdk
{
	/// <summary>
	/// Carries the web view reference of IFreshchatWebViewListener.OnLocaleChangedByWebView to the
	/// Freshchat.Webview event.
	/// </summary>
	public partial class FreshchatWebViewEventArgs : global::System.EventArgs {

		/// <summary>
		/// The reference is stored as given, without checks; it may be null if Java passes null.
		/// </summary>
		public FreshchatWebViewEventArgs (global::Java.Lang.Ref.WeakReference p0)
		{
			this.p0 = p0;
		}

		global::Java.Lang.Ref.WeakReference p0;
		public global::Java.Lang.Ref.WeakReference P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// The listener behind the Freshchat.UserInteraction and UserLeaveHint events.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/freshchat/consumer/sdk/FreshchatUserInteractionListenerImplementor")]
	internal sealed class IFreshchatUserInteractionListenerImplementor : global::Java.Lang.Object, IFreshchatUserInteractionListener {

		/// <summary>
		/// Set once in the constructor and passed as the sender to every handler.
		/// </summary>
		object sender;

		/// <summary>
		/// StartCreateInstance makes the Java peer with its no-argument constructor, and the base
		/// class takes over that local reference.
		/// </summary>
		public IFreshchatUserInteractionListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/freshchat/consumer/sdk/FreshchatUserInteractionListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// The Java side must be fully built before Java can call into this object.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Either delegate field may be null; the callbacks check for that before invoking.
		/// </summary>
		public global::System.EventHandler OnUserInteractionHandler;

		public void OnUserInteraction ()
		{
			// The delegate is copied to a local first, so another thread cannot set it to null
			// between the check and the call.
			var __h = OnUserInteractionHandler;
			if (__h != null)
				__h (sender, new global::System.EventArgs ());
		}

		public global::System.EventHandler OnUserLeaveHintHandler;

		public void OnUserLeaveHint ()
		{
			var __h = OnUserLeaveHintHandler;
			if (__h != null)
				__h (sender, new global::System.EventArgs ());
		}

		/// <summary>
		/// True only when both delegate fields are null.
		/// </summary>
		internal static bool __IsEmpty (IFreshchatUserInteractionListenerImplementor value)
		{
			return value.OnUserInteractionHandler == null && value.OnUserLeaveHintHandler == null;
		}
	}

	/// <summary>
	/// The listener behind the Freshchat.Webview event.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/freshchat/consumer/sdk/FreshchatWebViewListenerImplementor")]
	internal sealed class IFreshchatWebViewListenerImplementor : global::Java.Lang.Object, IFreshchatWebViewListener {

		object sender;

		public IFreshchatWebViewListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/freshchat/consumer/sdk/FreshchatWebViewListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		/// <summary>
		/// Null means a Java callback is ignored.
		/// </summary>
		public global::System.EventHandler<FreshchatWebViewEventArgs> Handler;

		/// <summary>
		/// Each callback makes new event args that wrap the weak reference from Java.
		/// </summary>
		public void OnLocaleChangedByWebView (global::Java.Lang.Ref.WeakReference p0)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new FreshchatWebViewEventArgs (p0));
		}

		/// <summary>
		/// True only when Handler is null.
		/// </summary>
		internal static bool __IsEmpty (IFreshchatWebViewListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
