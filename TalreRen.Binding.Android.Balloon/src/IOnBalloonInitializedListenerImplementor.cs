/*
 * Creates a Java-side initialized-listener object that forwards each onBalloonInitialized callback
 * to the managed Handler. The content view is wrapped in BalloonInitializedEventArgs and delivered
 * with the sender given at construction.
 */
using System;

using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonInitializedListener']"
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonInitializedListenerImplementor")]
	internal sealed class IOnBalloonInitializedListenerImplementor : global::Java.Lang.Object, IOnBalloonInitializedListener {

		object sender;


		public IOnBalloonInitializedListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telmelor/balloon/OnBalloonInitializedListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}


		public global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonInitializedEventArgs> Handler;

		public void OnBalloonInitialized (global::Android.Views.View contentView)
		{
			// Snapshotting Handler avoids a race with unsubscription. When it is null no event
			// args are created and nothing is raised, which is the state __IsEmpty reports.
			global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonInitializedEventArgs> __h = Handler;
			if (__h != null) {
				var __e = new global::Com.Telmelor.Balloon.BalloonInitializedEventArgs (
					contentView);
				__h (sender, __e);
			}
		}
		internal static bool __IsEmpty (IOnBalloonInitializedListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
