/*
 * Exposes the Java class com.freshchat.consumer.sdk.beans.config.ConversationConfig to C# as a
 * managed peer, so the values live in the Java object and each property or method forwards over
 * JNI to the matching Java getter or setter. Calls run in two directions. Managed callers go
 * through _members to invoke Java. When Java calls one of these methods on an object backed by a
 * managed subclass, it enters through a static n_ callback, which finds the managed peer and calls
 * the C# member. The connector named in each Register attribute builds the delegate for that
 * callback on first use and caches it. The nested AgentAvatarType wraps the Java enum of the same
 * name.
 */
using Android.Runtime;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Java.Interop;
using Java.Lang;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/ConversationConfig", DoNotGenerateAcw=true)]
	public class ConversationConfig : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the JNI lookups for the Java class named here. Every instance member of
		/// ConversationConfig resolves its Java method through this object, using keys of the form
		/// "name.signature", for example "getActiveConvWindow.()J". The nested enum keeps its own
		/// lookups.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/ConversationConfig", typeof (ConversationConfig));

		/// <summary>
		/// Cached callback delegates, one for each overridable Java method. Each stays null until
		/// its Get...Handler connector first runs and is then returned unchanged on later requests.
		/// </summary>
		static Delegate? cb_getActiveConvFetchBackoffRatio;
		static Delegate? cb_setActiveConvFetchBackoffRatio_D;
		static Delegate? cb_getActiveConvWindow;
		static Delegate? cb_setActiveConvWindow_J;
		static Delegate? cb_getReopenedMsgtypes;
		static Delegate? cb_setReopenedMsgtypes_Ljava_util_Set_;
		static Delegate? cb_getResolvedMsgTypes;
		static Delegate? cb_setResolvedMsgTypes_Ljava_util_Set_;
		static Delegate? cb_setLaunchDeeplinkFromNotification_Z;
		static Delegate? cb_shouldLaunchDeeplinkFromNotification;

		/// <summary>
		/// Hides the inherited class_ref, so code that asks this type for its class handle gets the
		/// JNI class of ConversationConfig rather than that of java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base peer machinery this class's own lookups, so inherited helpers resolve
		/// methods against ConversationConfig.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
		/// managed type this wrapper stands for. That is how it tells an exact ConversationConfig
		/// apart from a managed subclass.
		/// </summary>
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
		/// Wraps a Java object that already exists. transfer says whether the wrapper takes over
		/// the given JNI reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer).
		/// </summary>
		protected ConversationConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/constructor[@name='ConversationConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ConversationConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java object is already bound to this managed instance, for
			// example when Java created it first and then activated this peer. Creating a second
			// Java object must then be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() lets a managed subclass get an instance of its own Java-side class
			// instead of a plain ConversationConfig. ()V selects the Java constructor that takes
			// no arguments.
			global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The handle is bound before FinishCreateInstance runs the Java constructor, so any
			// call back into managed code during construction finds this instance.
			// TransferLocalRef hands the local reference over to the wrapper.
			SetHandle (peerReference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Connector for getActiveConvFetchBackoffRatio. The delegate type's name spells out the
		/// native shape: in _JniMarshal_PP_D, the two Ps are the JNI environment and this pointer,
		/// and D is the double returned.
		/// </summary>
		static Delegate GetGetActiveConvFetchBackoffRatioHandler ()
		{
			if (cb_getActiveConvFetchBackoffRatio == null)
				cb_getActiveConvFetchBackoffRatio = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetActiveConvFetchBackoffRatio);
			return cb_getActiveConvFetchBackoffRatio;
		}

		/// <summary>
		/// Java reaches this when it calls the getter on an object backed by a managed subclass.
		/// The result comes from the managed property, so a C# override takes effect.
		/// </summary>
		static double n_GetActiveConvFetchBackoffRatio (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the calling Java frame, and the
			// wrapper must not release it.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ActiveConvFetchBackoffRatio;
		}

		static Delegate GetSetActiveConvFetchBackoffRatio_DHandler ()
		{
			if (cb_setActiveConvFetchBackoffRatio_D == null)
				cb_setActiveConvFetchBackoffRatio_D = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPD_V) n_SetActiveConvFetchBackoffRatio_D);
			return cb_setActiveConvFetchBackoffRatio_D;
		}

		/// <summary>
		/// The double arrives as a JNI primitive and is passed to the managed setter unchanged.
		/// </summary>
		static void n_SetActiveConvFetchBackoffRatio_D (IntPtr jnienv, IntPtr native__this, double activeConvFetchBackoffRatio)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ActiveConvFetchBackoffRatio = activeConvFetchBackoffRatio;
		}

		/// <summary>
		/// Nothing is stored on the managed side. Each read calls getActiveConvFetchBackoffRatio on
		/// the Java object, and each write calls setActiveConvFetchBackoffRatio.
		/// </summary>
		public virtual unsafe double ActiveConvFetchBackoffRatio {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='getActiveConvFetchBackoffRatio' and count(parameter)=0]"
			[Register ("getActiveConvFetchBackoffRatio", "()D", "GetGetActiveConvFetchBackoffRatioHandler")]
			get {
				// The key joins the Java method name and its JNI signature. ()D means no arguments
				// and a double result.
				const string __id = "getActiveConvFetchBackoffRatio.()D";
				try {
					// The virtual invoke uses normal Java dispatch when this is exactly
					// ConversationConfig. For a managed subclass it calls this class's Java method
					// directly, so a subclass override that calls base does not loop back through
					// n_GetActiveConvFetchBackoffRatio into itself.
					var __rm = _members.InstanceMethods.InvokeVirtualDoubleMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='setActiveConvFetchBackoffRatio' and count(parameter)=1 and parameter[1][@type='double']]"
			[Register ("setActiveConvFetchBackoffRatio", "(D)V", "GetSetActiveConvFetchBackoffRatio_DHandler")]
			set {
				// (D)V means one double argument and a void result.
				const string __id = "setActiveConvFetchBackoffRatio.(D)V";
				try {
					// A single argument slot on the stack, so the call allocates nothing on the
					// heap. The slot is valid only until this accessor returns.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Connector for getActiveConvWindow. _JniMarshal_PP_J takes the two JNI pointers and
		/// returns a long (J).
		/// </summary>
		static Delegate GetGetActiveConvWindowHandler ()
		{
			if (cb_getActiveConvWindow == null)
				cb_getActiveConvWindow = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetActiveConvWindow);
			return cb_getActiveConvWindow;
		}

		/// <summary>
		/// Entered from Java for managed subclasses. It returns whatever the managed
		/// ActiveConvWindow property yields.
		/// </summary>
		static long n_GetActiveConvWindow (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ActiveConvWindow;
		}

		static Delegate GetSetActiveConvWindow_JHandler ()
		{
			if (cb_setActiveConvWindow_J == null)
				cb_setActiveConvWindow_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetActiveConvWindow_J);
			return cb_setActiveConvWindow_J;
		}

		static void n_SetActiveConvWindow_J (IntPtr jnienv, IntPtr native__this, long activeConvWindow)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ActiveConvWindow = activeConvWindow;
		}

		/// <summary>
		/// A Java long is 64 bits like a C# long, so values cross in both directions without
		/// narrowing.
		/// </summary>
		public virtual unsafe long ActiveConvWindow {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='getActiveConvWindow' and count(parameter)=0]"
			[Register ("getActiveConvWindow", "()J", "GetGetActiveConvWindowHandler")]
			get {
				// ()J means no arguments and a Java long result.
				const string __id = "getActiveConvWindow.()J";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='setActiveConvWindow' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setActiveConvWindow", "(J)V", "GetSetActiveConvWindow_JHandler")]
			set {
				// (J)V means one long argument and a void result. Dispatch follows the same rule
				// as the getter.
				const string __id = "setActiveConvWindow.(J)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Connector for getReopenedMsgtypes. In _JniMarshal_PP_L, the L means the callback returns
		/// an object reference, here a java.util.Set.
		/// </summary>
		static Delegate GetGetReopenedMsgtypesHandler ()
		{
			if (cb_getReopenedMsgtypes == null)
				cb_getReopenedMsgtypes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetReopenedMsgtypes);
			return cb_getReopenedMsgtypes;
		}

		static IntPtr n_GetReopenedMsgtypes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Java expects a reference, not a managed collection, so ToLocalJniHandle turns the
			// property value into a JNI local reference that becomes the callback's return value.
			return JavaSet<global::Java.Lang.Integer>.ToLocalJniHandle (__this.ReopenedMsgtypes);
		}

		static Delegate GetSetReopenedMsgtypes_Ljava_util_Set_Handler ()
		{
			if (cb_setReopenedMsgtypes_Ljava_util_Set_ == null)
				cb_setReopenedMsgtypes_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetReopenedMsgtypes_Ljava_util_Set_);
			return cb_setReopenedMsgtypes_Ljava_util_Set_;
		}

		static void n_SetReopenedMsgtypes_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reopenedMsgtypes)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming Set reference belongs to the Java caller, so it is wrapped with
			// DoNotTransfer and not released here. The wrapper presents it as an ICollection of
			// Java.Lang.Integer.
			global::System.Collections.Generic.ICollection<global::Java.Lang.Integer>? reopenedMsgtypes = JavaSet<global::Java.Lang.Integer>.FromJniHandle (native_reopenedMsgtypes, JniHandleOwnership.DoNotTransfer)!;
			__this.ReopenedMsgtypes = reopenedMsgtypes;
		}

		/// <summary>
		/// Elements are Java.Lang.Integer, the boxed Java int, matching Set&lt;Integer&gt; in the
		/// Java signature.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<global::Java.Lang.Integer>? ReopenedMsgtypes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='getReopenedMsgtypes' and count(parameter)=0]"
			[Register ("getReopenedMsgtypes", "()Ljava/util/Set;", "GetGetReopenedMsgtypesHandler")]
			get {
				const string __id = "getReopenedMsgtypes.()Ljava/util/Set;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// TransferLocalRef makes the returned wrapper the owner of the local reference
					// that getReopenedMsgtypes produced, so nothing here deletes it.
					return JavaSet<global::Java.Lang.Integer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='setReopenedMsgtypes' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.Integer&gt;']]"
			[Register ("setReopenedMsgtypes", "(Ljava/util/Set;)V", "GetSetReopenedMsgtypes_Ljava_util_Set_Handler")]
			set {
				const string __id = "setReopenedMsgtypes.(Ljava/util/Set;)V";
				// The conversion runs before the try, so the finally always has a handle to
				// delete. The reference is meant to last only for this one call.
				IntPtr native_value = JavaSet<global::Java.Lang.Integer>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deleting the local reference stops repeated calls from filling JNI's local
					// reference table. GC.KeepAlive keeps value reachable until the Java call has
					// returned.
					JNIEnv.DeleteLocalRef (native_value);
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Connector for getResolvedMsgTypes. It uses the same object-returning delegate shape as
		/// ReopenedMsgtypes.
		/// </summary>
		static Delegate GetGetResolvedMsgTypesHandler ()
		{
			if (cb_getResolvedMsgTypes == null)
				cb_getResolvedMsgTypes = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetResolvedMsgTypes);
			return cb_getResolvedMsgTypes;
		}

		static IntPtr n_GetResolvedMsgTypes (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed collection to a local reference for Java to receive, as
			// n_GetReopenedMsgtypes does.
			return JavaSet<global::Java.Lang.Integer>.ToLocalJniHandle (__this.ResolvedMsgTypes);
		}

		static Delegate GetSetResolvedMsgTypes_Ljava_util_Set_Handler ()
		{
			if (cb_setResolvedMsgTypes_Ljava_util_Set_ == null)
				cb_setResolvedMsgTypes_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetResolvedMsgTypes_Ljava_util_Set_);
			return cb_setResolvedMsgTypes_Ljava_util_Set_;
		}

		static void n_SetResolvedMsgTypes_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resolvedMsgTypes)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java caller keeps ownership of the incoming Set reference, hence DoNotTransfer.
			global::System.Collections.Generic.ICollection<global::Java.Lang.Integer>? resolvedMsgTypes = JavaSet<global::Java.Lang.Integer>.FromJniHandle (native_resolvedMsgTypes, JniHandleOwnership.DoNotTransfer)!;
			__this.ResolvedMsgTypes = resolvedMsgTypes;
		}

		/// <summary>
		/// Marshals exactly as ReopenedMsgtypes does, but forwards to getResolvedMsgTypes and
		/// setResolvedMsgTypes. Note the capital T in the Java names, unlike getReopenedMsgtypes.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<global::Java.Lang.Integer>? ResolvedMsgTypes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='getResolvedMsgTypes' and count(parameter)=0]"
			[Register ("getResolvedMsgTypes", "()Ljava/util/Set;", "GetGetResolvedMsgTypesHandler")]
			get {
				const string __id = "getResolvedMsgTypes.()Ljava/util/Set;";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The wrapper takes over the local reference returned by Java.
					return JavaSet<global::Java.Lang.Integer>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='setResolvedMsgTypes' and count(parameter)=1 and parameter[1][@type='java.util.Set&lt;java.lang.Integer&gt;']]"
			[Register ("setResolvedMsgTypes", "(Ljava/util/Set;)V", "GetSetResolvedMsgTypes_Ljava_util_Set_Handler")]
			set {
				const string __id = "setResolvedMsgTypes.(Ljava/util/Set;)V";
				// The local reference is created before the try and deleted in the finally below,
				// whether or not the Java call throws.
				IntPtr native_value = JavaSet<global::Java.Lang.Integer>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Same cleanup as the ReopenedMsgtypes setter: release the local reference,
					// then keep value alive until now.
					JNIEnv.DeleteLocalRef (native_value);
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// The deeplink flag has no property. It is written through
		/// SetLaunchDeeplinkFromNotification and read through ShouldLaunchDeeplinkFromNotification.
		/// _JniMarshal_PPZ_V takes a boolean (Z) and returns void.
		/// </summary>
		static Delegate GetSetLaunchDeeplinkFromNotification_ZHandler ()
		{
			if (cb_setLaunchDeeplinkFromNotification_Z == null)
				cb_setLaunchDeeplinkFromNotification_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetLaunchDeeplinkFromNotification_Z);
			return cb_setLaunchDeeplinkFromNotification_Z;
		}

		static void n_SetLaunchDeeplinkFromNotification_Z (IntPtr jnienv, IntPtr native__this, bool launchDeeplinkFromNotification)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Routes the Java call to the managed method, so a subclass override of
			// SetLaunchDeeplinkFromNotification sees the value.
			__this.SetLaunchDeeplinkFromNotification (launchDeeplinkFromNotification);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='setLaunchDeeplinkFromNotification' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setLaunchDeeplinkFromNotification", "(Z)V", "GetSetLaunchDeeplinkFromNotification_ZHandler")]
		public virtual unsafe void SetLaunchDeeplinkFromNotification (bool launchDeeplinkFromNotification)
		{
			// (Z)V means one boolean argument and a void result.
			const string __id = "setLaunchDeeplinkFromNotification.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (launchDeeplinkFromNotification);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Connector for the reader. _JniMarshal_PP_Z returns a boolean.
		/// </summary>
		static Delegate GetShouldLaunchDeeplinkFromNotificationHandler ()
		{
			if (cb_shouldLaunchDeeplinkFromNotification == null)
				cb_shouldLaunchDeeplinkFromNotification = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_ShouldLaunchDeeplinkFromNotification);
			return cb_shouldLaunchDeeplinkFromNotification;
		}

		static bool n_ShouldLaunchDeeplinkFromNotification (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ShouldLaunchDeeplinkFromNotification ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig']/method[@name='shouldLaunchDeeplinkFromNotification' and count(parameter)=0]"
		[Register ("shouldLaunchDeeplinkFromNotification", "()Z", "GetShouldLaunchDeeplinkFromNotificationHandler")]
		public virtual unsafe bool ShouldLaunchDeeplinkFromNotification ()
		{
			// ()Z means no arguments and a boolean result. Each call asks the Java object again.
			const string __id = "shouldLaunchDeeplinkFromNotification.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']"
		[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType", DoNotGenerateAcw=true)]
		public sealed class AgentAvatarType : global::Java.Lang.Enum
		{
			/// <summary>
			/// The nested enum has its own lookups, keyed on the JNI name, which joins outer and
			/// nested class with $.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType", typeof (AgentAvatarType));

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']/field[@name='APP_ICON']"
			[Register ("APP_ICON")]
			public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType AppIcon {
				// Each access reads the Java static field APP_ICON again and returns the managed
				// wrapper for that constant. TransferLocalRef gives the wrapper the local
				// reference produced by the field read.
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType> (_members.StaticFields.GetObjectValue ("APP_ICON.Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']/field[@name='NONE']"
			[Register ("NONE")]
			public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType None {
				// Reads the NONE static field on every access, the same way AppIcon does.
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType> (_members.StaticFields.GetObjectValue ("NONE.Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']/field[@name='REAL_AGENT_AVATAR']"
			[Register ("REAL_AGENT_AVATAR")]
			public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType RealAgentAvatar {
				// Reads the REAL_AGENT_AVATAR static field on every access.
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType> (_members.StaticFields.GetObjectValue ("REAL_AGENT_AVATAR.Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;").Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			/// <summary>
			/// Returns the JNI class handle of the nested enum, not of ConversationConfig.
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
			/// Internal, because constant wrappers come only from Java, through the static
			/// properties, ValueOf and Values.
			/// </summary>
			internal AgentAvatarType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType ValueOf (string name)
			{
				// The name becomes a new Java string before the try, and the finally deletes that
				// local reference. Java's Enum.valueOf accepts only an exact constant name such as
				// "APP_ICON", so any other name surfaces as a Java exception.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// A static call with no instance. The key names valueOf, which takes a
					// java.lang.String and returns the enum type.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='ConversationConfig.AgentAvatarType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType[] Values ()
			{
				const string __id = "values.()[Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig$AgentAvatarType;";
				try {
					// Java's values() returns a new array of every constant in declaration order.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// GetArray takes over the returned local reference and converts the Java array
					// into a managed AgentAvatarType array.
					return (global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig.AgentAvatarType));
				} finally {
				}
			}

		}

	}
}
