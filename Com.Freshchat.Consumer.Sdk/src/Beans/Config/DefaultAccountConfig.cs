/*
 * Wraps the Java DefaultAccountConfig, a subclass of AccountConfig, adding a static default FAQ
 * API version and a no-argument constructor; everything else comes from AccountConfig. The
 * constructor and the static field read both use this class's own _members, so the Java class
 * named there is the one created and queried.
 */
using Android.Runtime;
using System;
using System.Diagnostics;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='DefaultAccountConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/DefaultAccountConfig", DoNotGenerateAcw=true)]
	public class DefaultAccountConfig : global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig
	{
		/// <summary>
		/// Lookups for DefaultAccountConfig. They hide those of AccountConfig for members declared
		/// in this class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/DefaultAccountConfig", typeof (DefaultAccountConfig));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='DefaultAccountConfig']/field[@name='DEFAULT_FAQ_API_VERSION']"
		[Register ("DEFAULT_FAQ_API_VERSION")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion DefaultFaqApiVersion {
			get {
				// Reads the Java static field DEFAULT_FAQ_API_VERSION on every access, so nothing
				// is cached on the managed side. The field's type is the nested
				// AccountConfig$FAQAPIVersion, written with $ as JNI names nested classes.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (_members.StaticFields.GetObjectValue ("DEFAULT_FAQ_API_VERSION.Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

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
		/// Wraps an existing Java object and passes the reference and its ownership on to the
		/// AccountConfig constructor.
		/// </summary>
		protected DefaultAccountConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='DefaultAccountConfig']/constructor[@name='DefaultAccountConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe DefaultAccountConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java object is already bound to this instance, so a second one
			// is not created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() lets a managed subclass get its own Java-side class. ()V selects the
			// constructor that takes no arguments.
			global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (peerReference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
