/*
 * Wraps a Java message-fragment subclass that carries three string properties: a label, a
 * placeholder reference id and a reference id. In the C#-to-Java direction, each property's getter
 * and setter calls the Java accessor through the shared `_members` table and converts strings
 * across JNI. In the Java-to-C# direction, each accessor has a static `n_` callback and a lazily
 * built delegate. The Register attribute names a connector method that returns that delegate. This
 * lets Java calls reach a managed subclass that overrides the property. The public constructor
 * creates the Java object, and the protected one wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment {
    /// <summary>
    /// `DoNotGenerateAcw` means no Java wrapper class is generated, because the Java class already
    /// exists.
    /// </summary>
    [Register("com/freshchat/consumer/sdk/beans/fragment/StaticTemplateFragment", DoNotGenerateAcw = true)]
    public class StaticTemplateFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment
    {
        /// <summary>
        /// Raw JNI handle of this Java class, taken from `_members`.
        /// </summary>
        internal static IntPtr class_ref { get { return _members.JniPeerType.PeerReference.Handle; } }

        /// <summary>
        /// Lookup table for this class's methods, keyed by its JNI class path. All property calls
        /// below resolve their Java methods through it.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/StaticTemplateFragment", typeof (StaticTemplateFragment));
        /// <summary>
        /// Points the base class at this type's table, so inherited calls use this Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object. It is protected so that managed subclasses can chain to
        /// it.
        /// </summary>
        protected StaticTemplateFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


        /// <summary>
        /// Caches the delegate for `n_GetLabel`, so the wrapper is created at most once per
        /// successful check below and then reused.
        /// </summary>
        static Delegate cb_getLabel;

        /// <summary>
        /// This is the connector named in the getter's Register attribute. It builds the
        /// JNI-callable delegate on first request and returns the cached one afterwards.
        /// </summary>
        static Delegate GetGetLabelHandler ()
        {
            if (cb_getLabel == null)
                cb_getLabel = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLabel));
            return cb_getLabel;
        }

        /// <summary>
        /// Java calls this when `getLabel` runs on an object backed by a managed subclass. It finds
        /// the managed peer, reads the possibly overridden `Label`, and returns a new Java string
        /// reference to the caller.
        /// </summary>
        static IntPtr n_GetLabel (IntPtr jnienv, IntPtr native__this)
        {
            // `DoNotTransfer` is used because the `this` reference belongs to the JNI call frame,
            // not to the wrapper.
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString (__this.Label);
        }

        /// <summary>
        /// Caches the delegate for the setter callback, in the same way as `cb_getLabel`.
        /// </summary>
        static Delegate cb_setLabel_Ljava_lang_String_;

        static Delegate GetSetLabel_Ljava_lang_String_Handler ()
        {
            if (cb_setLabel_Ljava_lang_String_ == null)
                cb_setLabel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetLabel_Ljava_lang_String_));
            return cb_setLabel_Ljava_lang_String_;
        }

        /// <summary>
        /// Java calls this for `setLabel` on a managed-backed object. It converts the argument
        /// without taking ownership, since the caller still owns it, then assigns through the
        /// virtual setter.
        /// </summary>
        static void n_SetLabel_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_label)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string label = JNIEnv.GetString (native_label, JniHandleOwnership.DoNotTransfer);
            __this.Label = label;
        }

        /// <summary>
        /// The getter calls the Java `getLabel` through a virtual invocation and converts the
        /// returned local reference into a managed string, releasing that reference.
        /// </summary>
        public virtual unsafe string Label {
            [Register ("getLabel", "()Ljava/lang/String;", "GetGetLabelHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLabel.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setLabel", "(Ljava/lang/String;)V", "GetSetLabel_Ljava_lang_String_Handler")]
            set {
                // The setter creates a temporary Java string and passes it as the one argument.
                // The `finally` block deletes it even if the Java call throws.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setLabel.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// This block, and the ones for `ReferenceId` below, repeat the `Label` pattern: a cached
        /// delegate, a connector, a native callback, then the property. Only the method names and
        /// signatures change.
        /// </summary>
        static Delegate cb_getPlaceholderReferenceId;

        static Delegate GetGetPlaceholderReferenceIdHandler ()
        {
            if (cb_getPlaceholderReferenceId == null)
                cb_getPlaceholderReferenceId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetPlaceholderReferenceId));
            return cb_getPlaceholderReferenceId;
        }

        static IntPtr n_GetPlaceholderReferenceId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed value, possibly from an override, becomes a new Java string local
            // reference that is returned to Java.
            return JNIEnv.NewString (__this.PlaceholderReferenceId);
        }

        static Delegate cb_setPlaceholderReferenceId_Ljava_lang_String_;

        static Delegate GetSetPlaceholderReferenceId_Ljava_lang_String_Handler ()
        {
            if (cb_setPlaceholderReferenceId_Ljava_lang_String_ == null)
                cb_setPlaceholderReferenceId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetPlaceholderReferenceId_Ljava_lang_String_));
            return cb_setPlaceholderReferenceId_Ljava_lang_String_;
        }

        static void n_SetPlaceholderReferenceId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_placeholderReferenceId)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The argument reference stays owned by the JNI caller, so it is read with
            // `DoNotTransfer`.
            string placeholderReferenceId = JNIEnv.GetString (native_placeholderReferenceId, JniHandleOwnership.DoNotTransfer);
            __this.PlaceholderReferenceId = placeholderReferenceId;
        }

        /// <summary>
        /// Binds the Java `getPlaceholderReferenceId` and `setPlaceholderReferenceId` pair. Strings
        /// are converted and released the same way as for `Label`.
        /// </summary>
        public virtual unsafe string PlaceholderReferenceId {
            [Register ("getPlaceholderReferenceId", "()Ljava/lang/String;", "GetGetPlaceholderReferenceIdHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPlaceholderReferenceId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setPlaceholderReferenceId", "(Ljava/lang/String;)V", "GetSetPlaceholderReferenceId_Ljava_lang_String_Handler")]
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setPlaceholderReferenceId.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate cb_getReferenceId;

        static Delegate GetGetReferenceIdHandler ()
        {
            if (cb_getReferenceId == null)
                cb_getReferenceId = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetReferenceId));
            return cb_getReferenceId;
        }

        static IntPtr n_GetReferenceId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The managed value, possibly from an override, becomes a new Java string local
            // reference that is returned to Java.
            return JNIEnv.NewString (__this.ReferenceId);
        }

        static Delegate cb_setReferenceId_Ljava_lang_String_;

        static Delegate GetSetReferenceId_Ljava_lang_String_Handler ()
        {
            if (cb_setReferenceId_Ljava_lang_String_ == null)
                cb_setReferenceId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetReferenceId_Ljava_lang_String_));
            return cb_setReferenceId_Ljava_lang_String_;
        }

        static void n_SetReferenceId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_referenceId)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.StaticTemplateFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The argument reference stays owned by the JNI caller, so it is read with
            // `DoNotTransfer`.
            string referenceId = JNIEnv.GetString (native_referenceId, JniHandleOwnership.DoNotTransfer);
            __this.ReferenceId = referenceId;
        }

        /// <summary>
        /// Binds the Java `getReferenceId` and `setReferenceId` pair. Strings are converted and
        /// released the same way as for `Label`.
        /// </summary>
        public virtual unsafe string ReferenceId {
            [Register ("getReferenceId", "()Ljava/lang/String;", "GetGetReferenceIdHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getReferenceId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setReferenceId", "(Ljava/lang/String;)V", "GetSetReferenceId_Ljava_lang_String_Handler")]
            set {
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setReferenceId.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// The constructor binds to the Java no-argument constructor `()V`. It starts with a zero
        /// handle and fills it in below.
        /// </summary>
        [Register (".ctor", "()V", "")]
        public unsafe StaticTemplateFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means this peer is already bound to a Java object, so no second
            // Java instance is created.
            if (Handle != IntPtr.Zero)
                return;
            // Passing `GetType()` lets a managed subclass get an instance of its own Java type
            // instead of this one.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            // The handle is stored before the Java constructor runs. That way, calls from Java
            // into managed overrides during construction can find this peer.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java no-argument constructor on the object allocated above, which completes
            // construction.
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }
    }
}
