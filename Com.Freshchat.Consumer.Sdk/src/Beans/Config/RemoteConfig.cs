/*
 * Wraps a Java configuration object so .NET code can read and write its settings as ordinary
 * properties, each one forwarding through JNI to the matching Java getter or setter. Calls go both
 * ways. Managed callers go through the property accessors, which look up Java methods by
 * "name.signature" strings in the shared peer-member table. Java code that calls a method
 * overridden in a managed subclass comes back through the static n_ callbacks, which the runtime
 * finds via the handler names in each Register attribute. Object values move between the two sides
 * as JNI handles, null maps to a zero handle, and each accessor manages local references and keeps
 * managed wrappers alive during the calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RemoteConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/RemoteConfig", DoNotGenerateAcw=true)]
	public class RemoteConfig : global::Java.Lang.Object {
		/// <summary>
		/// Shared per-class lookup table tied to the Java class path and this managed type; every
		/// accessor and the constructor resolve their JNI method IDs through it, so the strings
		/// passed to it must match the Java signatures exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/RemoteConfig", typeof (RemoteConfig));

		/// <summary>
		/// Cached callback delegates, one per Java getter or setter, each built lazily by its
		/// Get...Handler method the first time the runtime asks for it and reused afterwards; they
		/// stay null until Java needs to call into a managed override.
		/// </summary>
		static Delegate cb_isAccountActive;
		static Delegate cb_setAccountActive_Z;
		static Delegate cb_getAccountConfig;
		static Delegate cb_setAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_;
		static Delegate cb_getConversationConfig;
		static Delegate cb_setConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_;
		static Delegate cb_getCsatConfig;
		static Delegate cb_setCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_;
		static Delegate cb_getEnabledFeatures;
		static Delegate cb_setEnabledFeatures_Ljava_util_Set_;
		static Delegate cb_getLiveTranslationConfig;
		static Delegate cb_setLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_;
		static Delegate cb_getRefreshIntervals;
		static Delegate cb_setRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_;
		static Delegate cb_getSessionTimeoutInterval;
		static Delegate cb_setSessionTimeoutInterval_J;
		static Delegate cb_getUserAuthConfig;
		static Delegate cb_setUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_;

		/// <summary>
		/// Raw JNI handle of the Java class, read from the peer-member table rather than looked up
		/// again on each access.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle that the base object uses as its threshold class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of the threshold class; the peer-member table compares an instance's
		/// runtime type with this type to choose between a virtual call and a call on this class's
		/// Java method, so an override calling base does not loop back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; the ownership value tells
		/// the base class whether it must take over or release the incoming reference.
		/// </summary>
		protected RemoteConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java object with the no-argument constructor "()V" and binds this managed
		/// instance to it.
		/// </summary>
		[Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe RemoteConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A nonzero handle here means the Java side is already constructing this object and
			// has bound the peer, so a second Java instance must not be created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Starts creation using the actual runtime type, so a managed subclass gets its own
			// Java class rather than this one.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Takes over the local reference returned by creation so it is released once the
			// handle is stored; the handle must be set before FinishCreateInstance runs the
			// constructor.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the object created above, completing the two-step
			// creation.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Returns the callback Java uses for isAccountActive on a managed override, creating the
		/// delegate only on first request.
		/// </summary>
		static Delegate GetIsAccountActiveHandler ()
		{
			if (cb_isAccountActive == null)
				cb_isAccountActive = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_IsAccountActive));
			return cb_isAccountActive;
		}

		/// <summary>
		/// Entry point for Java calling isAccountActive: it finds the managed peer for the Java
		/// object and returns its property value as a JNI boolean.
		/// </summary>
		static bool n_IsAccountActive (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the JVM owns the incoming reference for the length of the
			// call; the managed side must not delete it.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The property is virtual, so this reaches any managed override rather than calling
			// straight back into Java.
			return __this.AccountActive;
		}

		static Delegate GetSetAccountActive_ZHandler ()
		{
			if (cb_setAccountActive_Z == null)
				cb_setAccountActive_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetAccountActive_Z));
			return cb_setAccountActive_Z;
		}

		static void n_SetAccountActive_Z (IntPtr jnienv, IntPtr native__this, bool accountActive)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AccountActive = accountActive;
		}

		/// <summary>
		/// Whether the account is active, as stored on the Java object; reads and writes go
		/// straight to Java, with no managed copy kept.
		/// </summary>
		public virtual unsafe bool AccountActive {
			[Android.Runtime.Register ("isAccountActive", "()Z", "GetIsAccountActiveHandler")]
			get {
				// Calls isAccountActive through the peer-member table, which picks virtual or
				// non-virtual dispatch from the instance's runtime type.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isAccountActive.()Z", this, null);
			}
			[Android.Runtime.Register ("setAccountActive", "(Z)V", "GetSetAccountActive_ZHandler")]
			set {
				// One argument slot on the stack is all a single-parameter JNI call needs; a
				// primitive value holds no reference, so no try/finally cleanup is needed.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setAccountActive.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Lazily builds the callback for getAccountConfig, whose delegate takes two pointers and
		/// returns an object handle.
		/// </summary>
		static Delegate GetGetAccountConfigHandler ()
		{
			if (cb_getAccountConfig == null)
				cb_getAccountConfig = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetAccountConfig));
			return cb_getAccountConfig;
		}

		/// <summary>
		/// Entry point for Java calling getAccountConfig on a managed override.
		/// </summary>
		static IntPtr n_GetAccountConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the managed result into a new local reference that Java receives as the return
			// value; a null property gives a zero handle, which Java sees as null.
			return JNIEnv.ToLocalJniHandle (__this.AccountConfig);
		}

		static Delegate GetSetAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_Handler ()
		{
			if (cb_setAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_ == null)
				cb_setAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_));
			return cb_setAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_;
		}

		/// <summary>
		/// Entry point for Java calling setAccountConfig on a managed override; the argument
		/// arrives as a raw handle.
		/// </summary>
		static void n_SetAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_accountConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the incoming handle without taking it over; a zero handle yields null, which
			// is then assigned as is.
			var accountConfig = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig> (native_accountConfig, JniHandleOwnership.DoNotTransfer);
			__this.AccountConfig = accountConfig;
		}

		/// <summary>
		/// The account configuration object held by the Java object, read and written by reference
		/// through JNI.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig AccountConfig {
			[Android.Runtime.Register ("getAccountConfig", "()Lcom/freshchat/consumer/sdk/beans/config/AccountConfig;", "GetGetAccountConfigHandler")]
			get {
				// The local reference returned by the Java getter is handed to GetObject with
				// TransferLocalRef, so it is released after wrapping; a Java null comes back as
				// null.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAccountConfig.()Lcom/freshchat/consumer/sdk/beans/config/AccountConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setAccountConfig", "(Lcom/freshchat/consumer/sdk/beans/config/AccountConfig;)V", "GetSetAccountConfig_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_Handler")]
			set {
				const string __id = "setAccountConfig.(Lcom/freshchat/consumer/sdk/beans/config/AccountConfig;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null is passed as a zero handle, which Java receives as null; otherwise the
					// wrapper's existing handle is passed with no new reference made.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the wrapper from being collected while Java still uses its handle;
					// without it a finalizer could release the reference during the call.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getConversationConfig, cached like the other handlers.
		/// </summary>
		static Delegate GetGetConversationConfigHandler ()
		{
			if (cb_getConversationConfig == null)
				cb_getConversationConfig = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetConversationConfig));
			return cb_getConversationConfig;
		}

		/// <summary>
		/// Java-to-managed entry for getConversationConfig; the result goes back as a fresh local
		/// reference, zero for null.
		/// </summary>
		static IntPtr n_GetConversationConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ConversationConfig);
		}

		static Delegate GetSetConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_Handler ()
		{
			if (cb_setConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_ == null)
				cb_setConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_));
			return cb_setConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_;
		}

		/// <summary>
		/// Java-to-managed entry for setConversationConfig; the argument handle is borrowed, not
		/// owned.
		/// </summary>
		static void n_SetConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_conversationConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var conversationConfig = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (native_conversationConfig, JniHandleOwnership.DoNotTransfer);
			__this.ConversationConfig = conversationConfig;
		}

		/// <summary>
		/// Conversation configuration on the Java object, with the same null and reference handling
		/// as AccountConfig.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig ConversationConfig {
			[Android.Runtime.Register ("getConversationConfig", "()Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig;", "GetGetConversationConfigHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.ConversationConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getConversationConfig.()Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setConversationConfig", "(Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig;)V", "GetSetConversationConfig_Lcom_freshchat_consumer_sdk_beans_config_ConversationConfig_Handler")]
			set {
				// The identifier combines the Java method name with its JNI signature, so it must
				// change if the Java parameter type changes.
				const string __id = "setConversationConfig.(Lcom/freshchat/consumer/sdk/beans/config/ConversationConfig;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getCsatConfig.
		/// </summary>
		static Delegate GetGetCsatConfigHandler ()
		{
			if (cb_getCsatConfig == null)
				cb_getCsatConfig = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCsatConfig));
			return cb_getCsatConfig;
		}

		/// <summary>
		/// Java-to-managed entry for getCsatConfig, returning a local reference or zero for null.
		/// </summary>
		static IntPtr n_GetCsatConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CsatConfig);
		}

		static Delegate GetSetCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_Handler ()
		{
			if (cb_setCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_ == null)
				cb_setCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_));
			return cb_setCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_;
		}

		/// <summary>
		/// Java-to-managed entry for setCsatConfig; a zero handle becomes a null assignment.
		/// </summary>
		static void n_SetCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_csatConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var csatConfig = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (native_csatConfig, JniHandleOwnership.DoNotTransfer);
			__this.CsatConfig = csatConfig;
		}

		/// <summary>
		/// Configuration object returned by getCsatConfig and stored by setCsatConfig, passed by
		/// reference.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig CsatConfig {
			[Android.Runtime.Register ("getCsatConfig", "()Lcom/freshchat/consumer/sdk/beans/config/CsatConfig;", "GetGetCsatConfigHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCsatConfig.()Lcom/freshchat/consumer/sdk/beans/config/CsatConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setCsatConfig", "(Lcom/freshchat/consumer/sdk/beans/config/CsatConfig;)V", "GetSetCsatConfig_Lcom_freshchat_consumer_sdk_beans_config_CsatConfig_Handler")]
			set {
				const string __id = "setCsatConfig.(Lcom/freshchat/consumer/sdk/beans/config/CsatConfig;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Held alive until the Java setter returns, as with the other object setters.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getEnabledFeatures, whose Java return type is java.util.Set.
		/// </summary>
		static Delegate GetGetEnabledFeaturesHandler ()
		{
			if (cb_getEnabledFeatures == null)
				cb_getEnabledFeatures = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetEnabledFeatures));
			return cb_getEnabledFeatures;
		}

		/// <summary>
		/// Java-to-managed entry for getEnabledFeatures: the managed collection is converted to a
		/// Java set handle that Java receives as a local reference.
		/// </summary>
		static IntPtr n_GetEnabledFeatures (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (__this.EnabledFeatures);
		}

		static Delegate GetSetEnabledFeatures_Ljava_util_Set_Handler ()
		{
			if (cb_setEnabledFeatures_Ljava_util_Set_ == null)
				cb_setEnabledFeatures_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetEnabledFeatures_Ljava_util_Set_));
			return cb_setEnabledFeatures_Ljava_util_Set_;
		}

		/// <summary>
		/// Java-to-managed entry for setEnabledFeatures: the incoming java.util.Set handle is
		/// wrapped as a set of strings without taking ownership of it.
		/// </summary>
		static void n_SetEnabledFeatures_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_enabledFeatures)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var enabledFeatures = global::Android.Runtime.JavaSet<string>.FromJniHandle (native_enabledFeatures, JniHandleOwnership.DoNotTransfer);
			__this.EnabledFeatures = enabledFeatures;
		}

		/// <summary>
		/// The set of enabled feature names as strings, exposed as ICollection&lt;string&gt; even
		/// though the Java side declares a Set.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.ICollection<string> EnabledFeatures {
			[Android.Runtime.Register ("getEnabledFeatures", "()Ljava/util/Set;", "GetGetEnabledFeaturesHandler")]
			get {
				// The returned local reference is wrapped as a string set and released after
				// wrapping; the cast works because that set type implements ICollection<string>.
				return (global::System.Collections.Generic.ICollection<string>) global::Android.Runtime.JavaSet<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEnabledFeatures.()Ljava/util/Set;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setEnabledFeatures", "(Ljava/util/Set;)V", "GetSetEnabledFeatures_Ljava_util_Set_Handler")]
			set {
				const string __id = "setEnabledFeatures.(Ljava/util/Set;)V";
				// Unlike the other object setters, the collection is converted to a new local
				// reference before the call, because a plain .NET collection has no Java handle of
				// its own.
				IntPtr native_value = global::Android.Runtime.JavaSet<string>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deletes the local reference made above, even if the Java call throws, so
					// repeated sets do not pile up local references in this JNI frame.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getLiveTranslationConfig.
		/// </summary>
		static Delegate GetGetLiveTranslationConfigHandler ()
		{
			if (cb_getLiveTranslationConfig == null)
				cb_getLiveTranslationConfig = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLiveTranslationConfig));
			return cb_getLiveTranslationConfig;
		}

		/// <summary>
		/// Java-to-managed entry for getLiveTranslationConfig; null becomes a zero handle.
		/// </summary>
		static IntPtr n_GetLiveTranslationConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LiveTranslationConfig);
		}

		static Delegate GetSetLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_Handler ()
		{
			if (cb_setLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_ == null)
				cb_setLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_));
			return cb_setLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_;
		}

		/// <summary>
		/// Java-to-managed entry for setLiveTranslationConfig, with the argument wrapped on loan.
		/// </summary>
		static void n_SetLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_liveTranslationConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var liveTranslationConfig = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.LiveTranslationConfig> (native_liveTranslationConfig, JniHandleOwnership.DoNotTransfer);
			__this.LiveTranslationConfig = liveTranslationConfig;
		}

		/// <summary>
		/// Live translation configuration on the Java object, with the same null and reference
		/// handling as the other object properties.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.LiveTranslationConfig LiveTranslationConfig {
			[Android.Runtime.Register ("getLiveTranslationConfig", "()Lcom/freshchat/consumer/sdk/beans/config/LiveTranslationConfig;", "GetGetLiveTranslationConfigHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.LiveTranslationConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLiveTranslationConfig.()Lcom/freshchat/consumer/sdk/beans/config/LiveTranslationConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setLiveTranslationConfig", "(Lcom/freshchat/consumer/sdk/beans/config/LiveTranslationConfig;)V", "GetSetLiveTranslationConfig_Lcom_freshchat_consumer_sdk_beans_config_LiveTranslationConfig_Handler")]
			set {
				const string __id = "setLiveTranslationConfig.(Lcom/freshchat/consumer/sdk/beans/config/LiveTranslationConfig;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getRefreshIntervals.
		/// </summary>
		static Delegate GetGetRefreshIntervalsHandler ()
		{
			if (cb_getRefreshIntervals == null)
				cb_getRefreshIntervals = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetRefreshIntervals));
			return cb_getRefreshIntervals;
		}

		/// <summary>
		/// Java-to-managed entry for getRefreshIntervals, giving Java a new local reference.
		/// </summary>
		static IntPtr n_GetRefreshIntervals (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.RefreshIntervals);
		}

		static Delegate GetSetRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_Handler ()
		{
			if (cb_setRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_ == null)
				cb_setRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_));
			return cb_setRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_;
		}

		/// <summary>
		/// Java-to-managed entry for setRefreshIntervals; the argument handle stays owned by the
		/// JVM.
		/// </summary>
		static void n_SetRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_ (IntPtr jnienv, IntPtr native__this, IntPtr native_refreshIntervals)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var refreshIntervals = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (native_refreshIntervals, JniHandleOwnership.DoNotTransfer);
			__this.RefreshIntervals = refreshIntervals;
		}

		/// <summary>
		/// Refresh interval settings object held by the Java object, passed by reference through
		/// JNI.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals RefreshIntervals {
			[Android.Runtime.Register ("getRefreshIntervals", "()Lcom/freshchat/consumer/sdk/beans/config/RefreshIntervals;", "GetGetRefreshIntervalsHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRefreshIntervals.()Lcom/freshchat/consumer/sdk/beans/config/RefreshIntervals;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setRefreshIntervals", "(Lcom/freshchat/consumer/sdk/beans/config/RefreshIntervals;)V", "GetSetRefreshIntervals_Lcom_freshchat_consumer_sdk_beans_config_RefreshIntervals_Handler")]
			set {
				const string __id = "setRefreshIntervals.(Lcom/freshchat/consumer/sdk/beans/config/RefreshIntervals;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Callback factory for getSessionTimeoutInterval, whose delegate returns a JNI long ("J").
		/// </summary>
		static Delegate GetGetSessionTimeoutIntervalHandler ()
		{
			if (cb_getSessionTimeoutInterval == null)
				cb_getSessionTimeoutInterval = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_J (n_GetSessionTimeoutInterval));
			return cb_getSessionTimeoutInterval;
		}

		/// <summary>
		/// Java-to-managed entry for getSessionTimeoutInterval; a 64-bit value goes back directly,
		/// with no handle conversion.
		/// </summary>
		static long n_GetSessionTimeoutInterval (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SessionTimeoutInterval;
		}

		static Delegate GetSetSessionTimeoutInterval_JHandler ()
		{
			if (cb_setSessionTimeoutInterval_J == null)
				cb_setSessionTimeoutInterval_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_V (n_SetSessionTimeoutInterval_J));
			return cb_setSessionTimeoutInterval_J;
		}

		/// <summary>
		/// Java-to-managed entry for setSessionTimeoutInterval, receiving the raw long.
		/// </summary>
		static void n_SetSessionTimeoutInterval_J (IntPtr jnienv, IntPtr native__this, long sessionTimeoutInterval)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SessionTimeoutInterval = sessionTimeoutInterval;
		}

		/// <summary>
		/// Session timeout as the Java long the object stores; the value is passed unchanged, with
		/// no unit conversion or range check in managed code.
		/// </summary>
		public virtual unsafe long SessionTimeoutInterval {
			[Android.Runtime.Register ("getSessionTimeoutInterval", "()J", "GetGetSessionTimeoutIntervalHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt64Method ("getSessionTimeoutInterval.()J", this, null);
			}
			[Android.Runtime.Register ("setSessionTimeoutInterval", "(J)V", "GetSetSessionTimeoutInterval_JHandler")]
			set {
				// Single stack slot for the long argument; a primitive needs no KeepAlive or
				// reference cleanup.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSessionTimeoutInterval.(J)V", this, __args);
			}
		}

		/// <summary>
		/// Callback factory for getUserAuthConfig.
		/// </summary>
		static Delegate GetGetUserAuthConfigHandler ()
		{
			if (cb_getUserAuthConfig == null)
				cb_getUserAuthConfig = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetUserAuthConfig));
			return cb_getUserAuthConfig;
		}

		/// <summary>
		/// Java-to-managed entry for getUserAuthConfig, returning a local reference or zero for
		/// null.
		/// </summary>
		static IntPtr n_GetUserAuthConfig (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.UserAuthConfig);
		}

		static Delegate GetSetUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_Handler ()
		{
			if (cb_setUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_ == null)
				cb_setUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_));
			return cb_setUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_;
		}

		/// <summary>
		/// Java-to-managed entry for setUserAuthConfig; the argument is wrapped without taking
		/// ownership.
		/// </summary>
		static void n_SetUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userAuthConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RemoteConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var userAuthConfig = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (native_userAuthConfig, JniHandleOwnership.DoNotTransfer);
			__this.UserAuthConfig = userAuthConfig;
		}

		/// <summary>
		/// User authentication configuration on the Java object, with the same null mapping and
		/// lifetime handling as the other object properties.
		/// </summary>
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig UserAuthConfig {
			[Android.Runtime.Register ("getUserAuthConfig", "()Lcom/freshchat/consumer/sdk/beans/config/UserAuthConfig;", "GetGetUserAuthConfigHandler")]
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getUserAuthConfig.()Lcom/freshchat/consumer/sdk/beans/config/UserAuthConfig;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Android.Runtime.Register ("setUserAuthConfig", "(Lcom/freshchat/consumer/sdk/beans/config/UserAuthConfig;)V", "GetSetUserAuthConfig_Lcom_freshchat_consumer_sdk_beans_config_UserAuthConfig_Handler")]
			set {
				const string __id = "setUserAuthConfig.(Lcom/freshchat/consumer/sdk/beans/config/UserAuthConfig;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the value's wrapper reachable until setUserAuthConfig returns, so its
					// handle stays valid for the whole call.
					global::System.GC.KeepAlive (value);
				}
			}
		}
	}
}
