/*
 * Creates a Java-side outside-touch listener whose callback forwards both the view and the
 * MotionEvent to the managed Handler. They are packed into one BalloonOutsideTouchEventArgs and
 * raised with the sender stored at construction.
 */
using System;

using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']"
	[global::Android.Runtime.Register ("mono/com/telmelor/balloon/OnBalloonOutsideTouchListenerImplementor")]
	internal sealed class IOnBalloonOutsideTouchListenerImplementor : global::Java.Lang.Object, IOnBalloonOutsideTouchListener {

		object sender;


		public IOnBalloonOutsideTouchListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/telmelor/balloon/OnBalloonOutsideTouchListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}


		public global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonOutsideTouchEventArgs> Handler;

		public void OnBalloonOutsideTouch (global::Android.Views.View view, global::Android.Views.MotionEvent e)
		{
			// The local copy keeps the check and the call on the same delegate even if Handler is
			// cleared meanwhile. With no handler, no event args are allocated, and __IsEmpty
			// reports that state.
			global::System.EventHandler<global::Com.Telmelor.Balloon.BalloonOutsideTouchEventArgs> __h = Handler;
			if (__h != null) {
				var __e = new global::Com.Telmelor.Balloon.BalloonOutsideTouchEventArgs (
					view, e);
				__h (sender, __e);
			}
		}
		internal static bool __IsEmpty (IOnBalloonOutsideTouchListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
