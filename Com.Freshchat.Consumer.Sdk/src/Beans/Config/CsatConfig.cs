/*
 * Gives C# access to the Java CsatConfig object. The expiry interval is a long property, and the
 * auto-expire flag is a separate reader and setter. Every member forwards over JNI to the Java
 * method named in its Register attribute, so no value is kept in the wrapper. Calls from C# go
 * through _members. Calls that Java makes on an object backed by a managed subclass come back
 * through the static n_ callbacks, whose delegates the Get...Handler connectors create once and
 * cache.
 */
using Android.Runtime;
using System;
using System.Diagnostics;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/CsatConfig", DoNotGenerateAcw=true)]
	public class CsatConfig : global::Java.Lang.Object
	{
		/// <summary>
		/// JNI lookups for CsatConfig, keyed by "name.signature" strings such as
		/// "getCsatExpiryInterval.()J".
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/CsatConfig", typeof (CsatConfig));

		/// <summary>
		/// Callback delegates, each null until its connector first runs and then reused.
		/// </summary>
		static Delegate? cb_getCsatExpiryInterval;
		static Delegate? cb_setCsatExpiryInterval_J;
		static Delegate? cb_doesCsatAutoExpire;
		static Delegate? cb_setCsatAutoExpire_Z;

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
		/// Wraps an existing Java CsatConfig. transfer decides who owns the given reference.
		/// </summary>
		protected CsatConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']/constructor[@name='CsatConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CsatConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound to this instance, so no second
			// Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() picks the Java class to instantiate, so a managed subclass gets its own
			// Java-side class. The handle is then bound before the Java constructor runs.
			global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (peerReference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Connector for getCsatExpiryInterval. _JniMarshal_PP_J returns a long.
		/// </summary>
		static Delegate GetGetCsatExpiryIntervalHandler ()
		{
			if (cb_getCsatExpiryInterval == null)
				cb_getCsatExpiryInterval = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetCsatExpiryInterval);
			return cb_getCsatExpiryInterval;
		}

		/// <summary>
		/// Java enters here for managed subclasses, and the value comes from the possibly
		/// overridden managed property.
		/// </summary>
		static long n_GetCsatExpiryInterval (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CsatExpiryInterval;
		}

		static Delegate GetSetCsatExpiryInterval_JHandler ()
		{
			if (cb_setCsatExpiryInterval_J == null)
				cb_setCsatExpiryInterval_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetCsatExpiryInterval_J);
			return cb_setCsatExpiryInterval_J;
		}

		static void n_SetCsatExpiryInterval_J (IntPtr jnienv, IntPtr native__this, long csatExpiryInterval)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CsatExpiryInterval = csatExpiryInterval;
		}

		/// <summary>
		/// Each read calls getCsatExpiryInterval on the Java object, and each write calls
		/// setCsatExpiryInterval. A C# long carries the full 64-bit Java long.
		/// </summary>
		public virtual unsafe long CsatExpiryInterval {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']/method[@name='getCsatExpiryInterval' and count(parameter)=0]"
			[Register ("getCsatExpiryInterval", "()J", "GetGetCsatExpiryIntervalHandler")]
			get {
				// ()J means no arguments and a long result.
				const string __id = "getCsatExpiryInterval.()J";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']/method[@name='setCsatExpiryInterval' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setCsatExpiryInterval", "(J)V", "GetSetCsatExpiryInterval_JHandler")]
			set {
				// (J)V means one long argument and a void result. The argument sits in a single
				// stack slot.
				const string __id = "setCsatExpiryInterval.(J)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Connector for the auto-expire reader. _JniMarshal_PP_Z returns a boolean.
		/// </summary>
		static Delegate GetDoesCsatAutoExpireHandler ()
		{
			if (cb_doesCsatAutoExpire == null)
				cb_doesCsatAutoExpire = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_DoesCsatAutoExpire);
			return cb_doesCsatAutoExpire;
		}

		static bool n_DoesCsatAutoExpire (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DoesCsatAutoExpire ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']/method[@name='doesCsatAutoExpire' and count(parameter)=0]"
		[Register ("doesCsatAutoExpire", "()Z", "GetDoesCsatAutoExpireHandler")]
		public virtual unsafe bool DoesCsatAutoExpire ()
		{
			// ()Z means no arguments and a boolean result.
			const string __id = "doesCsatAutoExpire.()Z";
			try {
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				return __rm;
			} finally {
			}
		}

		/// <summary>
		/// Connector for the auto-expire setter, which takes a boolean (Z) and returns void.
		/// </summary>
		static Delegate GetSetCsatAutoExpire_ZHandler ()
		{
			if (cb_setCsatAutoExpire_Z == null)
				cb_setCsatAutoExpire_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetCsatAutoExpire_Z);
			return cb_setCsatAutoExpire_Z;
		}

		/// <summary>
		/// The Java caller's reference to this is wrapped with DoNotTransfer, and the flag goes to
		/// the managed method so an override sees it.
		/// </summary>
		static void n_SetCsatAutoExpire_Z (IntPtr jnienv, IntPtr native__this, bool csatAutoExpire)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.CsatConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetCsatAutoExpire (csatAutoExpire);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='CsatConfig']/method[@name='setCsatAutoExpire' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setCsatAutoExpire", "(Z)V", "GetSetCsatAutoExpire_ZHandler")]
		public virtual unsafe void SetCsatAutoExpire (bool csatAutoExpire)
		{
			// (Z)V means one boolean argument and a void result.
			const string __id = "setCsatAutoExpire.(Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (csatAutoExpire);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

	}
}
