/*
 * Lets managed code call onBalloonDismiss on a Java listener object and routes Java calls on a
 * managed implementation back through the interface. Construction validates the handle against the
 * Java interface and caches a global reference to the object's class for method lookup. Dispose
 * releases that reference. The method takes no arguments, so no argument array is built.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon']/interface[@name='OnBalloonDismissListener']"
	[Register ("com/telmelor/balloon/OnBalloonDismissListener", DoNotGenerateAcw=true)]
	internal class IOnBalloonDismissListenerInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IOnBalloonDismissListener {
		IntPtr class_ref;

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

		public static new global::Com.Telmelor.Balloon.IOnBalloonDismissListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonDismissListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Called before the base constructor runs, so a handle of the wrong Java type throws
			// InvalidCastException, naming its actual class, instead of producing a wrapper.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Concat ("Unable to convert instance of type '", JNIEnv.GetClassNameFromInstance (handle), "' to type '", "com.telmelor.balloon.OnBalloonDismissListener", "'."));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deletion keeps a second Dispose from deleting the same
			// global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IOnBalloonDismissListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// The class reference is made global because a local reference would not outlive this
			// JNI frame. The temporary local is deleted straight after.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onBalloonDismiss;
		static  Delegate GetOnBalloonDismissHandler ()
		{
			// Built once and cached statically, so every later request gets the same delegate.
			if (cb_onBalloonDismiss == null)
				cb_onBalloonDismiss = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnBalloonDismiss);
			return cb_onBalloonDismiss;
		}

		static void n_OnBalloonDismiss (IntPtr jnienv, IntPtr native__this)
		{
			// The caller keeps ownership of native__this, hence DoNotTransfer.
			global::Com.Telmelor.Balloon.IOnBalloonDismissListener __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonDismissListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnBalloonDismiss ();
		}

		IntPtr id_onBalloonDismiss;
		public unsafe void OnBalloonDismiss ()
		{
			// The method ID is resolved on first use against the object's class and cached per
			// instance, with IntPtr.Zero meaning unresolved.
			if (id_onBalloonDismiss == IntPtr.Zero)
				id_onBalloonDismiss = JNIEnv.GetMethodID (class_ref, "onBalloonDismiss", "()V");
			JNIEnv.CallVoidMethod (  Handle, id_onBalloonDismiss);
		}

		/// <summary>
		/// Identifies the Java interface for java_class_ref and JniPeerMembers.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/OnBalloonDismissListener", typeof (IOnBalloonDismissListenerInvoker));

	}
}
