/*
 * Exposes a Java flow-style Android ViewGroup to .NET over JNI, so managed code can create it,
 * tune its spacing, row and gravity settings, and take part in its layout. Managed to Java: each
 * property or method puts its arguments, if any, into a stack-allocated JniArgumentValue array and
 * invokes the Java method with the matching JNI name and signature through the shared static
 * _members table. Java to managed: when Java calls a registered method on an instance of a managed
 * subclass, the runtime looks up the Get...Handler named in the Register attribute. That handler
 * returns a cached delegate to an n_ callback, which finds the managed peer from the native handle
 * and runs the C# member, so a C# override is reached. The layout settings live in the Java
 * object; the managed class keeps only the peer handle and the static cached delegates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.UI
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']"
    [Register("com/freshchat/consumer/sdk/ui/FlowLayout", DoNotGenerateAcw = true)]
    public class FlowLayout : global::Android.Views.ViewGroup
    {
        /// <summary>
        /// Hides the base class's class_ref with this type's own JNI class handle, taken from
        /// _members rather than looked up again.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the runtime this type's member table, so calls made through this peer resolve
        /// method and field IDs against this Java class and not against ViewGroup.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// The runtime compares an instance against ThresholdClass and ThresholdType to tell
        /// whether it is exactly this bound type or a managed subclass that may override members.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Activation constructor: the runtime uses it to wrap a Java object that already exists,
        /// and transfer says whether the wrapper takes over the JNI reference it is given.
        /// </summary>
        protected FlowLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// The one member table for this type, keyed by the JNI class name; every call in this
        /// class passes through it, so that name must match the Java class exactly or class and
        /// member lookups fail at run time.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/ui/FlowLayout", typeof (FlowLayout));

        /// <summary>
        /// Starts from an empty peer (IntPtr.Zero, DoNotTransfer) and creates the Java object in
        /// the body, so the handle exists before any Java method is called.
        /// </summary>
        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe FlowLayout (global::Android.Content.Context? context)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle here means the object was created on the Java side, for example by
            // layout inflation, and the runtime is only building the managed peer; creating a
            // second Java instance would orphan the first.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                // The argument array lives on the stack for this call only; a null context is sent
                // as a null JNI reference (IntPtr.Zero) and left for Java to handle.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // GetType() and not typeof(FlowLayout): for a managed subclass,
                // StartCreateInstance only allocates an object of the subclass's own Java class,
                // while for this exact type it constructs the object in one step.
                JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
                // Takes over the local reference returned by creation, so the peer owns the Java
                // object from here on and the local reference is not leaked.
                SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
                // For a subclass this runs the Java constructor on the already allocated object;
                // it comes after SetHandle so that callbacks the constructor makes into overridden
                // members can find this peer. For the exact type it has nothing left to do.
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
            } finally {
            // Only the raw handle of context went into the argument array, so this keeps the
            // managed wrapper reachable, and its Java reference valid, until the JNI call has
            // returned or thrown.
            GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Same create-or-adopt sequence as the one-argument constructor; attrs is also optional
        /// and is sent as a null reference when missing.
        /// </summary>
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe FlowLayout (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                // Two slots, filled in the order of the JNI signature (Context, then
                // AttributeSet); a different order would pass the wrong object to the Java
                // constructor.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
                JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
                SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
            } finally {
            GC.KeepAlive (context);
            // attrs is kept alive for the same reason as context, since its handle was the only
            // thing passed.
            GC.KeepAlive (attrs);
            }
        }

        /// <summary>
        /// Holds the delegate handed to JNI for getChildSpacing; keeping it in a static field stops
        /// it from being collected while native code still points at it.
        /// </summary>
        static Delegate? cb_getChildSpacing;
#pragma warning disable 0169
        /// <summary>
        /// Called by name, through the Register attribute, when the runtime registers native
        /// methods for a managed subclass; the delegate is built on first use and reused after
        /// that.
        /// </summary>
        static Delegate GetGetChildSpacingHandler ()
        {
            // JNINativeWrapper wraps n_GetChildSpacing with the runtime's exception marshaling, so
            // a managed exception is turned into a Java one and does not unwind through native
            // frames.
            if (cb_getChildSpacing is null)
                cb_getChildSpacing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetChildSpacing);
            return cb_getChildSpacing;
        }

        /// <summary>
        /// Java-to-managed entry point: resolves the peer from native__this without taking
        /// ownership (DoNotTransfer, because the reference belongs to the calling JNI frame), then
        /// reads the property virtually so a subclass override supplies the value.
        /// </summary>
        static int n_GetChildSpacing (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.ChildSpacing;
        }
#pragma warning restore 0169

        static Delegate? cb_setChildSpacing_I;
#pragma warning disable 0169
        static Delegate GetSetChildSpacing_IHandler ()
        {
            if (cb_setChildSpacing_I is null)
                cb_setChildSpacing_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetChildSpacing_I);
            return cb_setChildSpacing_I;
        }

        /// <summary>
        /// Setter callback: Java's int arrives as childSpacing and is assigned through the virtual
        /// property, so a managed override of the setter runs.
        /// </summary>
        static void n_SetChildSpacing_I (IntPtr jnienv, IntPtr native__this, int childSpacing)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ChildSpacing = childSpacing;
        }
#pragma warning restore 0169

        /// <summary>
        /// Every read and write is a JNI call into the Java object; nothing is cached on the
        /// managed side, so a value changed from Java is seen at once.
        /// </summary>
        public virtual unsafe int ChildSpacing {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getChildSpacing' and count(parameter)=0]"
            [Register ("getChildSpacing", "()I", "GetGetChildSpacingHandler")]
            get {
                // The lookup key joins the Java method name and its JNI signature; "()I" means no
                // parameters and an int result, and it must match the Java method exactly.
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getChildSpacing.()I", this, null);
            }
            [Register ("setChildSpacing", "(I)V", "GetSetChildSpacing_IHandler")]
            set {
                // One slot carries the new int value; the getter passes null because it has no
                // arguments.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setChildSpacing.(I)V", this, __args);
            }
        }

        /// <summary>
        /// Same caching pattern as cb_getChildSpacing, here for getChildSpacingForLastRow.
        /// </summary>
        static Delegate? cb_getChildSpacingForLastRow;
#pragma warning disable 0169
        static Delegate GetGetChildSpacingForLastRowHandler ()
        {
            if (cb_getChildSpacingForLastRow is null)
                cb_getChildSpacingForLastRow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetChildSpacingForLastRow);
            return cb_getChildSpacingForLastRow;
        }

        /// <summary>
        /// Reads ChildSpacingForLastRow through the managed peer, so Java sees any value a C#
        /// override returns.
        /// </summary>
        static int n_GetChildSpacingForLastRow (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.ChildSpacingForLastRow;
        }
#pragma warning restore 0169

        static Delegate? cb_setChildSpacingForLastRow_I;
#pragma warning disable 0169
        static Delegate GetSetChildSpacingForLastRow_IHandler ()
        {
            if (cb_setChildSpacingForLastRow_I is null)
                cb_setChildSpacingForLastRow_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetChildSpacingForLastRow_I);
            return cb_setChildSpacingForLastRow_I;
        }

        /// <summary>
        /// Forwards Java's int into the virtual managed setter.
        /// </summary>
        static void n_SetChildSpacingForLastRow_I (IntPtr jnienv, IntPtr native__this, int childSpacingForLastRow)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ChildSpacingForLastRow = childSpacingForLastRow;
        }
#pragma warning restore 0169

        /// <summary>
        /// Kept apart from ChildSpacing in the Java object: the two values are read and written by
        /// different Java methods, and setting one does not change the other from this side.
        /// </summary>
        public virtual unsafe int ChildSpacingForLastRow {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getChildSpacingForLastRow' and count(parameter)=0]"
            [Register ("getChildSpacingForLastRow", "()I", "GetGetChildSpacingForLastRowHandler")]
            get {
                // Plain virtual int call with no arguments, keyed by
                // "getChildSpacingForLastRow.()I".
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getChildSpacingForLastRow.()I", this, null);
            }
            [Register ("setChildSpacingForLastRow", "(I)V", "GetSetChildSpacingForLastRow_IHandler")]
            set {
                // Sends the value unchanged; any range checks or clamping are left to the Java
                // setter.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setChildSpacingForLastRow.(I)V", this, __args);
            }
        }

        /// <summary>
        /// Delegate cache for the getMaxRows callback, kept in a static field so it stays
        /// reachable.
        /// </summary>
        static Delegate? cb_getMaxRows;
#pragma warning disable 0169
        static Delegate GetGetMaxRowsHandler ()
        {
            if (cb_getMaxRows is null)
                cb_getMaxRows = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMaxRows);
            return cb_getMaxRows;
        }

        /// <summary>
        /// Resolves the peer and returns MaxRows, calling an override when one exists.
        /// </summary>
        static int n_GetMaxRows (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.MaxRows;
        }
#pragma warning restore 0169

        static Delegate? cb_setMaxRows_I;
#pragma warning disable 0169
        static Delegate GetSetMaxRows_IHandler ()
        {
            if (cb_setMaxRows_I is null)
                cb_setMaxRows_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMaxRows_I);
            return cb_setMaxRows_I;
        }

        /// <summary>
        /// Java's int maxRows is assigned through the managed property.
        /// </summary>
        static void n_SetMaxRows_I (IntPtr jnienv, IntPtr native__this, int maxRows)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.MaxRows = maxRows;
        }
#pragma warning restore 0169

        /// <summary>
        /// Maximum row count, stored and enforced in the Java object; this property only moves the
        /// int across JNI.
        /// </summary>
        public virtual unsafe int MaxRows {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getMaxRows' and count(parameter)=0]"
            [Register ("getMaxRows", "()I", "GetGetMaxRowsHandler")]
            get {
                // "()I": no arguments and an int result, invoked virtually on the Java object.
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getMaxRows.()I", this, null);
            }
            [Register ("setMaxRows", "(I)V", "GetSetMaxRows_IHandler")]
            set {
                // The int goes across as is; zero or negative values are passed to Java unchecked.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setMaxRows.(I)V", this, __args);
            }
        }

        /// <summary>
        /// Delegate cache for the getMinChildSpacing callback.
        /// </summary>
        static Delegate? cb_getMinChildSpacing;
#pragma warning disable 0169
        static Delegate GetGetMinChildSpacingHandler ()
        {
            if (cb_getMinChildSpacing is null)
                cb_getMinChildSpacing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMinChildSpacing);
            return cb_getMinChildSpacing;
        }

        /// <summary>
        /// Resolves the peer and returns MinChildSpacing, calling an override when one exists.
        /// </summary>
        static int n_GetMinChildSpacing (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.MinChildSpacing;
        }
#pragma warning restore 0169

        static Delegate? cb_setMinChildSpacing_I;
#pragma warning disable 0169
        static Delegate GetSetMinChildSpacing_IHandler ()
        {
            if (cb_setMinChildSpacing_I is null)
                cb_setMinChildSpacing_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMinChildSpacing_I);
            return cb_setMinChildSpacing_I;
        }

        /// <summary>
        /// Forwards minChildSpacing from Java into the managed setter.
        /// </summary>
        static void n_SetMinChildSpacing_I (IntPtr jnienv, IntPtr native__this, int minChildSpacing)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.MinChildSpacing = minChildSpacing;
        }
#pragma warning restore 0169

        /// <summary>
        /// A separate Java-side setting from ChildSpacing and ChildSpacingForLastRow, with its own
        /// getter and setter.
        /// </summary>
        public virtual unsafe int MinChildSpacing {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getMinChildSpacing' and count(parameter)=0]"
            [Register ("getMinChildSpacing", "()I", "GetGetMinChildSpacingHandler")]
            get {
                // Virtual int call keyed by "getMinChildSpacing.()I".
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getMinChildSpacing.()I", this, null);
            }
            [Register ("setMinChildSpacing", "(I)V", "GetSetMinChildSpacing_IHandler")]
            set {
                // Single int argument, sent unchanged to setMinChildSpacing.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setMinChildSpacing.(I)V", this, __args);
            }
        }

        /// <summary>
        /// The only float getter callback here: it is built with the _JniMarshal_PP_F shape, and a
        /// mismatched shape would misread the return value.
        /// </summary>
        static Delegate? cb_getRowSpacing;
#pragma warning disable 0169
        static Delegate GetGetRowSpacingHandler ()
        {
            if (cb_getRowSpacing is null)
                cb_getRowSpacing = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_F) n_GetRowSpacing);
            return cb_getRowSpacing;
        }

        /// <summary>
        /// Returns the float RowSpacing from the managed peer, calling an override when one exists.
        /// </summary>
        static float n_GetRowSpacing (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RowSpacing;
        }
#pragma warning restore 0169

        static Delegate? cb_setRowSpacing_F;
#pragma warning disable 0169
        static Delegate GetSetRowSpacing_FHandler ()
        {
            // _JniMarshal_PPF_V matches n_SetRowSpacing_F: env pointer, this pointer, one float
            // parameter and no result.
            if (cb_setRowSpacing_F is null)
                cb_setRowSpacing_F = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPF_V) n_SetRowSpacing_F);
            return cb_setRowSpacing_F;
        }

        /// <summary>
        /// Java's float rowSpacing is assigned through the virtual managed setter.
        /// </summary>
        static void n_SetRowSpacing_F (IntPtr jnienv, IntPtr native__this, float rowSpacing)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.RowSpacing = rowSpacing;
        }
#pragma warning restore 0169

        /// <summary>
        /// A float, unlike the other spacing values; the "F" in both JNI signatures must agree with
        /// the Java declaration or the method lookup fails.
        /// </summary>
        public virtual unsafe float RowSpacing {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getRowSpacing' and count(parameter)=0]"
            [Register ("getRowSpacing", "()F", "GetGetRowSpacingHandler")]
            get {
                // InvokeVirtualSingleMethod because the JNI result type is F, a 32-bit float.
                return _members.InstanceMethods.InvokeVirtualSingleMethod ("getRowSpacing.()F", this, null);
            }
            [Register ("setRowSpacing", "(F)V", "GetSetRowSpacing_FHandler")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // JniArgumentValue(float) fills the float slot that the "(F)V" signature expects.
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setRowSpacing.(F)V", this, __args);
            }
        }

        /// <summary>
        /// Delegate cache for getRowsCount; there is no setter callback because the property is
        /// read-only.
        /// </summary>
        static Delegate? cb_getRowsCount;
#pragma warning disable 0169
        static Delegate GetGetRowsCountHandler ()
        {
            if (cb_getRowsCount is null)
                cb_getRowsCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetRowsCount);
            return cb_getRowsCount;
        }

        /// <summary>
        /// Resolves the peer and returns RowsCount, calling an override when one exists.
        /// </summary>
        static int n_GetRowsCount (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.RowsCount;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only; the value comes from the Java object on each read and no setter is bound.
        /// </summary>
        public virtual unsafe int RowsCount {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='getRowsCount' and count(parameter)=0]"
            [Register ("getRowsCount", "()I", "GetGetRowsCountHandler")]
            get {
                // Plain virtual int call with no arguments.
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getRowsCount.()I", this, null);
            }
        }

        /// <summary>
        /// Delegate cache for the onLayout callback, which lets Java layout passes reach a C#
        /// override of OnLayout.
        /// </summary>
        static Delegate? cb_onLayout_ZIIII;
#pragma warning disable 0169
        static Delegate GetOnLayout_ZIIIIHandler ()
        {
            // _JniMarshal_PPZIIII_V matches the callback shape: env pointer, this pointer, one
            // boolean, four ints and no result.
            if (cb_onLayout_ZIIII is null)
                cb_onLayout_ZIIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZIIII_V) n_OnLayout_ZIIII);
            return cb_onLayout_ZIIII;
        }

        /// <summary>
        /// Called by Java during layout on an instance of a managed subclass; p0 is
        /// ViewGroup.onLayout's changed flag and p1 to p4 are its left, top, right and bottom
        /// coordinates.
        /// </summary>
        static void n_OnLayout_ZIIII (IntPtr jnienv, IntPtr native__this, bool p0, int p1, int p2, int p3, int p4)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.OnLayout (p0, p1, p2, p3, p4);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='onLayout' and count(parameter)=5 and parameter[1][@type='boolean'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
        [Register ("onLayout", "(ZIIII)V", "GetOnLayout_ZIIIIHandler")]
        protected override unsafe void OnLayout (bool p0, int p1, int p2, int p3, int p4)
        {
            // Five slots, in the order of the "(ZIIII)V" signature: the boolean first, then the
            // four ints.
            JniArgumentValue* __args = stackalloc JniArgumentValue [5];
            __args [0] = new JniArgumentValue (p0);
            __args [1] = new JniArgumentValue (p1);
            __args [2] = new JniArgumentValue (p2);
            __args [3] = new JniArgumentValue (p3);
            __args [4] = new JniArgumentValue (p4);
            // Calls the Java onLayout of this class, which places the children; a managed override
            // that still wants that placement must call base.OnLayout.
            _members.InstanceMethods.InvokeVirtualVoidMethod ("onLayout.(ZIIII)V", this, __args);
        }

        /// <summary>
        /// Delegate cache for the setFlow callback.
        /// </summary>
        static Delegate? cb_setFlow_Z;
#pragma warning disable 0169
        static Delegate GetSetFlow_ZHandler ()
        {
            if (cb_setFlow_Z is null)
                cb_setFlow_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetFlow_Z);
            return cb_setFlow_Z;
        }

        /// <summary>
        /// Forwards Java's boolean to the virtual SetFlow so a managed override runs.
        /// </summary>
        static void n_SetFlow_Z (IntPtr jnienv, IntPtr native__this, bool flow)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetFlow (flow);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='setFlow' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setFlow", "(Z)V", "GetSetFlow_ZHandler")]
        public virtual unsafe void SetFlow (bool flow)
        {
            // One boolean argument; no getter is bound, so the current setting cannot be read back
            // through this class.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (flow);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("setFlow.(Z)V", this, __args);
        }

        /// <summary>
        /// Delegate cache for the setGravity callback.
        /// </summary>
        static Delegate? cb_setGravity_I;
#pragma warning disable 0169
        static Delegate GetSetGravity_IHandler ()
        {
            if (cb_setGravity_I is null)
                cb_setGravity_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetGravity_I);
            return cb_setGravity_I;
        }

        /// <summary>
        /// Forwards Java's int gravity to the virtual SetGravity so a managed override runs.
        /// </summary>
        static void n_SetGravity_I (IntPtr jnienv, IntPtr native__this, int gravity)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetGravity (gravity);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='setGravity' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setGravity", "(I)V", "GetSetGravity_IHandler")]
        public virtual unsafe void SetGravity (int gravity)
        {
            // The gravity int is sent as is, so callers pass Android gravity flag values directly;
            // nothing here checks or combines them.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (gravity);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("setGravity.(I)V", this, __args);
        }

        /// <summary>
        /// Delegate cache for the setRowVerticalGravity callback.
        /// </summary>
        static Delegate? cb_setRowVerticalGravity_I;
#pragma warning disable 0169
        static Delegate GetSetRowVerticalGravity_IHandler ()
        {
            if (cb_setRowVerticalGravity_I is null)
                cb_setRowVerticalGravity_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetRowVerticalGravity_I);
            return cb_setRowVerticalGravity_I;
        }

        /// <summary>
        /// Forwards the int to the virtual SetRowVerticalGravity on the managed peer.
        /// </summary>
        static void n_SetRowVerticalGravity_I (IntPtr jnienv, IntPtr native__this, int rowVerticalGravity)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetRowVerticalGravity (rowVerticalGravity);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='setRowVerticalGravity' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register ("setRowVerticalGravity", "(I)V", "GetSetRowVerticalGravity_IHandler")]
        public virtual unsafe void SetRowVerticalGravity (int rowVerticalGravity)
        {
            // A single int, separate from SetGravity's value, sent to setRowVerticalGravity; this
            // class binds no getter for it.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (rowVerticalGravity);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("setRowVerticalGravity.(I)V", this, __args);
        }

        /// <summary>
        /// Delegate cache for the setRtl callback.
        /// </summary>
        static Delegate? cb_setRtl_Z;
#pragma warning disable 0169
        static Delegate GetSetRtl_ZHandler ()
        {
            if (cb_setRtl_Z is null)
                cb_setRtl_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetRtl_Z);
            return cb_setRtl_Z;
        }

        /// <summary>
        /// Forwards Java's boolean to the virtual SetRtl so a managed override runs.
        /// </summary>
        static void n_SetRtl_Z (IntPtr jnienv, IntPtr native__this, bool rtl)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.FlowLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.SetRtl (rtl);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='FlowLayout']/method[@name='setRtl' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("setRtl", "(Z)V", "GetSetRtl_ZHandler")]
        public virtual unsafe void SetRtl (bool rtl)
        {
            // One boolean argument sent to setRtl; as with SetFlow, the value is write-only from
            // this class.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (rtl);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("setRtl.(Z)V", this, __args);
        }

    }
}
