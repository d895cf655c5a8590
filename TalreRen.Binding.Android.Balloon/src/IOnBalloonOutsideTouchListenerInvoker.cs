/*
 * Wraps a Java outside-touch listener so managed code can call onBalloonOutsideTouch on it with a
 * view and a MotionEvent. It also provides the static callback that converts a Java invocation on
 * a managed implementation into an interface call. Construction checks the handle type and keeps a
 * global reference to its class for method lookup, and Dispose frees it. Outbound calls build a
 * two-slot JValue array. Inbound calls map each JNI reference back to a managed wrapper.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOutsideTouchListener']"
	[Register ("com/telmelor/balloon/OnBalloonOutsideTouchListener", DoNotGenerateAcw=true)]
	internal class IOnBalloonOutsideTouchListenerInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener {
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				// Interface class handle taken from _members, against which Validate tests
				// instances.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			get { return _members.ManagedPeerType; }
		}

		public static new global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Because it runs as the base-constructor argument, an incompatible handle throws
			// InvalidCastException, naming its actual Java class, before the object is
			// initialised.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.telmelor.balloon.OnBalloonOutsideTouchListener", "'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is cleared after deletion, so calling Dispose again does not delete the
			// global reference a second time.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnBalloonOutsideTouchListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// A local class reference dies with the current JNI frame, so a global reference is
			// kept for later GetMethodID calls and the local one is deleted.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		static  Delegate GetOnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_Handler ()
		{
			// The delegate is created once on demand and cached statically, so all later requests
			// share it.
			if (cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ == null)
				cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_);
			return cb_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		}

		static void n_OnBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view, IntPtr native_e)
		{
			// DoNotTransfer for all three references, because the JNI caller still owns them.
			global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.MotionEvent e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonOutsideTouch (view, e);
		}

		IntPtr id_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_;
		public unsafe void OnBalloonOutsideTouch (global::Android.Views.View view, global::Android.Views.MotionEvent e)
		{
			// The method ID is resolved lazily against the object's class and kept per instance.
			// The signature lists a View then a MotionEvent parameter, matching the argument order
			// below.
			if (id_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ == IntPtr.Zero)
				id_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_ = JNIEnv.GetMethodID (class_ref, "onBalloonOutsideTouch", "(Landroid/view/View;Landroid/view/MotionEvent;)V");
			// The array is allocated on the stack, one slot per Java parameter. Slot 0 holds the
			// view and slot 1 the MotionEvent, each becoming a Java null when the managed value is
			// null.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (view == null ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
			__args [1] = new JValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
			JNIEnv.CallVoidMethod (  Handle, id_onBalloonOutsideTouch_Landroid_view_View_Landroid_view_MotionEvent_, __args);
		}

		/// <summary>
		/// Associates the Java interface name with this invoker type for JniPeerMembers and
		/// java_class_ref.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/OnBalloonOutsideTouchListener", typeof (IOnBalloonOutsideTouchListenerInvoker));

	}
}
