/*
 * Exposes a Java configuration object that holds nine 64-bit interval values, and lets C# code
 * read and write them. Each value is a read-write property whose getter and setter call the
 * matching Java getter or setter through JNI, using the static `_members` table to find and cache
 * method IDs. Each accessor also has a lazily built delegate and a static `n_` callback, so Java
 * can call back into a managed subclass that overrides the property. Instances come either from
 * the parameterless constructor, which creates a new Java object, or from the protected handle
 * constructor, which wraps an existing one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/RefreshIntervals", DoNotGenerateAcw=true)]
	public partial class RefreshIntervals : global::Java.Lang.Object {
		/// <summary>
		/// Gives the JNI class handle for this Java class from the shared `_members` table; `new`
		/// hides the base member of the same name so code in this assembly gets this class rather
		/// than the base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java object machinery this class's member table, so lookups and calls
		/// made through the base resolve against this Java class and not the base Java class; the
		/// two attributes hide the member from the debugger and from editor completion.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle for this binding; base-class code compares it with the
		/// runtime class when deciding how to dispatch calls, so it must match `_members`.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type that pairs with the class handle above, taken from the same `_members`
		/// table so the two always describe one class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one; `transfer` tells the
		/// base class whether to take ownership of the reference it is given or to leave it with
		/// the caller.
		/// </summary>
		protected RefreshIntervals (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cache for the getter callback delegate; it stays null until the handler below first runs
		/// and is then reused on every later request.
		/// </summary>
		static Delegate? cb_getActiveConvMaxFetchInterval;
#pragma warning disable 0169
		/// <summary>
		/// Named in the getter's Register attribute; the runtime calls it when a managed subclass
		/// overrides the property, so the Java native method can be bound to
		/// `n_GetActiveConvMaxFetchInterval`. It builds the wrapped delegate only on the first call
		/// and returns the cached one after that.
		/// </summary>
		static Delegate GetGetActiveConvMaxFetchIntervalHandler ()
		{
			if (cb_getActiveConvMaxFetchInterval == null)
				cb_getActiveConvMaxFetchInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetActiveConvMaxFetchInterval);
			return cb_getActiveConvMaxFetchInterval;
		}

		/// <summary>
		/// Entry point when Java calls the getter on an object backed by a managed subclass;
		/// `jnienv` is the JNI environment and `native__this` the Java object.
		/// </summary>
		static long n_GetActiveConvMaxFetchInterval (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed peer for the Java object; DoNotTransfer leaves ownership of the
			// incoming reference with the caller, so this call neither keeps nor frees it.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads through the virtual property, so an override in a managed subclass is the code
			// that supplies the value returned to Java.
			return __this.ActiveConvMaxFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the setter callback delegate, filled the first time its handler is asked for.
		/// </summary>
		static Delegate? cb_setActiveConvMaxFetchInterval_J;
#pragma warning disable 0169
		/// <summary>
		/// Named in the setter's Register attribute; on first use it wraps
		/// `n_SetActiveConvMaxFetchInterval_J` in a JNI-ready delegate and caches it, and later
		/// calls return the same instance.
		/// </summary>
		static Delegate GetSetActiveConvMaxFetchInterval_JHandler ()
		{
			if (cb_setActiveConvMaxFetchInterval_J == null)
				cb_setActiveConvMaxFetchInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetActiveConvMaxFetchInterval_J);
			return cb_setActiveConvMaxFetchInterval_J;
		}

		/// <summary>
		/// Called from Java with the new 64-bit value; the `_J` suffix mirrors the single `long`
		/// parameter in the JNI signature.
		/// </summary>
		static void n_SetActiveConvMaxFetchInterval_J (IntPtr jnienv, IntPtr native__this, long activeConvMaxFetchInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Assigns through the virtual property so a managed override receives the value; the
			// base setter would then forward it to the Java setter.
			__this.ActiveConvMaxFetchInterval = activeConvMaxFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual so managed subclasses can override it; `unsafe` is needed only for the
		/// stack-allocated argument in the setter.
		/// </summary>
		public virtual unsafe long ActiveConvMaxFetchInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getActiveConvMaxFetchInterval' and count(parameter)=0]"
			[Register ("getActiveConvMaxFetchInterval", "()J", "GetGetActiveConvMaxFetchIntervalHandler")]
			get {
				// Method name plus JNI signature form the key `_members` uses to look up the Java
				// method and cache its ID; `()J` means no arguments and a Java `long` result.
				const string __id = "getActiveConvMaxFetchInterval.()J";
				try {
					// No arguments, so null is passed; the result is a 64-bit value that maps
					// directly onto C# `long` with no conversion.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setActiveConvMaxFetchInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setActiveConvMaxFetchInterval", "(J)V", "GetSetActiveConvMaxFetchInterval_JHandler")]
			set {
				// `(J)V` means one Java `long` argument and no return value; the text must match
				// the Java method exactly or the lookup fails at runtime.
				const string __id = "setActiveConvMaxFetchInterval.(J)V";
				try {
					// One slot, for the single `long`; the buffer lives on the stack only for the
					// duration of this call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Wraps `value` unchanged, so a value such as 30000 reaches the Java setter as
					// 30000, since both languages use 64-bit longs.
					__args [0] = new JniArgumentValue (value);
					// Calls the Java setter virtually, so an override in a Java subclass of this
					// class also takes effect.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Getter delegate cache for the minimum active-conversation interval; null until first
		/// requested.
		/// </summary>
		static Delegate? cb_getActiveConvMinFetchInterval;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate that lets Java reach
		/// `n_GetActiveConvMinFetchInterval` when a managed subclass overrides the getter.
		/// </summary>
		static Delegate GetGetActiveConvMinFetchIntervalHandler ()
		{
			if (cb_getActiveConvMinFetchInterval == null)
				cb_getActiveConvMinFetchInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetActiveConvMinFetchInterval);
			return cb_getActiveConvMinFetchInterval;
		}

		/// <summary>
		/// Java-to-managed bridge for the getter: it finds the managed peer, then returns its
		/// property value to Java.
		/// </summary>
		static long n_GetActiveConvMinFetchInterval (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the reference in `native__this` belongs to the JNI caller and must
			// not be released here.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ActiveConvMinFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Setter delegate cache, created on first request and reused after that.
		/// </summary>
		static Delegate? cb_setActiveConvMinFetchInterval_J;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the JNI-callable delegate for `n_SetActiveConvMinFetchInterval_J`, building it
		/// only once.
		/// </summary>
		static Delegate GetSetActiveConvMinFetchInterval_JHandler ()
		{
			if (cb_setActiveConvMinFetchInterval_J == null)
				cb_setActiveConvMinFetchInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetActiveConvMinFetchInterval_J);
			return cb_setActiveConvMinFetchInterval_J;
		}

		/// <summary>
		/// Receives the new value from Java and routes it into the managed peer's property.
		/// </summary>
		static void n_SetActiveConvMinFetchInterval_J (IntPtr jnienv, IntPtr native__this, long activeConvMinFetchInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ActiveConvMinFetchInterval = activeConvMinFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same pattern as the maximum-interval property above. This code does not check or enforce
		/// any relation between the minimum and maximum values.
		/// </summary>
		public virtual unsafe long ActiveConvMinFetchInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getActiveConvMinFetchInterval' and count(parameter)=0]"
			[Register ("getActiveConvMinFetchInterval", "()J", "GetGetActiveConvMinFetchIntervalHandler")]
			get {
				// Lookup key for the Java getter; `()J` returns a Java `long`.
				const string __id = "getActiveConvMinFetchInterval.()J";
				try {
					// Null argument pointer because the Java getter takes no parameters.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setActiveConvMinFetchInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setActiveConvMinFetchInterval", "(J)V", "GetSetActiveConvMinFetchInterval_JHandler")]
			set {
				// Lookup key for the Java setter taking one `long`.
				const string __id = "setActiveConvMinFetchInterval.(J)V";
				try {
					// Stack buffer sized for exactly one JNI argument.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Forwards the single argument to the Java setter through a virtual JNI call.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the laidback channels getter callback.
		/// </summary>
		static Delegate? cb_getChannelsFetchIntervalLaidback;
#pragma warning disable 0169
		/// <summary>
		/// Builds the callback delegate the first time the runtime asks for it, then reuses it.
		/// </summary>
		static Delegate GetGetChannelsFetchIntervalLaidbackHandler ()
		{
			if (cb_getChannelsFetchIntervalLaidback == null)
				cb_getChannelsFetchIntervalLaidback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetChannelsFetchIntervalLaidback);
			return cb_getChannelsFetchIntervalLaidback;
		}

		/// <summary>
		/// Called from Java; it returns the managed peer's value for this property.
		/// </summary>
		static long n_GetChannelsFetchIntervalLaidback (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the existing managed peer without taking ownership of the JNI reference.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ChannelsFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the laidback channels setter callback.
		/// </summary>
		static Delegate? cb_setChannelsFetchIntervalLaidback_J;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps `n_SetChannelsFetchIntervalLaidback_J` for registration with the Java
		/// native method.
		/// </summary>
		static Delegate GetSetChannelsFetchIntervalLaidback_JHandler ()
		{
			if (cb_setChannelsFetchIntervalLaidback_J == null)
				cb_setChannelsFetchIntervalLaidback_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetChannelsFetchIntervalLaidback_J);
			return cb_setChannelsFetchIntervalLaidback_J;
		}

		/// <summary>
		/// Java-to-managed bridge for the setter, carrying the new value as a 64-bit long.
		/// </summary>
		static void n_SetChannelsFetchIntervalLaidback_J (IntPtr jnienv, IntPtr native__this, long channelsFetchIntervalLaidback)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChannelsFetchIntervalLaidback = channelsFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Read and write go straight to the Java getter and setter; no value is cached on the
		/// managed side, so every read crosses JNI.
		/// </summary>
		public virtual unsafe long ChannelsFetchIntervalLaidback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getChannelsFetchIntervalLaidback' and count(parameter)=0]"
			[Register ("getChannelsFetchIntervalLaidback", "()J", "GetGetChannelsFetchIntervalLaidbackHandler")]
			get {
				// Method name and JNI signature used as the cache key in `_members`.
				const string __id = "getChannelsFetchIntervalLaidback.()J";
				try {
					// Virtual invocation with no arguments, returning a 64-bit value.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setChannelsFetchIntervalLaidback' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setChannelsFetchIntervalLaidback", "(J)V", "GetSetChannelsFetchIntervalLaidback_JHandler")]
			set {
				// The setter's key; its signature differs from the getter's, so the two are cached
				// separately.
				const string __id = "setChannelsFetchIntervalLaidback.(J)V";
				try {
					// One argument slot, released when the method returns.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Passes the value to the Java setter; nothing is returned.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the normal channels getter callback.
		/// </summary>
		static Delegate? cb_getChannelsFetchIntervalNormal;
#pragma warning disable 0169
		/// <summary>
		/// Creates the JNI delegate on the first request and returns the cached one on every later
		/// request.
		/// </summary>
		static Delegate GetGetChannelsFetchIntervalNormalHandler ()
		{
			if (cb_getChannelsFetchIntervalNormal == null)
				cb_getChannelsFetchIntervalNormal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetChannelsFetchIntervalNormal);
			return cb_getChannelsFetchIntervalNormal;
		}

		/// <summary>
		/// Invoked by Java for overriding managed subclasses; it reads the virtual property.
		/// </summary>
		static long n_GetChannelsFetchIntervalNormal (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer keeps ownership of the incoming reference with the caller.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ChannelsFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the normal channels setter callback.
		/// </summary>
		static Delegate? cb_setChannelsFetchIntervalNormal_J;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds and caches the setter callback delegate.
		/// </summary>
		static Delegate GetSetChannelsFetchIntervalNormal_JHandler ()
		{
			if (cb_setChannelsFetchIntervalNormal_J == null)
				cb_setChannelsFetchIntervalNormal_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetChannelsFetchIntervalNormal_J);
			return cb_setChannelsFetchIntervalNormal_J;
		}

		/// <summary>
		/// Receives the new 64-bit value from Java.
		/// </summary>
		static void n_SetChannelsFetchIntervalNormal_J (IntPtr jnienv, IntPtr native__this, long channelsFetchIntervalNormal)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChannelsFetchIntervalNormal = channelsFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Paired with the laidback variant above; each of the two is read and written through its
		/// own Java accessor.
		/// </summary>
		public virtual unsafe long ChannelsFetchIntervalNormal {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getChannelsFetchIntervalNormal' and count(parameter)=0]"
			[Register ("getChannelsFetchIntervalNormal", "()J", "GetGetChannelsFetchIntervalNormalHandler")]
			get {
				// Key combining the Java getter name and its `()J` signature.
				const string __id = "getChannelsFetchIntervalNormal.()J";
				try {
					// Reads the Java value through a virtual JNI call with no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setChannelsFetchIntervalNormal' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setChannelsFetchIntervalNormal", "(J)V", "GetSetChannelsFetchIntervalNormal_JHandler")]
			set {
				// Key for the Java setter with one `long` parameter.
				const string __id = "setChannelsFetchIntervalNormal.(J)V";
				try {
					// Single-slot argument buffer on the stack.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Virtual void call to the Java setter with the wrapped value.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the laidback FAQ getter callback.
		/// </summary>
		static Delegate? cb_getFaqFetchIntervalLaidback;
#pragma warning disable 0169
		/// <summary>
		/// Creates the callback delegate once and returns the cached instance afterwards.
		/// </summary>
		static Delegate GetGetFaqFetchIntervalLaidbackHandler ()
		{
			if (cb_getFaqFetchIntervalLaidback == null)
				cb_getFaqFetchIntervalLaidback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetFaqFetchIntervalLaidback);
			return cb_getFaqFetchIntervalLaidback;
		}

		/// <summary>
		/// Bridge from Java to the managed property getter.
		/// </summary>
		static long n_GetFaqFetchIntervalLaidback (IntPtr jnienv, IntPtr native__this)
		{
			// Looks up the managed peer without claiming the JNI reference.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FaqFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the laidback FAQ setter callback.
		/// </summary>
		static Delegate? cb_setFaqFetchIntervalLaidback_J;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate that Java uses to call `n_SetFaqFetchIntervalLaidback_J`.
		/// </summary>
		static Delegate GetSetFaqFetchIntervalLaidback_JHandler ()
		{
			if (cb_setFaqFetchIntervalLaidback_J == null)
				cb_setFaqFetchIntervalLaidback_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetFaqFetchIntervalLaidback_J);
			return cb_setFaqFetchIntervalLaidback_J;
		}

		/// <summary>
		/// Passes the value from Java into the managed property setter.
		/// </summary>
		static void n_SetFaqFetchIntervalLaidback_J (IntPtr jnienv, IntPtr native__this, long faqFetchIntervalLaidback)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FaqFetchIntervalLaidback = faqFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes the Java value directly; the managed object holds no copy of it.
		/// </summary>
		public virtual unsafe long FaqFetchIntervalLaidback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getFaqFetchIntervalLaidback' and count(parameter)=0]"
			[Register ("getFaqFetchIntervalLaidback", "()J", "GetGetFaqFetchIntervalLaidbackHandler")]
			get {
				// Lookup key; `J` stands for the Java `long` return type.
				const string __id = "getFaqFetchIntervalLaidback.()J";
				try {
					// No parameters, so the argument pointer is null.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setFaqFetchIntervalLaidback' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setFaqFetchIntervalLaidback", "(J)V", "GetSetFaqFetchIntervalLaidback_JHandler")]
			set {
				// Setter key; `V` marks the void return.
				const string __id = "setFaqFetchIntervalLaidback.(J)V";
				try {
					// Allocates room for the single argument on the stack.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Virtual call to the Java setter.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the normal FAQ getter callback.
		/// </summary>
		static Delegate? cb_getFaqFetchIntervalNormal;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request only.
		/// </summary>
		static Delegate GetGetFaqFetchIntervalNormalHandler ()
		{
			if (cb_getFaqFetchIntervalNormal == null)
				cb_getFaqFetchIntervalNormal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetFaqFetchIntervalNormal);
			return cb_getFaqFetchIntervalNormal;
		}

		/// <summary>
		/// Called by Java for overriding subclasses; it returns the property value.
		/// </summary>
		static long n_GetFaqFetchIntervalNormal (IntPtr jnienv, IntPtr native__this)
		{
			// Resolves the managed peer, leaving the JNI reference with the caller.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FaqFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the normal FAQ setter callback.
		/// </summary>
		static Delegate? cb_setFaqFetchIntervalNormal_J;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps the setter callback for JNI registration.
		/// </summary>
		static Delegate GetSetFaqFetchIntervalNormal_JHandler ()
		{
			if (cb_setFaqFetchIntervalNormal_J == null)
				cb_setFaqFetchIntervalNormal_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetFaqFetchIntervalNormal_J);
			return cb_setFaqFetchIntervalNormal_J;
		}

		/// <summary>
		/// Carries the value from Java into the managed setter.
		/// </summary>
		static void n_SetFaqFetchIntervalNormal_J (IntPtr jnienv, IntPtr native__this, long faqFetchIntervalNormal)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FaqFetchIntervalNormal = faqFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Counterpart of the laidback FAQ property, with its own Java getter and setter.
		/// </summary>
		public virtual unsafe long FaqFetchIntervalNormal {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getFaqFetchIntervalNormal' and count(parameter)=0]"
			[Register ("getFaqFetchIntervalNormal", "()J", "GetGetFaqFetchIntervalNormalHandler")]
			get {
				// Key for the Java getter with signature `()J`.
				const string __id = "getFaqFetchIntervalNormal.()J";
				try {
					// Virtual JNI call with no arguments returning a long.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setFaqFetchIntervalNormal' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setFaqFetchIntervalNormal", "(J)V", "GetSetFaqFetchIntervalNormal_JHandler")]
			set {
				// Key for the Java setter with signature `(J)V`.
				const string __id = "setFaqFetchIntervalNormal.(J)V";
				try {
					// One stack slot for the single long argument.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Forwards the value to Java; no result is read back.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the laidback message getter callback.
		/// </summary>
		static Delegate? cb_getMsgFetchIntervalLaidback;
#pragma warning disable 0169
		/// <summary>
		/// Creates the callback delegate lazily and then reuses it.
		/// </summary>
		static Delegate GetGetMsgFetchIntervalLaidbackHandler ()
		{
			if (cb_getMsgFetchIntervalLaidback == null)
				cb_getMsgFetchIntervalLaidback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetMsgFetchIntervalLaidback);
			return cb_getMsgFetchIntervalLaidback;
		}

		/// <summary>
		/// Bridge used when Java calls the getter on a managed subclass instance.
		/// </summary>
		static long n_GetMsgFetchIntervalLaidback (IntPtr jnienv, IntPtr native__this)
		{
			// Gets the managed peer without taking over the reference.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MsgFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the laidback message setter callback.
		/// </summary>
		static Delegate? cb_setMsgFetchIntervalLaidback_J;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the cached setter delegate, creating it on first use.
		/// </summary>
		static Delegate GetSetMsgFetchIntervalLaidback_JHandler ()
		{
			if (cb_setMsgFetchIntervalLaidback_J == null)
				cb_setMsgFetchIntervalLaidback_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetMsgFetchIntervalLaidback_J);
			return cb_setMsgFetchIntervalLaidback_J;
		}

		/// <summary>
		/// Receives the value from Java for the managed setter.
		/// </summary>
		static void n_SetMsgFetchIntervalLaidback_J (IntPtr jnienv, IntPtr native__this, long msgFetchIntervalLaidback)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MsgFetchIntervalLaidback = msgFetchIntervalLaidback;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same accessor pattern as the other interval properties, applied to the laidback message
		/// value.
		/// </summary>
		public virtual unsafe long MsgFetchIntervalLaidback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getMsgFetchIntervalLaidback' and count(parameter)=0]"
			[Register ("getMsgFetchIntervalLaidback", "()J", "GetGetMsgFetchIntervalLaidbackHandler")]
			get {
				// Name and signature key for the Java getter.
				const string __id = "getMsgFetchIntervalLaidback.()J";
				try {
					// Reads the value through a virtual call with no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setMsgFetchIntervalLaidback' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setMsgFetchIntervalLaidback", "(J)V", "GetSetMsgFetchIntervalLaidback_JHandler")]
			set {
				// Name and signature key for the Java setter.
				const string __id = "setMsgFetchIntervalLaidback.(J)V";
				try {
					// Argument buffer holding exactly one value.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Virtual void call passing the new value.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the normal message getter callback.
		/// </summary>
		static Delegate? cb_getMsgFetchIntervalNormal;
#pragma warning disable 0169
		/// <summary>
		/// Builds the getter delegate once on demand.
		/// </summary>
		static Delegate GetGetMsgFetchIntervalNormalHandler ()
		{
			if (cb_getMsgFetchIntervalNormal == null)
				cb_getMsgFetchIntervalNormal = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetMsgFetchIntervalNormal);
			return cb_getMsgFetchIntervalNormal;
		}

		/// <summary>
		/// Java-to-managed getter bridge.
		/// </summary>
		static long n_GetMsgFetchIntervalNormal (IntPtr jnienv, IntPtr native__this)
		{
			// Peer lookup that leaves the JNI reference with the caller.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MsgFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the normal message setter callback.
		/// </summary>
		static Delegate? cb_setMsgFetchIntervalNormal_J;
#pragma warning disable 0169
		/// <summary>
		/// Builds the setter delegate once on demand.
		/// </summary>
		static Delegate GetSetMsgFetchIntervalNormal_JHandler ()
		{
			if (cb_setMsgFetchIntervalNormal_J == null)
				cb_setMsgFetchIntervalNormal_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetMsgFetchIntervalNormal_J);
			return cb_setMsgFetchIntervalNormal_J;
		}

		/// <summary>
		/// Java-to-managed setter bridge with the 64-bit value.
		/// </summary>
		static void n_SetMsgFetchIntervalNormal_J (IntPtr jnienv, IntPtr native__this, long msgFetchIntervalNormal)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.MsgFetchIntervalNormal = msgFetchIntervalNormal;
		}
#pragma warning restore 0169

		/// <summary>
		/// Normal counterpart of the laidback message property.
		/// </summary>
		public virtual unsafe long MsgFetchIntervalNormal {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getMsgFetchIntervalNormal' and count(parameter)=0]"
			[Register ("getMsgFetchIntervalNormal", "()J", "GetGetMsgFetchIntervalNormalHandler")]
			get {
				// Key for the `()J` Java getter.
				const string __id = "getMsgFetchIntervalNormal.()J";
				try {
					// Virtual call returning the Java long.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setMsgFetchIntervalNormal' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setMsgFetchIntervalNormal", "(J)V", "GetSetMsgFetchIntervalNormal_JHandler")]
			set {
				// Key for the `(J)V` Java setter.
				const string __id = "setMsgFetchIntervalNormal.(J)V";
				try {
					// Single argument slot on the stack.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Sends the value to the Java setter.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the remote configuration getter callback.
		/// </summary>
		static Delegate? cb_getRemoteConfigFetchInterval;
#pragma warning disable 0169
		/// <summary>
		/// Creates and caches the getter callback delegate on first request.
		/// </summary>
		static Delegate GetGetRemoteConfigFetchIntervalHandler ()
		{
			if (cb_getRemoteConfigFetchInterval == null)
				cb_getRemoteConfigFetchInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetRemoteConfigFetchInterval);
			return cb_getRemoteConfigFetchInterval;
		}

		/// <summary>
		/// Java-to-managed bridge returning the property value.
		/// </summary>
		static long n_GetRemoteConfigFetchInterval (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer, so the reference is borrowed rather than owned.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.RemoteConfigFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the remote configuration setter callback.
		/// </summary>
		static Delegate? cb_setRemoteConfigFetchInterval_J;
#pragma warning disable 0169
		/// <summary>
		/// Creates and caches the setter callback delegate on first request.
		/// </summary>
		static Delegate GetSetRemoteConfigFetchInterval_JHandler ()
		{
			if (cb_setRemoteConfigFetchInterval_J == null)
				cb_setRemoteConfigFetchInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetRemoteConfigFetchInterval_J);
			return cb_setRemoteConfigFetchInterval_J;
		}

		/// <summary>
		/// Passes the new value from Java into the managed setter.
		/// </summary>
		static void n_SetRemoteConfigFetchInterval_J (IntPtr jnienv, IntPtr native__this, long remoteConfigFetchInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RemoteConfigFetchInterval = remoteConfigFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes go straight to the Java accessors on every access.
		/// </summary>
		public virtual unsafe long RemoteConfigFetchInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getRemoteConfigFetchInterval' and count(parameter)=0]"
			[Register ("getRemoteConfigFetchInterval", "()J", "GetGetRemoteConfigFetchIntervalHandler")]
			get {
				// Lookup key for the Java getter.
				const string __id = "getRemoteConfigFetchInterval.()J";
				try {
					// Virtual JNI read with no arguments.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setRemoteConfigFetchInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setRemoteConfigFetchInterval", "(J)V", "GetSetRemoteConfigFetchInterval_JHandler")]
			set {
				// Lookup key for the Java setter.
				const string __id = "setRemoteConfigFetchInterval.(J)V";
				try {
					// Stack buffer for the single long argument.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Virtual void call carrying the value.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the response-time getter callback.
		/// </summary>
		static Delegate? cb_getResponseTimeExpectationsFetchInterval;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the getter delegate and then reuses it.
		/// </summary>
		static Delegate GetGetResponseTimeExpectationsFetchIntervalHandler ()
		{
			if (cb_getResponseTimeExpectationsFetchInterval == null)
				cb_getResponseTimeExpectationsFetchInterval = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetResponseTimeExpectationsFetchInterval);
			return cb_getResponseTimeExpectationsFetchInterval;
		}

		/// <summary>
		/// Bridge that Java calls to read the property from a managed subclass.
		/// </summary>
		static long n_GetResponseTimeExpectationsFetchInterval (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer without taking the reference.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ResponseTimeExpectationsFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the response-time setter callback.
		/// </summary>
		static Delegate? cb_setResponseTimeExpectationsFetchInterval_J;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the setter delegate and then reuses it.
		/// </summary>
		static Delegate GetSetResponseTimeExpectationsFetchInterval_JHandler ()
		{
			if (cb_setResponseTimeExpectationsFetchInterval_J == null)
				cb_setResponseTimeExpectationsFetchInterval_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetResponseTimeExpectationsFetchInterval_J);
			return cb_setResponseTimeExpectationsFetchInterval_J;
		}

		/// <summary>
		/// Bridge that Java calls to write the property on a managed subclass.
		/// </summary>
		static void n_SetResponseTimeExpectationsFetchInterval_J (IntPtr jnienv, IntPtr native__this, long responseTimeExpectationsFetchInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals? __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.RefreshIntervals> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ResponseTimeExpectationsFetchInterval = responseTimeExpectationsFetchInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// The last of the nine interval properties, following the same get/set pattern.
		/// </summary>
		public virtual unsafe long ResponseTimeExpectationsFetchInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='getResponseTimeExpectationsFetchInterval' and count(parameter)=0]"
			[Register ("getResponseTimeExpectationsFetchInterval", "()J", "GetGetResponseTimeExpectationsFetchIntervalHandler")]
			get {
				// Key for the Java getter with a `long` result.
				const string __id = "getResponseTimeExpectationsFetchInterval.()J";
				try {
					// Virtual call with a null argument list.
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/method[@name='setResponseTimeExpectationsFetchInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setResponseTimeExpectationsFetchInterval", "(J)V", "GetSetResponseTimeExpectationsFetchInterval_JHandler")]
			set {
				// Key for the Java setter with one `long` parameter.
				const string __id = "setResponseTimeExpectationsFetchInterval.(J)V";
				try {
					// One argument slot, valid only during the call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					// Hands the value to the Java setter.
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='RefreshIntervals']/constructor[@name='RefreshIntervals' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe RefreshIntervals () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, this managed object is already bound to a Java instance,
			// so returning here keeps a second Java object from being created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// JNI signature of the Java constructor with no parameters.
			const string __id = "()V";
			// Passes the runtime type so that a managed subclass gets an instance of its own Java
			// class and not of this base Java class; the result is a local reference.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Takes over the local reference so the object holds its own reference from here on;
			// this must come before the finishing step, which needs `this` to have a handle.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction on the handle just set, using the same signature; the start,
			// set-handle and finish steps must run in this order.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Shared per-class table, keyed by the Java class name and this managed type, that every
		/// accessor and the constructor use to resolve and cache JNI class and method IDs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/RefreshIntervals", typeof (RefreshIntervals));
	}
}
