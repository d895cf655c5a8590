/*
 * Lets managed code invoke onBalloonOverlayClick on a Java listener and routes Java invocations on
 * a managed implementation back through the interface. The constructor validates the handle and
 * pins the object's class with a global reference until Dispose. The outbound call caches its
 * method ID per instance and passes no arguments. The inbound path only resolves the target object
 * before dispatching.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonOverlayClickListener']"
	[Register ("com/telmelor/balloon/OnBalloonOverlayClickListener", DoNotGenerateAcw=true)]
	internal class IOnBalloonOverlayClickListenerInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener {
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				// Supplies the interface class handle from _members for the instance check in
				// Validate.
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

		public static new global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// As part of the base-constructor argument, this rejects a handle of the wrong Java
			// type with InvalidCastException, naming its class, before construction proceeds.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.telmelor.balloon.OnBalloonOverlayClickListener", "'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Guarded deletion plus zeroing makes Dispose release the class reference only once,
			// even if called repeatedly.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnBalloonOverlayClickListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// The class reference is promoted from local to global so it stays valid beyond this
			// JNI frame, and the local is released.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onBalloonOverlayClick;
		static  Delegate GetOnBalloonOverlayClickHandler ()
		{
			// The delegate is created lazily on first request and reused from the static cache.
			if (cb_onBalloonOverlayClick == null)
				cb_onBalloonOverlayClick = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnBalloonOverlayClick);
			return cb_onBalloonOverlayClick;
		}

		static void n_OnBalloonOverlayClick (IntPtr jnienv, IntPtr native__this)
		{
			// The target reference stays owned by the JNI caller, hence DoNotTransfer.
			global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonOverlayClick ();
		}

		IntPtr id_onBalloonOverlayClick;
		public unsafe void OnBalloonOverlayClick ()
		{
			// IntPtr.Zero marks an unresolved ID. The first call looks it up on the object's class
			// and later calls reuse it.
			if (id_onBalloonOverlayClick == IntPtr.Zero)
				id_onBalloonOverlayClick = JNIEnv.GetMethodID (class_ref, "onBalloonOverlayClick", "()V");
			JNIEnv.CallVoidMethod (  Handle, id_onBalloonOverlayClick);
		}

		/// <summary>
		/// Maps the Java interface to this invoker type, and both java_class_ref and JniPeerMembers
		/// read it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/OnBalloonOverlayClickListener", typeof (IOnBalloonOverlayClickListenerInvoker));

	}
}
