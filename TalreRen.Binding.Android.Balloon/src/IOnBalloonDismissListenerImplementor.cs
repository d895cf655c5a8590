/*
 * Creates a Java-side listener object whose onBalloonDismiss callback raises the managed Handler
 * with the stored sender. The callback carries no data, so the handler receives a plain EventArgs.
 */
using System;

using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']"
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonDismissListenerImplementor")]
	internal sealed class IOnBalloonDismissListenerImplementor : global::Java.Lang.Object, IOnBalloonDismissListener {

		object sender;


		public IOnBalloonDismissListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telmelor/balloon/OnBalloonDismissListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}


		public global::System.EventHandler Handler;

		public void OnBalloonDismiss ()
		{
			// Handler is read once into a local, so the null check and the call see the same
			// delegate. __IsEmpty lets a caller detect that no handler remains.
			global::System.EventHandler __h = Handler;
			if (__h != null) {
				var __e = new global::System.EventArgs ();
				__h (sender, __e);
			}
		}
		internal static bool __IsEmpty (IOnBalloonDismissListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
