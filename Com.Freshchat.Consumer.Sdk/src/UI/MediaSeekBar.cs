/*
 * Binds a Java SeekBar subclass to .NET over JNI with the same peer mechanism as the other bound
 * views: a shared static member table, constructors that either adopt an existing Java object or
 * create one, and n_ callbacks that let Java reach overrides in a managed subclass. Besides the
 * three constructors it exposes one Java instance field, un, read and written directly through JNI
 * field access, and two Java methods, a and io, which are forwarded in both directions. Any state
 * lives in the Java object; the managed side holds only the handle and cached delegates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.UI
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']"
    [Register ("com/freshchat/consumer/sdk/ui/MediaSeekBar", DoNotGenerateAcw=true)]
    public class MediaSeekBar : global::Android.Widget.SeekBar
    {
        /// <summary>
        /// Reads and writes the Java field un directly by name and type signature, without any Java
        /// accessor method; a null value stores or returns a null Java reference.
        /// </summary>
        [Register ("un")]
        public global::Android.App.Activity? Un {
            get {
                // GetObjectValue returns a new local reference; TransferLocalRef lets GetObject
                // take it over and release it, and a null field comes back as null.
                return global::Java.Lang.Object.GetObject<global::Android.App.Activity> (_members.InstanceFields.GetObjectValue ("un.Landroid/app/Activity;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // Creates a fresh local reference for the value, or IntPtr.Zero for null, which is
                // only needed for the duration of the store.
                IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
                try {
                    _members.InstanceFields.SetValue ("un.Landroid/app/Activity;", this, new JniObjectReference (native_value));
                } finally {
                    // Deleted in finally so the local reference is released even if SetValue
                    // throws; repeated sets would otherwise fill the JNI local reference table.
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Hides the base SeekBar class_ref with this type's own JNI class handle from _members.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the runtime this type's member table so lookups resolve against this Java class
        /// and not against SeekBar.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Used by the runtime to tell an instance of exactly this bound type from one of a managed
        /// subclass.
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
        /// Activation constructor, used when wrapping a Java object that already exists.
        /// </summary>
        protected MediaSeekBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        /// <summary>
        /// Member table keyed by the JNI class name; the field, both methods and all constructors
        /// are looked up through it.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/ui/MediaSeekBar", typeof (MediaSeekBar));

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']/constructor[@name='MediaSeekBar' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe MediaSeekBar (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle is already set when Java created the object and only the managed peer is
            // being built; returning here avoids a second Java instance.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // Passing GetType() makes a managed subclass get its own Java class; for this
                // exact type the object is constructed in this step.
                JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
                SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
            } finally {
            // Keeps context reachable until JNI has used its handle.
            GC.KeepAlive (context);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']/constructor[@name='MediaSeekBar' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
        public unsafe MediaSeekBar (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same adopt-or-create check as the one-argument constructor.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
                JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
                SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
            } finally {
            GC.KeepAlive (context);
            GC.KeepAlive (attrs);
            }
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']/constructor[@name='MediaSeekBar' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
        [Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
        public unsafe MediaSeekBar (global::Android.Content.Context? context, global::Android.Util.IAttributeSet? attrs, int defStyle) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Same adopt-or-create check; defStyle is the third constructor argument.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue ((attrs == null) ? IntPtr.Zero : ((global::Java.Lang.Object) attrs).Handle);
                // defStyle goes across as a plain int, so Java receives it unchanged.
                __args [2] = new JniArgumentValue (defStyle);
                JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
                SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
            } finally {
            GC.KeepAlive (context);
            // Both object arguments are kept alive; defStyle is a value and needs nothing.
            GC.KeepAlive (attrs);
            }
        }

        /// <summary>
        /// Delegate cache for the callback of Java method a, kept static so it stays reachable
        /// while native code holds it.
        /// </summary>
        static Delegate? cb_a_Landroid_view_View_Landroid_media_MediaPlayer_;
#pragma warning disable 0169
        static Delegate GetA_Landroid_view_View_Landroid_media_MediaPlayer_Handler ()
        {
            if (cb_a_Landroid_view_View_Landroid_media_MediaPlayer_ is null)
                cb_a_Landroid_view_View_Landroid_media_MediaPlayer_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_A_Landroid_view_View_Landroid_media_MediaPlayer_);
            return cb_a_Landroid_view_View_Landroid_media_MediaPlayer_;
        }

        /// <summary>
        /// Resolves the peer and both arguments without taking ownership of their references; a
        /// null Java argument arrives as null, then A runs virtually so an override is reached.
        /// </summary>
        static void n_A_Landroid_view_View_Landroid_media_MediaPlayer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.MediaSeekBar> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer)!;
            var p1 = global::Java.Lang.Object.GetObject<global::Android.Media.MediaPlayer> (native_p1, JniHandleOwnership.DoNotTransfer)!;
            __this.A (p0, p1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']/method[@name='a' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.media.MediaPlayer']]"
        [Register ("a", "(Landroid/view/View;Landroid/media/MediaPlayer;)V", "GetA_Landroid_view_View_Landroid_media_MediaPlayer_Handler")]
        public virtual unsafe void A (global::Android.Views.View? p0, global::Android.Media.MediaPlayer? p1)
        {
            // The keep-alive calls are in finally so both arguments stay reachable until the Java
            // call returns, even if it throws.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
                // The key must match the Java method a with a View and a MediaPlayer parameter
                // exactly; a changed signature fails the lookup at run time.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("a.(Landroid/view/View;Landroid/media/MediaPlayer;)V", this, __args);
            } finally {
                GC.KeepAlive (p0);
                GC.KeepAlive (p1);
            }
        }

        /// <summary>
        /// Delegate cache for the callback of Java method io.
        /// </summary>
        static Delegate? cb_io;
#pragma warning disable 0169
        static Delegate GetIoHandler ()
        {
            if (cb_io is null)
                cb_io = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Io);
            return cb_io;
        }

        /// <summary>
        /// Resolves the peer and calls Io virtually, so a managed override runs when Java calls io.
        /// </summary>
        static void n_Io (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.UI.MediaSeekBar> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Io ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.ui']/class[@name='MediaSeekBar']/method[@name='io' and count(parameter)=0]"
        [Register ("io", "()V", "GetIoHandler")]
        public virtual unsafe void Io ()
        {
            // No arguments, so null is passed in place of an argument array.
            _members.InstanceMethods.InvokeVirtualVoidMethod ("io.()V", this, null);
        }

    }
}
