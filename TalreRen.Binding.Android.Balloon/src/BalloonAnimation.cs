/*
 * Exposes a Java enum's five constants and its static helpers to C# by forwarding every read and
 * call over JNI. All members share the single _members table, which finds fields and methods by a
 * key of the form name plus JNI type signature. Each result comes back as a Java local reference
 * that GetObject or GetArray wraps with TransferLocalRef, so the wrapper takes over that reference
 * and releases it. Nothing here stores a result, so each property read or method call makes a
 * fresh JNI call.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Telmelor.Balloon
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonAnimation']"
    [global::Android.Runtime.Register("com/telmelor/balloon/BalloonAnimation", DoNotGenerateAcw = true)]
    public sealed class BalloonAnimation : global::Java.Lang.Enum
    {

        /// <summary>
        /// Binds the Java class name to this managed type, and every field read and method call
        /// below resolves through it. The class string must match the Java class exactly, or each
        /// lookup fails at run time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonAnimation", typeof (BalloonAnimation));

        [Register ("CIRCULAR")]
        public static global::Com.Telmelor.Balloon.BalloonAnimation Circular {
            get {
                // Reads the static field on every access, using the key "CIRCULAR" plus the
                // field's type signature. If either part does not match the Java declaration, the
                // lookup fails. TransferLocalRef hands the returned local reference to the
                // wrapper.
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(_members.StaticFields.GetObjectValue("CIRCULAR.Lcom/telmelor/balloon/BalloonAnimation;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("ELASTIC")]
        public static global::Com.Telmelor.Balloon.BalloonAnimation Elastic {
            get {
                // Same pattern as Circular; only the field name in the key differs.
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(_members.StaticFields.GetObjectValue("ELASTIC.Lcom/telmelor/balloon/BalloonAnimation;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("FADE")]
        public static global::Com.Telmelor.Balloon.BalloonAnimation Fade {
            get {
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(_members.StaticFields.GetObjectValue("FADE.Lcom/telmelor/balloon/BalloonAnimation;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("NONE")]
        public static global::Com.Telmelor.Balloon.BalloonAnimation None {
            get {
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(_members.StaticFields.GetObjectValue("NONE.Lcom/telmelor/balloon/BalloonAnimation;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("OVERSHOOT")]
        public static global::Com.Telmelor.Balloon.BalloonAnimation Overshoot {
            get {
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(_members.StaticFields.GetObjectValue("OVERSHOOT.Lcom/telmelor/balloon/BalloonAnimation;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Raw jclass handle for internal code, taken from the same _members table that the
        /// overrides below use.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
        /// managed type this wrapper stands for. Both come from _members, so they describe the same
        /// pair.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Only wraps an existing Java reference. Because it is internal, callers outside this
        /// assembly cannot create constants and must get them through the static properties,
        /// ValueOf or Values.
        /// </summary>
        internal BalloonAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonAnimation']/method[@name='getEntries' and count(parameter)=0]"
        public static unsafe global::Kotlin.Enums.IEnumEntries Entries {
            [global::Android.Runtime.Register ("getEntries", "()Lkotlin/enums/EnumEntries;", "")]
            get {
                // Static call with no arguments, so a null argument pointer is passed. The Kotlin
                // entries object it returns is wrapped as IEnumEntries.
                return global::Java.Lang.Object.GetObject<global::Kotlin.Enums.IEnumEntries>(_members.StaticMethods.InvokeObjectMethod("getEntries.()Lkotlin/enums/EnumEntries;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonAnimation']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telmelor/balloon/BalloonAnimation;", "")]
        public static unsafe global::Com.Telmelor.Balloon.BalloonAnimation ValueOf (string value)
        {
            // Creates a Java string local reference from the C# name before the try, so the
            // finally runs only once there is a reference to delete.
            IntPtr native_value = JNIEnv.NewString (value);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/telmelor/balloon/BalloonAnimation;", __args);
                // The wrapper takes ownership of the returned constant's local reference. For
                // example, ValueOf("FADE") wraps the same Java constant that the Fade property
                // reads.
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Deletes the string's local reference whether or not the call throws. Without
                // this, repeated calls would pile up local references in the current JNI frame.
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonAnimation']/method[@name='values' and count(parameter)=0]"
        [global::Android.Runtime.Register ("values", "()[Lcom/telmelor/balloon/BalloonAnimation;", "")]
        public static unsafe global::Com.Telmelor.Balloon.BalloonAnimation[] Values ()
        {
            // Calls values(), then GetArray builds a new managed BalloonAnimation[] from the
            // returned Java array, using the last argument as the element type. TransferLocalRef
            // lets it release the array's local reference afterwards.
            return (global::Com.Telmelor.Balloon.BalloonAnimation[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/telmelor/balloon/BalloonAnimation;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telmelor.Balloon.BalloonAnimation));
        }
    }
}
