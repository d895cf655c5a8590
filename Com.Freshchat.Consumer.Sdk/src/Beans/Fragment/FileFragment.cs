/*
 * Wraps a Java message-fragment object so managed code can read and write its file metadata: four
 * string values and one long size. Each property getter or setter calls the matching Java method
 * through JNI using the shared static `_members` table. For every accessor there is also a static
 * `n_` callback and a lazily built delegate, so Java can call back into a managed subclass that
 * overrides the property. The public constructor creates the Java object in three steps that must
 * run in order: start creation, attach the handle, finish creation.
 */
using System;
using System.ComponentModel;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment {
	/// <summary>
	/// `DoNotGenerateAcw=true` tells the build not to generate a Java wrapper class for this type,
	/// because the Java class named here already exists in the bound library.
	/// </summary>
	[Register ("com/freshchat/consumer/sdk/beans/fragment/FileFragment", DoNotGenerateAcw=true)]
	public class FileFragment : Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment {
		/// <summary>
		/// Returns the JNI class handle for the Java FileFragment class, taken from the shared
		/// `_members` table rather than looked up again.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returns this type's own member table, so base-class code resolves Java methods
			// against FileFragment instead of MessageFragment.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Together with `ThresholdType`, reports this binding's own Java class and managed
			// type. The runtime compares these against an instance's actual type when deciding how
			// to dispatch calls.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Built once per type from the JNI class name and the managed type. Every constructor,
		/// getter and setter below finds its Java member here by a "name.signature" string, so each
		/// string must match the Java method exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/FileFragment", typeof (FileFragment));

		/// <summary>
		/// Wraps a Java object that already exists; `transfer` states whether this wrapper takes
		/// over the given JNI reference or leaves it with the caller.
		/// </summary>
		protected FileFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe FileFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passes `IntPtr.Zero`, so a nonzero handle here means the peer was
			// already bound to a Java object during base construction, and creating a second one
			// must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			// Passes the runtime type rather than `FileFragment`, so a managed subclass gets its
			// own Java counterpart created with the no-argument `()V` constructor.
			JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			// The local reference from creation is handed to `SetHandle`, which takes ownership of
			// it. The peer is attached before `FinishCreateInstance` runs.
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for Java's `getFileExtension` callback; stays null until the handler
		/// below is first requested.
		/// </summary>
		static Delegate? cb_getFileExtension;
		/// <summary>
		/// Named in the getter's `Register` attribute. The runtime calls it when registering native
		/// methods for a managed subclass, and it builds the wrapped delegate only on the first
		/// call.
		/// </summary>
		static Delegate GetGetFileExtensionHandler ()
		{
			if (cb_getFileExtension == null)
				cb_getFileExtension = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFileExtension);
			return cb_getFileExtension;
		}

		/// <summary>
		/// Entry point when Java calls `getFileExtension` on an object backed by managed code. It
		/// looks up the managed peer without taking the `this` reference, reads the property (which
		/// may be overridden), and returns a new Java string reference to Java.
		/// </summary>
		static IntPtr n_GetFileExtension (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FileExtension);
		}

		static Delegate? cb_setFileExtension_Ljava_lang_String_;
		static Delegate GetSetFileExtension_Ljava_lang_String_Handler ()
		{
			if (cb_setFileExtension_Ljava_lang_String_ == null)
				cb_setFileExtension_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFileExtension_Ljava_lang_String_);
			return cb_setFileExtension_Ljava_lang_String_;
		}

		static void n_SetFileExtension_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fileExtension)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Converts the incoming Java string without taking ownership, since the reference
			// belongs to the Java caller; then routes the value through the managed setter.
			var fileExtension = JNIEnv.GetString (native_fileExtension, JniHandleOwnership.DoNotTransfer)!;
			__this.FileExtension = fileExtension;
		}

		public virtual unsafe string? FileExtension {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='getFileExtension' and count(parameter)=0]"
			[Register ("getFileExtension", "()Ljava/lang/String;", "GetGetFileExtensionHandler")]
			get {
				// Calls Java's `getFileExtension` virtually. `TransferLocalRef` lets the
				// conversion release the returned local reference once it has been copied into a
				// .NET string.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFileExtension.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='setFileExtension' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setFileExtension", "(Ljava/lang/String;)V", "GetSetFileExtension_Ljava_lang_String_Handler")]
			set {
				// The Java string made here is a local reference owned by this setter, so it is
				// deleted in `finally`; it is released even when the Java call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// One stack-allocated argument slot holds the string handle for the
					// `(Ljava/lang/String;)V` call.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setFileExtension.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getFileHash;
		/// <summary>
		/// Builds the callback delegate for `getFileHash` on first request; it follows the same
		/// pattern as the file-extension handler.
		/// </summary>
		static Delegate GetGetFileHashHandler ()
		{
			if (cb_getFileHash == null)
				cb_getFileHash = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFileHash);
			return cb_getFileHash;
		}

		/// <summary>
		/// Java-to-managed bridge for `getFileHash`: it returns the managed value as a new Java
		/// string reference.
		/// </summary>
		static IntPtr n_GetFileHash (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FileHash);
		}

		static Delegate? cb_setFileHash_Ljava_lang_String_;
		static Delegate GetSetFileHash_Ljava_lang_String_Handler ()
		{
			if (cb_setFileHash_Ljava_lang_String_ == null)
				cb_setFileHash_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFileHash_Ljava_lang_String_);
			return cb_setFileHash_Ljava_lang_String_;
		}

		static void n_SetFileHash_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fileHash)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java caller keeps ownership of `native_fileHash`; only a managed copy of the
			// string is passed to the setter.
			var fileHash = JNIEnv.GetString (native_fileHash, JniHandleOwnership.DoNotTransfer)!;
			__this.FileHash = fileHash;
		}

		public virtual unsafe string? FileHash {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='getFileHash' and count(parameter)=0]"
			[Register ("getFileHash", "()Ljava/lang/String;", "GetGetFileHashHandler")]
			get {
				// Reads the hash through Java's `getFileHash`; the returned local reference is
				// released during conversion.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFileHash.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='setFileHash' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setFileHash", "(Ljava/lang/String;)V", "GetSetFileHash_Ljava_lang_String_Handler")]
			set {
				// Creates and frees the Java string the same way as the `FileExtension` setter,
				// with deletion in `finally`.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setFileHash.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		static Delegate? cb_getFileName;
		static Delegate GetGetFileNameHandler ()
		{
			if (cb_getFileName == null)
				cb_getFileName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFileName);
			return cb_getFileName;
		}

		/// <summary>
		/// Java-to-managed bridge for `getFileName`, returning a fresh Java string reference.
		/// </summary>
		static IntPtr n_GetFileName (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FileName);
		}

		static Delegate? cb_setFileName_Ljava_lang_String_;
		static Delegate GetSetFileName_Ljava_lang_String_Handler ()
		{
			if (cb_setFileName_Ljava_lang_String_ == null)
				cb_setFileName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFileName_Ljava_lang_String_);
			return cb_setFileName_Ljava_lang_String_;
		}

		static void n_SetFileName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fileName)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var fileName = JNIEnv.GetString (native_fileName, JniHandleOwnership.DoNotTransfer)!;
			__this.FileName = fileName;
		}

		public virtual unsafe string? FileName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='getFileName' and count(parameter)=0]"
			[Register ("getFileName", "()Ljava/lang/String;", "GetGetFileNameHandler")]
			get {
				// Reads Java's `getFileName`; the result is nullable, since the Java method may
				// return null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFileName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='setFileName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setFileName", "(Ljava/lang/String;)V", "GetSetFileName_Ljava_lang_String_Handler")]
			set {
				// The temporary Java string is always freed after `setFileName` runs, even if that
				// call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setFileName.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Uses the `_JniMarshal_PP_J` shape because the Java getter returns a `long` (`J`), unlike
		/// the string getters.
		/// </summary>
		static Delegate? cb_getFileSize;
		static Delegate GetGetFileSizeHandler ()
		{
			if (cb_getFileSize == null)
				cb_getFileSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetFileSize);
			return cb_getFileSize;
		}

		/// <summary>
		/// A `long` passes across JNI as a plain value, so no string is created and there is no
		/// reference to free.
		/// </summary>
		static long n_GetFileSize (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FileSize;
		}

		static Delegate? cb_setFileSize_J;
		static Delegate GetSetFileSize_JHandler ()
		{
			if (cb_setFileSize_J == null)
				cb_setFileSize_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetFileSize_J);
			return cb_setFileSize_J;
		}

		/// <summary>
		/// Receives the size as a raw `long` from Java and assigns it directly to the managed
		/// property.
		/// </summary>
		static void n_SetFileSize_J (IntPtr jnienv, IntPtr native__this, long fileSize)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FileSize = fileSize;
		}

		public virtual unsafe long FileSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='getFileSize' and count(parameter)=0]"
			[Register ("getFileSize", "()J", "GetGetFileSizeHandler")]
			get {
				// Invokes `getFileSize.()J`, which returns the 64-bit value directly without
				// wrapping.
				return _members.InstanceMethods.InvokeVirtualInt64Method ("getFileSize.()J", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='setFileSize' and count(parameter)=1 and parameter[1][@type='long']]"
			[Register ("setFileSize", "(J)V", "GetSetFileSize_JHandler")]
			set {
				// No `try`/`finally` is needed here because a primitive argument creates no JNI
				// reference that must be deleted.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFileSize.(J)V", this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for `getFileuri`; the lowercase "uri" follows the Java method name
		/// `getFileuri` exactly.
		/// </summary>
		static Delegate? cb_getFileuri;
		static Delegate GetGetFileuriHandler ()
		{
			if (cb_getFileuri == null)
				cb_getFileuri = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFileuri);
			return cb_getFileuri;
		}

		/// <summary>
		/// Java-to-managed bridge for `getFileuri`, returning the managed value as a new Java
		/// string.
		/// </summary>
		static IntPtr n_GetFileuri (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Fileuri);
		}

		static Delegate? cb_setFileuri_Ljava_lang_String_;
		static Delegate GetSetFileuri_Ljava_lang_String_Handler ()
		{
			if (cb_setFileuri_Ljava_lang_String_ == null)
				cb_setFileuri_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetFileuri_Ljava_lang_String_);
			return cb_setFileuri_Ljava_lang_String_;
		}

		static void n_SetFileuri_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_fileuri)
		{
			var __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Beans.Fragment.FileFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the incoming string without owning it, then assigns it through the managed
			// setter.
			var fileuri = JNIEnv.GetString (native_fileuri, JniHandleOwnership.DoNotTransfer)!;
			__this.Fileuri = fileuri;
		}

		public virtual unsafe string? Fileuri {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='getFileuri' and count(parameter)=0]"
			[Register ("getFileuri", "()Ljava/lang/String;", "GetGetFileuriHandler")]
			get {
				// Calls Java's `getFileuri` and converts the result, releasing the local
				// reference.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFileuri.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FileFragment']/method[@name='setFileuri' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setFileuri", "(Ljava/lang/String;)V", "GetSetFileuri_Ljava_lang_String_Handler")]
			set {
				// This setter follows the same create, call and delete sequence as the other
				// string setters, so no Java string reference is left behind.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setFileuri.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

	}
}
