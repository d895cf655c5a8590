/*
 * Wraps a Java initialized-listener object so managed code can invoke onBalloonInitialized on it,
 * and provides the static entry point that maps Java calls onto a managed implementation. The
 * constructor validates the handle, then holds a global reference to the object's runtime class
 * until Dispose. Outbound calls look up the method ID lazily and pass the content view's handle.
 * Inbound calls resolve both JNI references to managed wrappers without taking ownership of them.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonInitializedListener']"
	[Register ("com/telmelor/balloon/OnBalloonInitializedListener", DoNotGenerateAcw=true)]
	internal class IOnBalloonInitializedListenerInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IOnBalloonInitializedListener {
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				// Returns the interface class handle from _members, used by Validate for the
				// instance check.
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

		public static new global::Com.Telmelor.Balloon.IOnBalloonInitializedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonInitializedListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Evaluated as the base-constructor argument, so a mismatched handle throws
			// InvalidCastException, naming its real class, before the wrapper exists.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.telmelor.balloon.OnBalloonInitializedListener", "'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when non-zero and then clearing the field makes repeated Dispose calls
			// release the reference once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnBalloonInitializedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// GetObjectClass yields a frame-local reference. Keeping a global copy lets later
			// calls use it safely, and the local copy is freed immediately.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onBalloonInitialized_Landroid_view_View_;
		static  Delegate GetOnBalloonInitialized_Landroid_view_View_Handler ()
		{
			// The delegate is created on the first request and reused from the static field
			// afterwards.
			if (cb_onBalloonInitialized_Landroid_view_View_ == null)
				cb_onBalloonInitialized_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnBalloonInitialized_Landroid_view_View_);
			return cb_onBalloonInitialized_Landroid_view_View_;
		}

		static void n_OnBalloonInitialized_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contentView)
		{
			// Both JNI arguments remain owned by the calling frame, so neither wrapper takes
			// ownership.
			global::Com.Telmelor.Balloon.IOnBalloonInitializedListener __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonInitializedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View contentView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_contentView, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonInitialized (contentView);
		}

		IntPtr id_onBalloonInitialized_Landroid_view_View_;
		public unsafe void OnBalloonInitialized (global::Android.Views.View contentView)
		{
			// Cached per instance after the first lookup, with IntPtr.Zero standing for not yet
			// resolved.
			if (id_onBalloonInitialized_Landroid_view_View_ == IntPtr.Zero)
				id_onBalloonInitialized_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onBalloonInitialized", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			// A null content view becomes a Java null, and otherwise its existing handle is
			// passed.
			__args [0] = new JValue (contentView == null ? IntPtr.Zero : ((global::Java.Lang.Object) contentView).Handle);
			JNIEnv.CallVoidMethod (  Handle, id_onBalloonInitialized_Landroid_view_View_, __args);
		}

		/// <summary>
		/// Binds the Java interface name to this invoker type for peer lookup and class checks.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/OnBalloonInitializedListener", typeof (IOnBalloonInitializedListenerInvoker));

	}
}
