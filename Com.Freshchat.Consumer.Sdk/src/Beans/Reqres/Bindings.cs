/*
 * Exposes four Java classes to managed code as peer wrappers over JNI: three plain request and
 * response types (one carries an int status code, another an error code and message) and a nested
 * Java enum of server error codes. Each class keeps a static JniPeerMembers table bound to its
 * Java class name. Every constructor, property, static field and static method reaches Java by
 * looking up a name-plus-signature string in that table. Managed code calls Java through the
 * property accessors, and Java calls managed code through the static n_ callbacks, which forward
 * to the virtual properties so managed overrides apply. References returned from Java are
 * converted with TransferLocalRef, which releases them, and Java strings made for arguments are
 * deleted in finally blocks.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Reqres
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ChannelsResponseTimeResponse']"
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/reqres/ChannelsResponseTimeResponse", DoNotGenerateAcw=true)]
    public partial class ChannelsResponseTimeResponse : global::Java.Lang.Object
    {
        /// <summary>
        /// Per-class JNI member table keyed by the Java class path. Every method, constructor and
        /// field lookup in this class resolves against it, and the typeof argument ties that Java
        /// class to this managed type. If the string and the Java class name diverge, each lookup
        /// fails at run time, not at compile time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/reqres/ChannelsResponseTimeResponse", typeof (ChannelsResponseTimeResponse));

        /// <summary>
        /// Raw JNI handle of this Java class. It is declared new so that it hides the base
        /// Java.Lang.Object member and refers to this class rather than java/lang/Object.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the base Java.Lang.Object machinery this class's member table, so inherited
        /// invocation helpers resolve method IDs against this Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Java class handle at which this wrapper's members are declared. The runtime uses it,
        /// with ThresholdType, to tell calls on this exact type from calls on a managed subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type registered with _members. When GetType() differs from it, the instance is a
        /// managed subclass, and the invocation helpers take that into account when choosing how to
        /// dispatch.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java instance instead of creating one, as when a Java reference is
        /// turned into a managed peer. The transfer argument says whether this peer takes over the
        /// given reference or leaves it with the caller.
        /// </summary>
        protected ChannelsResponseTimeResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ChannelsResponseTimeResponse']/constructor[@name='ChannelsResponseTimeResponse' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe ChannelsResponseTimeResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle is already present when the Java object was created first and this managed
            // peer is only being attached to it. Returning here avoids allocating a second Java
            // instance.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Starts creating the Java object through its no-argument constructor signature
                // "()V", passing the runtime type so a managed subclass is taken into account. The
                // result is a local reference.
                JniObjectReference _o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                // Adopts the local reference as this peer's handle and releases the local
                // reference. The handle must be set before FinishCreateInstance, which operates on
                // this instance.
                SetHandle (_o.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction. When StartCreateInstance only allocated the object for a
                // managed subclass, this runs the Java constructor on it; otherwise the object is
                // already constructed.
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

    }

    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ConversationsResponse']"
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/reqres/ConversationsResponse", DoNotGenerateAcw=true)]
    public partial class ConversationsResponse : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table for the Java ConversationsResponse class. The StatusCode accessors and both
        /// n_ callbacks below depend on it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/reqres/ConversationsResponse", typeof (ConversationsResponse));

        /// <summary>
        /// JNI class handle for ConversationsResponse, hiding the base member of the same name.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when a Java reference to a ConversationsResponse, such as one arriving in
        /// n_GetStatusCode, must become a managed peer. No new Java object is made.
        /// </summary>
        protected ConversationsResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ConversationsResponse']/constructor[@name='ConversationsResponse' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe ConversationsResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when the Java side already built the object and only the peer is
            // being attached.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Same two-step creation as the other no-argument constructors: start, adopt the
                // handle, then finish.
                JniObjectReference _o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (_o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ConversationsResponse']/method[@name='getStatusCode' and count(parameter)=0]"
        public virtual unsafe int StatusCode {
            // Names the Java getter, its JNI signature (no arguments, int result) and the handler
            // factory that Java uses to reach a managed override of this getter.
            [global::Android.Runtime.Register ("getStatusCode", "()I", "GetGetStatusCodeHandler")]
            get {
                // Lookup key of method name and signature. _members resolves it to a method ID, so
                // the name must match the Java method exactly.
                const string __id = "getStatusCode.()I";

                try {

                    // The getter takes no arguments, yet the invoke API still needs an argument
                    // pointer, so a zero-length stack buffer is passed.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                    // Calls getStatusCode on the Java object. A Java int maps directly to a C#
                    // int, so the value needs no conversion and no reference is involved.
                    var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
                    return __rm;
                } finally {
                }
            }
            // Setter registration with signature "(I)V": one int argument and no result. The
            // handler factory serves managed overrides of the setter.
            [global::Android.Runtime.Register ("setStatusCode", "(I)V", "GetSetStatusCode_IHandler")]
            set {
                const string __id = "setStatusCode.(I)V";
                try {
                    // One argument slot holds the int. For example, setting StatusCode = 404
                    // passes 404 unchanged to setStatusCode.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Caches the marshalling delegate so it is built once and stays reachable for as long as
        /// Java may call through it.
        /// </summary>
        static Delegate cb_getStatusCode;
#pragma warning disable 0169
        /// <summary>
        /// Factory named in the getter's Register attribute. The runtime calls it when it registers
        /// native methods for a Java class that stands for a managed subclass.
        /// </summary>
        static Delegate GetGetStatusCodeHandler ()
        {
            // Built lazily on first request. JNINativeWrapper.CreateDelegate wraps n_GetStatusCode
            // so managed exceptions are carried back to Java.
            if (cb_getStatusCode == null)
                cb_getStatusCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetStatusCode);
            return cb_getStatusCode;
        }

        /// <summary>
        /// Java-to-managed entry for getStatusCode. It turns the incoming this reference into the
        /// managed peer and reads the virtual property, so an overriding subclass supplies the
        /// value.
        /// </summary>
        static int n_GetStatusCode (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the JNI call frame, not to the
            // managed peer.
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ConversationsResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ConversationsResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.StatusCode;
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached delegate for the setter callback, kept for the same reason as cb_getStatusCode.
        /// </summary>
        static Delegate cb_setStatusCode_I;
#pragma warning disable 0169
        /// <summary>
        /// Factory named in the setter's Register attribute. It creates the delegate on the first
        /// request and returns the cached one afterwards.
        /// </summary>
        static Delegate GetSetStatusCode_IHandler ()
        {
            if (cb_setStatusCode_I == null)
                cb_setStatusCode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStatusCode_I);
            return cb_setStatusCode_I;
        }

        /// <summary>
        /// Java-to-managed entry for setStatusCode. The int arrives unmarshalled and is written
        /// through the virtual setter, so an override can see or change it.
        /// </summary>
        static void n_SetStatusCode_I (IntPtr jnienv, IntPtr native__this, int statusCode)
        {
            // Resolves the peer without taking ownership of the caller's reference.
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ConversationsResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ConversationsResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.StatusCode = statusCode;
        }
#pragma warning restore 0169

    }

    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='CsatResponseRequest']"
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/reqres/CsatResponseRequest", DoNotGenerateAcw=true)]
    public partial class CsatResponseRequest : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table for the Java CsatResponseRequest class. Only the constructors use it beyond
        /// the base overrides.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/reqres/CsatResponseRequest", typeof (CsatResponseRequest));

        /// <summary>
        /// JNI class handle for CsatResponseRequest.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java CsatResponseRequest handle. The transfer mode decides whether the
        /// peer owns the reference.
        /// </summary>
        protected CsatResponseRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='CsatResponseRequest']/constructor[@name='CsatResponseRequest' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe CsatResponseRequest () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Nothing is created when the peer is being attached to an object that already exists
            // in Java.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Starts the no-argument construction for the runtime type. The returned local
                // reference is adopted on the next line.
                JniObjectReference _o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (_o.Handle, JniHandleOwnership.TransferLocalRef);
                // Finishes construction; this matters only when the previous step allocated
                // without constructing.
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

    }

    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']"
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/reqres/ErrorResponse", DoNotGenerateAcw=true)]
    public partial class ErrorResponse : global::Java.Lang.Object
    {
        /// <summary>
        /// Member table for the Java ErrorResponse class. The ErrorCode and ErrorMessage accessors
        /// and their callbacks look up method IDs here.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/reqres/ErrorResponse", typeof (ErrorResponse));

        /// <summary>
        /// JNI class handle for ErrorResponse.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when a Java ErrorResponse reference must be turned into a managed peer.
        /// </summary>
        protected ErrorResponse (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/constructor[@name='ErrorResponse' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe ErrorResponse () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Returns early when a Java object is already bound to this peer.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // Starts the no-argument construction; the local reference is adopted right after.
                JniObjectReference _o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
                SetHandle (_o.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
            } finally {
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/method[@name='getErrorCode' and count(parameter)=0]"
        public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCode {
            // The signature returns the nested Java enum; the dollar sign in its path separates
            // the outer class from the nested one.
            [global::Android.Runtime.Register ("getErrorCode", "()Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;", "GetGetErrorCodeHandler")]
            get {
                const string __id = "getErrorCode.()Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";

                try {

                    JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                    // Calls getErrorCode on the Java object. It returns a local reference to an
                    // enum constant, or a null reference when no code is set.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                    // Finds or creates the managed peer for that constant and releases the local
                    // reference. A null Java reference yields null, which is why the property type
                    // is nullable.
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            [global::Android.Runtime.Register ("setErrorCode", "(Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;)V", "GetSetErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_Handler")]
            set {
                const string __id = "setErrorCode.(Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // Null becomes IntPtr.Zero, which Java receives as null. Otherwise the enum
                    // peer's own handle is passed.
                    __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Keeps the managed enum peer alive until the Java call has returned. Without
                    // it, the peer could be collected after its handle was read, and the handle
                    // passed to Java would then be invalid.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getErrorCode callback.
        /// </summary>
        static Delegate cb_getErrorCode;
#pragma warning disable 0169
        static Delegate GetGetErrorCodeHandler ()
        {
            // Built on first request. CreateDelegate adds the exception marshalling used for calls
            // coming from Java.
            if (cb_getErrorCode == null)
                cb_getErrorCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetErrorCode);
            return cb_getErrorCode;
        }

        /// <summary>
        /// Java-to-managed getErrorCode. It reads the virtual property and returns a fresh local
        /// reference for Java to own.
        /// </summary>
        static IntPtr n_GetErrorCode (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // ToLocalJniHandle turns the managed enum peer into a new local reference, and a null
            // value into a zero handle.
            return JNIEnv.ToLocalJniHandle (__this.ErrorCode);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached delegate for the setErrorCode callback.
        /// </summary>
        static Delegate cb_setErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_;
#pragma warning disable 0169
        /// <summary>
        /// Factory named in the ErrorCode setter's Register attribute, used when Java must reach a
        /// managed override.
        /// </summary>
        static Delegate GetSetErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_Handler ()
        {
            if (cb_setErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_ == null)
                cb_setErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_);
            return cb_setErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_;
        }

        /// <summary>
        /// Java-to-managed setErrorCode. Both references belong to the caller and are only looked
        /// up, not taken over.
        /// </summary>
        static void n_SetErrorCode_Lcom_freshchat_consumer_sdk_beans_reqres_ErrorResponse_ServerErrorCodes_ (IntPtr jnienv, IntPtr native__this, IntPtr native_errorCode)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Finds the managed peer for the enum constant Java passed in. A Java null arrives as
            // a null peer, and the ! only affects nullable analysis.
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes errorCode_params = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (native_errorCode, JniHandleOwnership.DoNotTransfer)!;
            // Assigning through the virtual property lets an override see the code Java supplied.
            __this.ErrorCode = errorCode_params;
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/method[@name='getErrorMessage' and count(parameter)=0]"
        public virtual unsafe string ErrorMessage {
            // Getter registration for getErrorMessage, which returns a java.lang.String.
            [global::Android.Runtime.Register ("getErrorMessage", "()Ljava/lang/String;", "GetGetErrorMessageHandler")]
            get {
                const string __id = "getErrorMessage.()Ljava/lang/String;";

                try {

                    JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                    // Calls getErrorMessage on the Java object and gets a local reference to a
                    // Java string, or null.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
                    // Copies the Java string into a .NET string and releases the local reference.
                    // A null Java string gives null.
                    return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            [global::Android.Runtime.Register ("setErrorMessage", "(Ljava/lang/String;)V", "GetSetErrorMessage_Ljava_lang_String_Handler")]
            set {
                const string __id = "setErrorMessage.(Ljava/lang/String;)V";
                // Creates a Java string before the call. A null value gives a zero handle, so Java
                // receives null.
                IntPtr native_errorMessage = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_errorMessage);
                    // Passes the new string as the single argument of setErrorMessage.
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                    // Runs even if the Java call throws, so the local string reference never
                    // outlives the call. A JNI frame has a limited number of local references.
                    JNIEnv.DeleteLocalRef (native_errorMessage);
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getErrorMessage callback.
        /// </summary>
        static Delegate cb_getErrorMessage;
#pragma warning disable 0169
        /// <summary>
        /// Factory named in the ErrorMessage getter's Register attribute. It creates the delegate
        /// lazily and returns it.
        /// </summary>
        static Delegate GetGetErrorMessageHandler ()
        {
            if (cb_getErrorMessage == null)
                cb_getErrorMessage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetErrorMessage);
            return cb_getErrorMessage;
        }

        /// <summary>
        /// Java-to-managed getErrorMessage. It reads the virtual property and hands Java a new
        /// string reference.
        /// </summary>
        static IntPtr n_GetErrorMessage (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NewString makes a new local reference, which Java now owns. A null message gives a
            // zero handle, that is, a Java null.
            return JNIEnv.NewString (__this.ErrorMessage);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached delegate for the setErrorMessage callback.
        /// </summary>
        static Delegate cb_setErrorMessage_Ljava_lang_String_;
#pragma warning disable 0169
        /// <summary>
        /// Factory named in the ErrorMessage setter's Register attribute. It creates the delegate
        /// on demand.
        /// </summary>
        static Delegate GetSetErrorMessage_Ljava_lang_String_Handler ()
        {
            if (cb_setErrorMessage_Ljava_lang_String_ == null)
                cb_setErrorMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetErrorMessage_Ljava_lang_String_);
            return cb_setErrorMessage_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed setErrorMessage. It copies the incoming Java string and assigns it
        /// through the virtual setter.
        /// </summary>
        static void n_SetErrorMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_errorMessage)
        {
            global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // DoNotTransfer because the string reference belongs to the Java caller. A Java null
            // becomes a null string despite the ! operator.
            string? errorMessage_params = JNIEnv.GetString (native_errorMessage, JniHandleOwnership.DoNotTransfer)!;
            __this.ErrorMessage = errorMessage_params;
        }
#pragma warning restore 0169

        // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']"
        [global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes", DoNotGenerateAcw=true)]
        public sealed partial class ServerErrorCodes : global::Java.Lang.Enum
        {
            /// <summary>
            /// Member table for the nested Java enum. The constant getters, the instance accessors
            /// and FromInt, ValueOf and Values all resolve through it.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes", typeof (ServerErrorCodes));

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_APP_DELETED']"
            [Register ("ERROR_CODE_APP_DELETED")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeAppDeleted {
                // Each read makes a JNI static-field read; nothing is cached on the managed side.
                get {
                    // Field key made of the Java constant name and its JNI type, which is the enum
                    // class itself.
                    const string __id = "ERROR_CODE_APP_DELETED.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    // GetObjectValue returns a local reference to the enum constant stored in the
                    // static field.
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    // Finds or creates the managed peer for that constant and releases the local
                    // reference.
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_BAD_REQUEST']"
            [Register ("ERROR_CODE_BAD_REQUEST")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeBadRequest {
                get {
                    // Same pattern as the other constants: read the static field by name and type,
                    // then wrap it as a peer.
                    const string __id = "ERROR_CODE_BAD_REQUEST.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_INVALID_JWT_TOKEN']"
            [Register ("ERROR_CODE_INVALID_JWT_TOKEN")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeInvalidJwtToken {
                get {
                    // The constant name in the key must match the Java enum exactly, or the field
                    // lookup fails at run time.
                    const string __id = "ERROR_CODE_INVALID_JWT_TOKEN.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_JWT_CLAIMS_TOO_LARGE']"
            [Register ("ERROR_CODE_JWT_CLAIMS_TOO_LARGE")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeJwtClaimsTooLarge {
                get {
                    // Reads the constant through JNI on every access, like the other constant
                    // getters.
                    const string __id = "ERROR_CODE_JWT_CLAIMS_TOO_LARGE.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_JWT_TOKEN_EXPIRED']"
            [Register ("ERROR_CODE_JWT_TOKEN_EXPIRED")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeJwtTokenExpired {
                get {
                    // Name-plus-type key for this constant's static field.
                    const string __id = "ERROR_CODE_JWT_TOKEN_EXPIRED.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_NO_APP']"
            [Register ("ERROR_CODE_NO_APP")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeNoApp {
                get {
                    // Field key for this enum constant; the value is wrapped into a peer on the
                    // next lines.
                    const string __id = "ERROR_CODE_NO_APP.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_NO_USER']"
            [Register ("ERROR_CODE_NO_USER")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeNoUser {
                get {
                    // Name used by ValueOf as well. For example, ValueOf("ERROR_CODE_NO_USER")
                    // resolves to the same Java constant as this property.
                    const string __id = "ERROR_CODE_NO_USER.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_USER_ALREADY_PRESENT']"
            [Register ("ERROR_CODE_USER_ALREADY_PRESENT")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeUserAlreadyPresent {
                get {
                    // Key for the static field of this constant; the read and wrap steps match the
                    // getters above.
                    const string __id = "ERROR_CODE_USER_ALREADY_PRESENT.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_USER_DELETED']"
            [Register ("ERROR_CODE_USER_DELETED")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeUserDeleted {
                get {
                    // Another enum constant, read from Java on each access.
                    const string __id = "ERROR_CODE_USER_DELETED.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            // Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/field[@name='ERROR_CODE_USER_MISMATCH']"
            [Register ("ERROR_CODE_USER_MISMATCH")]
            public static global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? ErrorCodeUserMismatch {
                get {
                    // Last constant getter; it uses the same read-and-wrap steps as the others.
                    const string __id = "ERROR_CODE_USER_MISMATCH.Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                    var __rm = _members.StaticFields.GetObjectValue (__id);
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// JNI class handle for the nested enum class.
            /// </summary>
            internal static new IntPtr class_ref {
                get {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            /// <summary>
            /// Gives the base Java.Lang.Enum machinery this enum's member table.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers {
                get { return _members; }
            }

            /// <summary>
            /// Java class handle for dispatch decisions. The class is sealed, so no managed
            /// subclass exists.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            protected override IntPtr ThresholdClass {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            /// <summary>
            /// Managed type bound to _members for this enum.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
            protected override global::System.Type ThresholdType {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Internal, so code outside this assembly cannot build enum values. Instances only
            /// come from Java, through the constant getters, FromInt, ValueOf or Values.
            /// </summary>
            internal ServerErrorCodes (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/method[@name='getIntVal' and count(parameter)=0]"
            public unsafe int IntVal {
                // The empty connector string means no handler exists for Java to call a managed
                // override of this getter.
                [Register ("getIntVal", "()I", "")]
                get {
                    const string __id = "getIntVal.()I";

                    try {

                        JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                        // InvokeAbstractInt32Method dispatches virtually without the
                        // managed-subclass check that the InvokeVirtual helpers perform, which
                        // suits a sealed class. The Java int is returned as is.
                        var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
                        return __rm;
                    } finally {
                    }
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/method[@name='getStrVal' and count(parameter)=0]"
            public unsafe string StrVal {
                // Registered without a handler, like IntVal.
                [Register ("getStrVal", "()Ljava/lang/String;", "")]
                get {
                    const string __id = "getStrVal.()Ljava/lang/String;";

                    try {

                        JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                        // Calls getStrVal and gets a local reference to a Java string.
                        var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
                        // Copies and releases the string. GetString gives null for a Java null,
                        // and the ! changes only nullable analysis.
                        return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
                    } finally {
                    }
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/method[@name='fromInt' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("fromInt", "(I)Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;", "")]
            public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes? FromInt (int i)
            {
                // Static method key. It goes through StaticMethods, so no instance is needed.
                const string __id = "fromInt.(I)Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";

                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // Wraps the int as the single argument.
                    __args [0] = new JniArgumentValue (i);
                    // Calls the static Java fromInt with the int.
                    var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                    // Wraps the returned constant as a peer and releases the local reference. A
                    // Java null result becomes null, hence the nullable return type.
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;", "")]
            public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes ValueOf (string? name)
            {
                // Key for the enum's static valueOf, which maps a constant name to the constant.
                const string __id = "valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";
                // Java string for the name, created before the try block. A null name gives a zero
                // handle, which Java receives as null.
                IntPtr native_name = JNIEnv.NewString (name);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_name);
                    // Java's enum valueOf throws for an unknown or null name, so
                    // ValueOf("ErrorCodeNoUser") fails while ValueOf("ERROR_CODE_NO_USER")
                    // succeeds.
                    var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                    // Wraps the returned constant and releases the local reference.
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
                } finally {
                    // Deletes the name string even when valueOf throws.
                    JNIEnv.DeleteLocalRef (native_name);
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.reqres']/class[@name='ErrorResponse']/class[@name='ServerErrorCodes']/method[@name='values' and count(parameter)=0]"
            [Register ("values", "()[Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;", "")]
            public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes?[] Values ()
            {
                // Key for the enum's static values method, which returns an array of all
                // constants.
                const string __id = "values.()[Lcom/freshchat/consumer/sdk/beans/reqres/ErrorResponse$ServerErrorCodes;";

                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [0];
                    // Gets a local reference to a Java array of the constants in declaration
                    // order; Java's values() returns a fresh array on each call.
                    var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
                    // GetArray converts each element into a managed peer of the given element type
                    // and releases the array reference. The resulting managed array is independent
                    // of the Java array.
                    return (global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes?[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Beans.Reqres.ErrorResponse.ServerErrorCodes));
                } finally {
                }
            }

        }

    }
}
