/*
 * Wraps a Java account-configuration object and its nested Java enum so managed code can read and
 * set the FAQ API version through JNI. Each managed member forwards to the matching Java method or
 * field through a static JniPeerMembers table, keyed by JNI name-and-signature strings. The static
 * handler and n_ methods run the opposite way: Java calls them to reach managed overrides. The
 * enum's constants are not stored here; they are fetched from the Java static fields on every
 * access.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/AccountConfig", DoNotGenerateAcw=true)]
	public class AccountConfig : global::Java.Lang.Object
	{

		/// <summary>
		/// Reads and writes the Java-side field through its getter and setter. No managed copy is
		/// kept, so every access crosses JNI.
		/// </summary>
		public unsafe virtual global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion FcFaqApiVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig']/method[@name='getFcFaqApiVersion' and count(parameter)=0]"
			[Register ("getFcFaqApiVersion", "()Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;", "GetGetFcFaqApiVersionHandler")]
			get {
				const string __id = "getFcFaqApiVersion.()Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;";
				// Virtual dispatch means a Java subclass's getter override is honoured; the result
				// is a raw local JNI reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands the local reference to the wrapper, which releases it. A
				// Java null yields a null managed value.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFcFaqApiVersion", "(Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;)V", "GetSetFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_Handler")]
			set {
				const string __id = "setFcFaqApiVersion.(Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null managed value is passed to Java as a zero handle, which Java sees as
					// null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the wrapper reachable until the JNI call returns, so its Java
					// reference cannot be released mid-call.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Per-class lookup table shared by every instance; the getter, setter, constructor and
		/// class_ref all resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/AccountConfig", typeof (AccountConfig));

		/// <summary>
		/// Handle of the Java class object itself, not of any instance.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, this lets the invocation helpers tell an exact instance
			// of this class from a managed subclass and choose virtual or non-virtual calls.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer states whether the
		/// wrapper takes ownership of the reference.
		/// </summary>
		protected AccountConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig']/constructor[@name='AccountConfig' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AccountConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java object exists before this constructor runs, so
			// creating a second one must be skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing the runtime type lets a managed subclass get an instance of its own Java
			// counterpart class rather than of this one.
			var __result = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be bound before FinishCreateInstance, which runs the Java
			// no-argument constructor on that instance.
			SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached delegate built on first request and reused afterwards.
		/// </summary>
		static Delegate cb_getFcFaqApiVersion;
#pragma warning disable 0169
		/// <summary>
		/// Supplies the callback Java invokes when a managed subclass overrides the getter; the
		/// delegate is created once and cached in cb_getFcFaqApiVersion.
		/// </summary>
		static Delegate GetGetFcFaqApiVersionHandler ()
		{
			if (cb_getFcFaqApiVersion == null)
				cb_getFcFaqApiVersion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFcFaqApiVersion);
			return cb_getFcFaqApiVersion;
		}

		static IntPtr n_GetFcFaqApiVersion (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the Java caller and stays valid only
			// for this call.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Goes through the virtual property, so a managed override runs. The wrapper is then
			// turned into a fresh local reference that Java takes over.
			return JNIEnv.ToLocalJniHandle (__this.FcFaqApiVersion);
		}
#pragma warning restore 0169

		static Delegate cb_setFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_;
#pragma warning disable 0169
		/// <summary>
		/// Setter counterpart of GetGetFcFaqApiVersionHandler, caching its delegate the same way.
		/// </summary>
		static Delegate GetSetFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_Handler ()
		{
			if (cb_setFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_ == null)
				cb_setFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_);
			return cb_setFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_;
		}

		static void n_SetFcFaqApiVersion_Lcom_freshchat_consumer_sdk_beans_config_AccountConfig_FAQAPIVersion_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fcFaqApiVersion)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument reference is borrowed from the Java caller, so ownership is not taken.
			global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion value = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (native_fcFaqApiVersion, JniHandleOwnership.DoNotTransfer)!;
			// Assigning through the property reaches any managed override, or else calls back into
			// Java's setter.
			__this.FcFaqApiVersion = value;
		}
#pragma warning restore 0169

		// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']"
		[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion", DoNotGenerateAcw=true)]
		public sealed class FAQAPIVersion : global::Java.Lang.Enum
		{

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/field[@name='KBASE_SERVICE']"
			[Register ("KBASE_SERVICE")]
			public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion KbaseService {
				get {
					// Reads the Java enum constant each time the property is read; the returned
					// local reference is handed to the wrapper.
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (_members.StaticFields.GetObjectValue ("KBASE_SERVICE.Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/field[@name='STANDALONE']"
			[Register ("STANDALONE")]
			public static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion Standalone {
				get {
					// Looked up on every read, the same as KbaseService.
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (_members.StaticFields.GetObjectValue ("STANDALONE.Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Handle of the Java enum class, resolved through this nested class's own member table
			/// rather than the outer one.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Separate from the outer class's table because the Java enum is its own class with
			/// its own fields and methods.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion", typeof (FAQAPIVersion));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Only wraps existing Java constants. No public constructor exists, since Java enum
			/// values cannot be created from outside the enum.
			/// </summary>
			internal FAQAPIVersion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/method[@name='asInt' and count(parameter)=0]"
			[Register ("asInt", "()I", "")]
			public unsafe int AsInt ()
			{
				const string __id = "asInt.()I";
				// The numeric code is computed entirely on the Java side and returned unchanged.
				var __rm = _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
				return __rm;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/method[@name='fromInt' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("fromInt", "(I)Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;", "")]
			public unsafe static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion FromInt (int code)
			{
				const string __id = "fromInt.(I)Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (code);
				// A static Java call; the mapping from code to constant and the result for an
				// unrecognised code are decided in Java.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;", "")]
			public unsafe static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion ValueOf (string name)
			{
				// Creates a Java string as a local reference, which this method owns and must
				// free.
				IntPtr native_name = JNIEnv.NewString (name);
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					// As with Java Enum.valueOf, a name that matches no constant exactly makes the
					// Java call throw.
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs even when the Java call throws, so the string's local reference is
					// never leaked.
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.config']/class[@name='AccountConfig.FAQAPIVersion']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;", "")]
			public unsafe static global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion[] Values ()
			{
				const string __id = "values.()[Lcom/freshchat/consumer/sdk/beans/config/AccountConfig$FAQAPIVersion;";
				// Java's values() returns a new array on each call.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies the Java array into a managed array of wrappers and releases the array's
				// local reference; changing the managed array does not touch Java.
				return (global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Beans.Config.AccountConfig.FAQAPIVersion));
			}
		}
	}
}
