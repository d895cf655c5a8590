/*
 * Wraps a Java object that implements the click-listener interface so managed code can call it. It
 * also supplies the static callback that turns a Java onBalloonClick call back into a managed
 * interface call. The constructor checks the handle's class and keeps a global reference to that
 * class, which Dispose releases. Outbound calls resolve the method ID once per instance and pass
 * the view's JNI handle. Inbound calls map the Java references back to managed objects before
 * dispatching.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonClickListener']"
	[Register ("com/telmelor/balloon/OnBalloonClickListener", DoNotGenerateAcw=true)]
	internal class IOnBalloonClickListenerInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IOnBalloonClickListener {
		IntPtr class_ref;

		/// <summary>
		/// Handle of the Java interface class described by _members, which Validate checks
		/// instances against.
		/// </summary>
		static IntPtr java_class_ref {
			get {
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

		public static new global::Com.Telmelor.Balloon.IOnBalloonClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonClickListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base-constructor argument, so a handle that does not implement the
			// interface throws InvalidCastException, naming its real Java class, before any
			// wrapper is built.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.telmelor.balloon.OnBalloonClickListener", "'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The field is zeroed after deletion, so a repeated Dispose skips DeleteGlobalRef and
			// the global reference is released at most once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnBalloonClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// The local reference from GetObjectClass is only valid in the current JNI frame. It
			// is promoted to a global reference for later method lookups, then the local one is
			// freed.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onBalloonClick_Landroid_view_View_;
		static  Delegate GetOnBalloonClick_Landroid_view_View_Handler ()
		{
			// The marshalling delegate is built on first request and cached in a static field, so
			// later requests reuse the same instance.
			if (cb_onBalloonClick_Landroid_view_View_ == null)
				cb_onBalloonClick_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnBalloonClick_Landroid_view_View_);
			return cb_onBalloonClick_Landroid_view_View_;
		}

		static void n_OnBalloonClick_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_view)
		{
			// DoNotTransfer is used because the caller owns these JNI references, so the wrappers
			// must not delete them.
			global::Com.Telmelor.Balloon.IOnBalloonClickListener __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View view = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_view, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonClick (view);
		}

		IntPtr id_onBalloonClick_Landroid_view_View_;
		public unsafe void OnBalloonClick (global::Android.Views.View view)
		{
			// IntPtr.Zero means the ID is not yet resolved. It is looked up on the object's own
			// class on the first call and reused afterwards.
			if (id_onBalloonClick_Landroid_view_View_ == IntPtr.Zero)
				id_onBalloonClick_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onBalloonClick", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			// A null view is sent to Java as a null reference.
			__args [0] = new JValue (view == null ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
			JNIEnv.CallVoidMethod (  Handle, id_onBalloonClick_Landroid_view_View_, __args);
		}

		/// <summary>
		/// Names the Java interface and ties it to this invoker type. java_class_ref and
		/// JniPeerMembers both read it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/OnBalloonClickListener", typeof (IOnBalloonClickListenerInvoker));

	}
}
