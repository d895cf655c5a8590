/*
 * Creates a Java-side overlay-click listener whose onBalloonOverlayClick callback raises the
 * managed Handler with the stored sender. The callback has no arguments, so subscribers get a
 * fresh empty EventArgs.
 */
using System;

using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOverlayClickListener']"
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonOverlayClickListenerImplementor")]
	internal sealed class IOnBalloonOverlayClickListenerImplementor : global::Java.Lang.Object, IOnBalloonOverlayClickListener {

		object sender;


		public IOnBalloonOverlayClickListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telmelor/balloon/OnBalloonOverlayClickListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}


		public global::System.EventHandler Handler;

		public void OnBalloonOverlayClick ()
		{
			// Reading Handler once into a local keeps a concurrent unsubscribe from causing a null
			// call. __IsEmpty reports when no handler is attached.
			global::System.EventHandler __h = Handler;
			if (__h != null) {
				var __e = new global::System.EventArgs ();
				__h (sender, __e);
			}
		}
		internal static bool __IsEmpty (IOnBalloonOverlayClickListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
