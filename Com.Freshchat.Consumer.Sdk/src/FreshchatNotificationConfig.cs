/*
 * Wraps a Java notification-settings object so C# code can read and change it through JNI. Each
 * getter and setter finds its Java method in the shared static _members table by a
 * "name.signature" key, invokes it on the Java object behind Handle, and converts the result.
 * Strings and Uri values become managed objects, while ints and bools pass straight through. Each
 * setter puts its single argument into a one-slot stack array and wraps the object the Java setter
 * returns, so settings can be chained. No setting is stored on the managed side, so the Java
 * instance must exist before any member is used.
 */
using System;

namespace Com.Freshchat.Consumer.Sdk {
	/// <java-name>com/freshchat/consumer/sdk/FreshchatNotificationConfig</java-name>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/FreshchatNotificationConfig", DoNotGenerateAcw=true)]
	public sealed class FreshchatNotificationConfig : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle for the bound Java class, read from _members; ThresholdClass returns
		/// the same handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base Java.Lang.Object this class's member table, so lookups made through
			// the base resolve against the right Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Java class handle that the base Java.Lang.Object machinery pairs with this wrapper;
			// ThresholdType below is the matching managed type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference instead of creating a Java object, and transfer says
		/// whether the wrapper takes over that reference. The runtime uses this constructor when
		/// GetObject below has to build a wrapper for a returned handle.
		/// </summary>
		internal FreshchatNotificationConfig (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe FreshchatNotificationConfig () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// The base call passed IntPtr.Zero, so Handle is normally still zero here. If a Java
			// peer is already attached, the method returns early rather than create a second Java
			// object and replace it.
			if (Handle != IntPtr.Zero)
				return;

			// Constructs the Java object through its no-argument constructor "()V". GetType() is
			// passed so the runtime knows which managed type the new peer belongs to.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the new local reference. This has to happen before
			// FinishCreateInstance, which works on this wrapper's Handle.
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// Completes construction for the "()V" signature now that the handle is set; the null
			// argument list matches the empty signature.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <java-name>getActivityToLaunchOnFinish</java-name>
		public unsafe string ActivityToLaunchOnFinish {
			[global::Android.Runtime.Register ("getActivityToLaunchOnFinish", "()Ljava/lang/String;", "")]
			get {
				// The Java call returns a local reference to a java.lang.String. GetString copies
				// it into a managed string and, because of TransferLocalRef, releases that local
				// reference.
				return global::Android.Runtime.JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getActivityToLaunchOnFinish.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>getImportance</java-name>
		public unsafe int Importance {
			[global::Android.Runtime.Register ("getImportance", "()I", "")]
			get {
				// The int is returned unchanged from Java. No range is enforced on the managed
				// side, so callers see whatever value the Java object holds.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getImportance.()I", this, null);
			}
		}

		/// <java-name>isNotificationInterceptionEnabled</java-name>
		public unsafe bool IsNotificationInterceptionEnabled {
			[global::Android.Runtime.Register ("isNotificationInterceptionEnabled", "()Z", "")]
			get {
				// The JNI boolean comes back as a C# bool with no further conversion;
				// IsNotificationSoundEnabled below works the same way.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isNotificationInterceptionEnabled.()Z", this, null);
			}
		}

		/// <java-name>isNotificationSoundEnabled</java-name>
		public unsafe bool IsNotificationSoundEnabled {
			[global::Android.Runtime.Register ("isNotificationSoundEnabled", "()Z", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isNotificationSoundEnabled.()Z", this, null);
			}
		}

		/// <java-name>getLargeIcon</java-name>
		public unsafe int LargeIcon {
			[global::Android.Runtime.Register ("getLargeIcon", "()I", "")]
			get {
				// The int is forwarded as is; the matching setter names its parameter
				// largeIconResId, but nothing here checks the value.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getLargeIcon.()I", this, null);
			}
		}

		/// <java-name>getNotificationSound</java-name>
		public unsafe global::Android.Net.Uri? NotificationSound {
			[global::Android.Runtime.Register ("getNotificationSound", "()Landroid/net/Uri;", "")]
			get {
				// Wraps the returned Uri reference as a managed peer and takes ownership of the
				// local reference. A null Java result yields null, which is why the property type
				// is nullable.
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getNotificationSound.()Landroid/net/Uri;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>getPriority</java-name>
		public unsafe int Priority {
			[global::Android.Runtime.Register ("getPriority", "()I", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getPriority.()I", this, null);
			}
		}

		/// <java-name>getSmallIcon</java-name>
		public unsafe int SmallIcon {
			[global::Android.Runtime.Register ("getSmallIcon", "()I", "")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getSmallIcon.()I", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='launchActivityOnFinish' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("launchActivityOnFinish", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? LaunchActivityOnFinish (string? fullyQualifiedActivityClassName)
		{
			// Creates a Java string holding the class name as a local reference, or IntPtr.Zero
			// for a null argument. The finally below releases it whether or not the Java call
			// throws.
			IntPtr native_fullyQualifiedActivityClassName = global::Android.Runtime.JNIEnv.NewString (fullyQualifiedActivityClassName);
			try {
				// Holds one slot, matching the single parameter in the signature. The array lives
				// on the stack only for the duration of this call.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_fullyQualifiedActivityClassName);
				// The key must match the Java name and signature exactly, because _members
				// resolves the Java method from it. The return type in the key is this config
				// class, which is what makes chaining possible.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("launchActivityOnFinish.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args);
				// Wraps the setter's return value and takes ownership of its local reference. A
				// chain of setter calls on one config relies on the Java setter returning a config
				// object.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs after the return value has been wrapped, so the argument string is released
				// only once Java is done with it.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_fullyQualifiedActivityClassName);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setImportance' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setImportance", "(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetImportance (int importance)
		{
			// An int needs no local reference, so unlike LaunchActivityOnFinish there is nothing
			// to release and no try/finally.
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (importance);
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setImportance.(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setLargeIcon' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setLargeIcon", "(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetLargeIcon (int largeIconResId)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (largeIconResId);
			// The resource id reaches Java unchanged; for example, 0 is passed as 0 with no check
			// on this side.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setLargeIcon.(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setNotificationInterceptionEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setNotificationInterceptionEnabled", "(Z)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetNotificationInterceptionEnabled (bool enable)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (enable);
			// The bool becomes a JNI boolean argument, and the result is wrapped the same way as
			// in the other setters.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setNotificationInterceptionEnabled.(Z)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setNotificationSound' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
		[global::Android.Runtime.Register ("setNotificationSound", "(Landroid/net/Uri;)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetNotificationSound (global::Android.Net.Uri? soundUri)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null soundUri is sent as IntPtr.Zero, which Java sees as null. Otherwise the
				// existing peer's Handle is passed without making a new reference, so there is
				// nothing to delete afterwards.
				__args [0] = new global::Java.Interop.JniArgumentValue (soundUri == null ? IntPtr.Zero : ((global::Java.Lang.Object) soundUri).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("setNotificationSound.(Landroid/net/Uri;)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps soundUri reachable until the Java call has finished. Without this, the
				// garbage collector could collect the peer and release the handle that was just
				// passed to Java.
				global::System.GC.KeepAlive (soundUri);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setNotificationSoundEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setNotificationSoundEnabled", "(Z)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetNotificationSoundEnabled (bool enableSound)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (enableSound);
			// Follows the same pattern as SetNotificationInterceptionEnabled; only the Java method
			// key differs.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setNotificationSoundEnabled.(Z)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setPriority' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setPriority", "(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetPriority (int priority)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (priority);
			// The priority int is forwarded unchanged, and the value Importance or Priority later
			// reads is whatever Java stored.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setPriority.(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatNotificationConfig']/method[@name='setSmallIcon' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setSmallIcon", "(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig? SetSmallIcon (int smallIconResId)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (smallIconResId);
			// The resource id is passed unchanged and the returned config is wrapped for chaining.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig> (_members.InstanceMethods.InvokeAbstractObjectMethod ("setSmallIcon.(I)Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;", this, __args).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// A single table per class, shared by every instance. It maps each "name.signature" key
		/// above to a Java method and also backs class_ref, ThresholdClass and ThresholdType. Its
		/// Java class path must therefore match the Register attribute on the class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/freshchat/consumer/sdk/FreshchatNotificationConfig", typeof (FreshchatNotificationConfig));
	}
}
