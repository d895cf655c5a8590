/*
 * Bridges a Java click-listener callback to a managed EventHandler. The constructor creates the
 * Java-side peer object and remembers the sender. Each OnBalloonClick call wraps the view in
 * BalloonClickEventArgs and raises Handler with that sender.
 */
using System;

using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']"
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonClickListenerImplementor")]
	internal sealed class IOnBalloonClickListenerImplementor : global::Java.Lang.Object, IOnBalloonClickListener {

		object sender;


		public IOnBalloonClickListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telmelor/balloon/OnBalloonClickListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}


		public global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonClickEventArgs> Handler;

		public void OnBalloonClick (global::Android.Views.View view)
		{
			// Handler is copied to a local first, so a concurrent unsubscribe between the null
			// check and the call cannot throw. With no subscriber the callback does nothing.
			global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonClickEventArgs> __h = Handler;
			if (__h != null) {
				var __e = new global::Com.Telmelor.Balloon.BalloonClickEventArgs (
					view);
				__h (sender, __e);
			}
		}
		internal static bool __IsEmpty (IOnBalloonClickListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
