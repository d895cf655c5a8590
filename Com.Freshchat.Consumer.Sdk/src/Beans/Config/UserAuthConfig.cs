/*
 * Wraps a Java configuration object that holds a long, AuthTimeOutInterval, and two flags,
 * JwtAuthEnabled and StrictModeEnabled, as .NET properties. Each getter and setter calls the
 * matching Java method by name and JNI signature through the shared _members table. Each accessor
 * also has a static n_ callback and a delegate built on first use, both named in its Register
 * attribute. The runtime binds these when a managed subclass overrides the property, so Java calls
 * reach the override. The public constructor creates a Java object only if no handle is set yet.
 */
using System;
using System.Runtime.CompilerServices;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/UserAuthConfig", DoNotGenerateAcw=true)]
	public partial class UserAuthConfig : global::Java.Lang.Object {
		/// <summary>
		/// Raw JNI class handle taken from the peer table; it is static, so every instance shares
		/// it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:'type' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in call to target method. The parameter of method has the following annotations: 'DynamicallyAccessedMemberTypes.All'", Justification="TypeManager Registrations should be present for all reachable JNI types")]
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

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:'target' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in call to target method. The return value of method 'Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig.ThresholdType.get' does not have matching annotations. The source value must declare at least the same requirements as those declared on the target location it is assigned to.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java UserAuthConfig; transfer decides whether this wrapper takes over
		/// the reference it is given.
		/// </summary>
		protected UserAuthConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe UserAuthConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is nonzero when the Java side created the object first, so a second Java
			// object must not be made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// Gets the Java object for the runtime type, which may be a managed subclass, and
				// binds it to this wrapper before FinishCreateInstance runs the no-argument ()V
				// constructor.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the getter's native entry point; it stays null until
		/// GetGetAuthTimeOutIntervalHandler first runs.
		/// </summary>
		static Delegate cb_getAuthTimeOutInterval;
#pragma warning disable 0169
		/// <summary>
		/// Returns the delegate the runtime registers for the Java getter, building it on the first
		/// call only. _JniMarshal_PP_J fixes its shape as JNI environment, receiver and a long
		/// result. JNINativeWrapper.CreateDelegate wraps n_GetAuthTimeOutInterval so that a .NET
		/// exception thrown inside it is turned into a Java exception instead of crossing JNI
		/// unhandled.
		/// </summary>
		static Delegate GetGetAuthTimeOutIntervalHandler ()
		{
			if (cb_getAuthTimeOutInterval == null)
				cb_getAuthTimeOutInterval = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetAuthTimeOutInterval);
			return cb_getAuthTimeOutInterval;
		}

		/// <summary>
		/// Java reaches this through the registered native method. It finds the managed peer for
		/// native__this without taking ownership, because that reference belongs to the JNI call,
		/// and then reads the virtual property so that a managed override supplies the value.
		/// </summary>
		static long n_GetAuthTimeOutInterval (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.AuthTimeOutInterval;
		}
#pragma warning restore 0169

		static Delegate cb_setAuthTimeOutInterval_J;
#pragma warning disable 0169
		static Delegate GetSetAuthTimeOutInterval_JHandler ()
		{
			if (cb_setAuthTimeOutInterval_J == null)
				cb_setAuthTimeOutInterval_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetAuthTimeOutInterval_J);
			return cb_setAuthTimeOutInterval_J;
		}

		/// <summary>
		/// Setter counterpart: the Java long arrives as a C# long and is assigned through the
		/// virtual property, so an override's setter runs.
		/// </summary>
		static void n_SetAuthTimeOutInterval_J (IntPtr jnienv, IntPtr native__this, long authTimeOutInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.AuthTimeOutInterval = authTimeOutInterval;
		}
#pragma warning restore 0169

		/// <summary>
		/// Nothing is stored on the .NET side: each get and set is a JNI call into the Java object,
		/// so the value seen is whatever the Java getter returns at that moment.
		/// </summary>
		public virtual unsafe long AuthTimeOutInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='getAuthTimeOutInterval' and count(parameter)=0]"
			[Register ("getAuthTimeOutInterval", "()J", "GetGetAuthTimeOutIntervalHandler")]
			get {
				// The lookup key is the method name plus its JNI signature, where ()J means no
				// arguments and a long result; it must match the Java method exactly or the lookup
				// fails.
				const string __id = "getAuthTimeOutInterval.()J";


			
			try {
				// This is a virtual JNI call, so a Java subclass that overrides
				// getAuthTimeOutInterval has its override run.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			} finally {
			}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='setAuthTimeOutInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setAuthTimeOutInterval", "(J)V", "GetSetAuthTimeOutInterval_JHandler")]
			set {
				const string __id = "setAuthTimeOutInterval.(J)V";


			
			try {
				// A single argument slot on the stack, because (J)V expects one long; the pointer
				// is valid only until this accessor returns.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
			}
		}

		static Delegate cb_isJwtAuthEnabled;
#pragma warning disable 0169
		static Delegate GetIsJwtAuthEnabledHandler ()
		{
			if (cb_isJwtAuthEnabled == null)
				cb_isJwtAuthEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsJwtAuthEnabled);
			return cb_isJwtAuthEnabled;
		}

		/// <summary>
		/// Follows the same path as n_GetAuthTimeOutInterval but for a Java boolean, which
		/// _JniMarshal_PP_Z maps to bool.
		/// </summary>
		static bool n_IsJwtAuthEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.JwtAuthEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_setJwtAuthEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetJwtAuthEnabled_ZHandler ()
		{
			if (cb_setJwtAuthEnabled_Z == null)
				cb_setJwtAuthEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetJwtAuthEnabled_Z);
			return cb_setJwtAuthEnabled_Z;
		}

		static void n_SetJwtAuthEnabled_Z (IntPtr jnienv, IntPtr native__this, bool jwtAuthEnabled)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.JwtAuthEnabled = jwtAuthEnabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// isJwtAuthEnabled and setJwtAuthEnabled are paired into one property, and the getter's is
		/// prefix is dropped from the property name.
		/// </summary>
		public virtual unsafe bool JwtAuthEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='isJwtAuthEnabled' and count(parameter)=0]"
			[Register ("isJwtAuthEnabled", "()Z", "GetIsJwtAuthEnabledHandler")]
			get {
				const string __id = "isJwtAuthEnabled.()Z";


			
			try {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			} finally {
			}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='setJwtAuthEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setJwtAuthEnabled", "(Z)V", "GetSetJwtAuthEnabled_ZHandler")]
			set {
				const string __id = "setJwtAuthEnabled.(Z)V";


			
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
			}
		}

		static Delegate cb_isStrictModeEnabled;
#pragma warning disable 0169
		static Delegate GetIsStrictModeEnabledHandler ()
		{
			if (cb_isStrictModeEnabled == null)
				cb_isStrictModeEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsStrictModeEnabled);
			return cb_isStrictModeEnabled;
		}

		static bool n_IsStrictModeEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.StrictModeEnabled;
		}
#pragma warning restore 0169

		static Delegate cb_setStrictModeEnabled_Z;
#pragma warning disable 0169
		static Delegate GetSetStrictModeEnabled_ZHandler ()
		{
			if (cb_setStrictModeEnabled_Z == null)
				cb_setStrictModeEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetStrictModeEnabled_Z);
			return cb_setStrictModeEnabled_Z;
		}

		static void n_SetStrictModeEnabled_Z (IntPtr jnienv, IntPtr native__this, bool strictModeEnabled)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.UserAuthConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StrictModeEnabled = strictModeEnabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// The third property has the same layout: isStrictModeEnabled ()Z and setStrictModeEnabled
		/// (Z)V are each bound by the id strings below.
		/// </summary>
		public virtual unsafe bool StrictModeEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='isStrictModeEnabled' and count(parameter)=0]"
			[Register ("isStrictModeEnabled", "()Z", "GetIsStrictModeEnabledHandler")]
			get {
				const string __id = "isStrictModeEnabled.()Z";


			
			try {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			} finally {
			}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='UserAuthConfig']/method[@name='setStrictModeEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setStrictModeEnabled", "(Z)V", "GetSetStrictModeEnabled_ZHandler")]
			set {
				const string __id = "setStrictModeEnabled.(Z)V";


			
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The stack slot passes the bool as the single Java boolean that the Z parameter
				// expects.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
			}
		}

		/// <summary>
		/// Per-type table for the Java class
		/// com/freshchat/consumer/sdk/beans/config/UserAuthConfig. The static initializer sets it
		/// before any member uses it, and every JNI lookup in this class goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/UserAuthConfig", typeof (UserAuthConfig));
	}
}
