/*
 * Lets a Java object implementing the annotation interface be used through the managed
 * IInternalBalloonApi interface. The constructor first checks the object's type, then holds a
 * global reference to its runtime class. Each instance method resolves its JNI method ID lazily
 * against that class and calls it virtually on the wrapped object. The static n_ methods handle
 * the opposite direction: they receive raw handles, find the managed peer and forward to its
 * interface method. The Get…Handler methods create and cache the delegates for those n_ methods,
 * and Dispose frees the global class reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Annotations {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.telmelor.balloon.annotations']/annotation[@name='InternalBalloonApi']"
	[Android.Runtime.Register ("com/telmelor/balloon/annotations/InternalBalloonApi", DoNotGenerateAcw=true)]
	internal class IInternalBalloonApiInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi {

		/// <summary>
		/// Global reference to the wrapped object's runtime class, not the interface. This instance
		/// owns it and frees it in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new IInternalBalloonApi? GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			// Returns the peer the runtime already has for the handle, or a new wrapper.
			return global::Java.Lang.Object.GetObject<IInternalBalloonApi> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Validate runs as the base constructor's argument, so a wrong type throws
			// InvalidCastException before the base class takes the handle.
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				             global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.telmelor.balloon.annotations.InternalBalloonApi"));
			return handle;
		}
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/annotations/InternalBalloonApi", typeof (IInternalBalloonApiInvoker));

		/// <summary>
		/// JNI handle of the annotation interface itself, used by Validate for the instance check.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			// Unlike the other peers, this returns the per-instance runtime class rather than the
			// shared interface class.
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		protected override void Dispose (bool disposing)
		{
			// Frees the global reference once. Zeroing it lets a second Dispose skip the delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	public IInternalBalloonApiInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference, which is promoted to a global one so it
		// outlives the current JNI frame; the local reference is then freed.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

		static Delegate? cb_annotationType;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_AnnotationType on first request and reuses it through the
		/// static field afterwards.
		/// </summary>
		static Delegate GetAnnotationTypeHandler ()
		{
			if (cb_annotationType is null)
				cb_annotationType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_AnnotationType);
			return cb_annotationType;
		}

		static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed peer without taking ownership of native__this, since Java still
			// owns that reference.
			global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns a new local reference that Java receives as the method's result.
			return JNIEnv.ToLocalJniHandle (__this.AnnotationType ());
		}
#pragma warning restore 0169

		IntPtr id_annotationType;
		public global::Java.Lang.Class AnnotationType ()
		{
			// The method ID is cached per instance because class_ref can differ between wrapped
			// objects.
			if (id_annotationType == IntPtr.Zero)
				id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
			// CallObjectMethod dispatches virtually on the wrapped object, and the returned local
			// reference is taken over by GetObject.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod (Handle, id_annotationType), JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_equals_Ljava_lang_Object_;
#pragma warning disable 0169
		static Delegate GetEquals_Ljava_lang_Object_Handler ()
		{
			if (cb_equals_Ljava_lang_Object_ is null)
				cb_equals_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_Equals_Ljava_lang_Object_);
			return cb_equals_Ljava_lang_Object_;
		}

		static bool n_Equals_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj)
		{
			global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is wrapped without ownership, because Java still holds its reference.
			global::Java.Lang.Object? native_obj__ = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_obj, JniHandleOwnership.DoNotTransfer)!;
			return __this.Equals (native_obj__);
		}
#pragma warning restore 0169

		IntPtr id_equals_Ljava_lang_Object_;
		public unsafe bool Equals (global::Java.Lang.Object? obj)
		{
			// Resolves equals(Object) on the runtime class the first time it is called and reuses
			// the ID afterwards.
			if (id_equals_Ljava_lang_Object_ == IntPtr.Zero)
				id_equals_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "equals", "(Ljava/lang/Object;)Z");
			JValue* __args = stackalloc JValue [1];
			// JValue carries obj's Java handle, and a null obj is passed as a Java null.
			__args [0] = new JValue (obj);
			return JNIEnv.CallBooleanMethod (Handle, id_equals_Ljava_lang_Object_, __args);
		}

		static Delegate? cb_hashCode;
#pragma warning disable 0169
		static Delegate GetGetHashCodeHandler ()
		{
			if (cb_hashCode is null)
				cb_hashCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetHashCode);
			return cb_hashCode;
		}

		static int n_GetHashCode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GetHashCode ();
		}
#pragma warning restore 0169

		IntPtr id_hashCode;
		public unsafe int GetHashCode ()
		{
			if (id_hashCode == IntPtr.Zero)
				id_hashCode = JNIEnv.GetMethodID (class_ref, "hashCode", "()I");
			// Calls the Java hashCode virtually on the wrapped object.
			return JNIEnv.CallIntMethod (Handle, id_hashCode);
		}

		static Delegate? cb_toString;
#pragma warning disable 0169
		static Delegate GetToStringHandler ()
		{
			if (cb_toString is null)
				cb_toString = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_ToString);
			return cb_toString;
		}

		static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Annotations.IInternalBalloonApi> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// NewString returns a new local Java string as the result, or a zero handle when the
			// managed string is null.
			return JNIEnv.NewString (__this.ToString ());
		}
#pragma warning restore 0169

		IntPtr id_toString;
		public unsafe string? ToString ()
		{
			if (id_toString == IntPtr.Zero)
				id_toString = JNIEnv.GetMethodID (class_ref, "toString", "()Ljava/lang/String;");
			// GetString converts the Java string and releases the local reference the call
			// returned.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_toString), JniHandleOwnership.TransferLocalRef);
		}

	}
}
