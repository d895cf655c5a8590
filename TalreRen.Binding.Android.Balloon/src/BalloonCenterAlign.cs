/*
 * Exposes a Java enum of four constants (BOTTOM, END, START and TOP) to C#, plus ToAlign, which
 * asks Java to turn a constant into a BalloonAlign. Every member forwards to Java through the
 * _members table, keyed by field or method name plus JNI signature. Each returned local reference
 * is wrapped with TransferLocalRef, so the wrapper owns it and frees it. The nested WhenMappings
 * wrapper carries only the plumbing that lets C# hold a reference to that Java class; it has no
 * callable members.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Telmelor.Balloon
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign']"
    [global::Android.Runtime.Register("com/telmelor/balloon/BalloonCenterAlign", DoNotGenerateAcw = true)]
    public sealed class BalloonCenterAlign : global::Java.Lang.Enum
    {

        /// <summary>
        /// Lookup table for the Java class. The field and method keys below are resolved against
        /// it, so they must match the Java declarations exactly or the lookup fails at run time.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonCenterAlign", typeof (BalloonCenterAlign));

        [Register ("BOTTOM")]
        public static global::Com.Telmelor.Balloon.BalloonCenterAlign Bottom {
            get {
                // Reads the Java static field on every access instead of keeping it. The key pairs
                // the field name with the enum's own type signature.
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign>(_members.StaticFields.GetObjectValue("BOTTOM.Lcom/telmelor/balloon/BalloonCenterAlign;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("END")]
        public static global::Com.Telmelor.Balloon.BalloonCenterAlign End {
            get {
                // Read the same way as Bottom; only the field name in the key changes.
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign>(_members.StaticFields.GetObjectValue("END.Lcom/telmelor/balloon/BalloonCenterAlign;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("START")]
        public static global::Com.Telmelor.Balloon.BalloonCenterAlign Start {
            get {
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign>(_members.StaticFields.GetObjectValue("START.Lcom/telmelor/balloon/BalloonCenterAlign;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }
        [Register ("TOP")]
        public static global::Com.Telmelor.Balloon.BalloonCenterAlign Top {
            get {
                return Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign>(_members.StaticFields.GetObjectValue("TOP.Lcom/telmelor/balloon/BalloonCenterAlign;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// jclass handle for other internal code, from the same source as ThresholdClass.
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
        /// Tells the Java.Lang.Object base which Java class this wrapper represents, taken from
        /// _members.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// The managed type that pairs with ThresholdClass, so the base links the Java class to
        /// BalloonCenterAlign.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Internal, so callers outside this assembly get constants only through the properties,
        /// ValueOf, Values or Entries. Each of these wraps an existing Java object.
        /// </summary>
        internal BalloonCenterAlign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign']/method[@name='getEntries' and count(parameter)=0]"
        public static unsafe global::Kotlin.Enums.IEnumEntries Entries {
            [global::Android.Runtime.Register ("getEntries", "()Lkotlin/enums/EnumEntries;", "")]
            get {
                // Static call with no arguments; the returned Kotlin entries object is wrapped as
                // IEnumEntries.
                return global::Java.Lang.Object.GetObject<global::Kotlin.Enums.IEnumEntries>(_members.StaticMethods.InvokeObjectMethod("getEntries.()Lkotlin/enums/EnumEntries;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign']/method[@name='toAlign' and count(parameter)=0]"
        [global::Android.Runtime.Register ("toAlign", "()Lcom/telmelor/balloon/BalloonAlign;", "")]
        public unsafe global::Com.Telmelor.Balloon.BalloonAlign ToAlign ()
        {
            // Invoked nonvirtually on this constant's Java object, so the toAlign method resolved
            // for this exact class runs. The returned BalloonAlign local reference is taken over
            // by the wrapper. A null argument pointer is passed because the method takes no
            // parameters.
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAlign> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("toAlign.()Lcom/telmelor/balloon/BalloonAlign;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telmelor/balloon/BalloonCenterAlign;", "")]
        public static unsafe global::Com.Telmelor.Balloon.BalloonCenterAlign ValueOf (string value)
        {
            // The Java string is created outside the try, so a failure here leaves nothing for the
            // finally to delete.
            IntPtr native_value = JNIEnv.NewString (value);
            try {
                // A single stack slot, matching the one String parameter in the signature key.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_value);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/telmelor/balloon/BalloonCenterAlign;", __args);
                // Takes ownership of the returned constant's local reference. For example,
                // ValueOf("TOP") wraps the same Java constant that the Top property reads.
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Frees the name's local reference even if valueOf throws, so repeated calls do
                // not accumulate local references.
                JNIEnv.DeleteLocalRef (native_value);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign']/method[@name='values' and count(parameter)=0]"
        [global::Android.Runtime.Register ("values", "()[Lcom/telmelor/balloon/BalloonCenterAlign;", "")]
        public static unsafe global::Com.Telmelor.Balloon.BalloonCenterAlign[] Values ()
        {
            // values() returns a Java array. GetArray builds a managed BalloonCenterAlign[] from
            // it, using the type argument for the elements, and then releases the array's local
            // reference.
            return (global::Com.Telmelor.Balloon.BalloonCenterAlign[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/telmelor/balloon/BalloonCenterAlign;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telmelor.Balloon.BalloonCenterAlign));
        }

        // Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='BalloonCenterAlign.WhenMappings']"
        [global::Android.Runtime.Register("com/telmelor/balloon/BalloonCenterAlign$WhenMappings", DoNotGenerateAcw = true)]
        public sealed class WhenMappings : global::Java.Lang.Object
        {

            /// <summary>
            /// WhenMappings has its own lookup table, keyed by the nested Java name with "$" as the
            /// separator. It is separate from the outer class's _members.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonCenterAlign$WhenMappings", typeof (WhenMappings));

            /// <summary>
            /// Handle of the nested Java class, not of BalloonCenterAlign.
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
            /// Both Threshold overrides point the base at the nested class, so this wrapper is
            /// never confused with the enum itself.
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
            /// The only constructor wraps an existing Java reference. Nothing beyond this plumbing
            /// is exposed, so C# can hold an instance but cannot call into it.
            /// </summary>
            internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
            {
            }

        }
    }
}
