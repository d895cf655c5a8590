/*
 * Wraps a Java message object carrying a message text and a tag. Both are read as .NET strings and
 * set through methods that return a message object. Going to Java, each string is copied into a
 * new Java string whose local reference is deleted after the call; coming back, Java strings are
 * copied into .NET strings. Connector and n_… callback pairs let Java reach overrides in managed
 * subclasses, converting strings in the opposite direction. The public constructor creates a new
 * Java instance; the protected one wraps an existing reference.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']"
	[Register ("com/freshchat/consumer/sdk/FreshchatMessage", DoNotGenerateAcw=true)]
	public class FreshchatMessage : global::Java.Lang.Object {
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/freshchat/consumer/sdk/FreshchatMessage", typeof (FreshchatMessage));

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
		/// Wraps an existing Java message. The transfer value decides whether the wrapper takes
		/// over the given reference or leaves it with the caller.
		/// </summary>
		protected FreshchatMessage (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']/constructor[@name='FreshchatMessage' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe FreshchatMessage () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java peer already exists, as when construction started
			// on the Java side, so creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passes GetType() so that, for a managed subclass, the Java object created is that
			// subclass's Java peer type rather than the base class.
			var __rm = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// The wrapper takes over the local reference before FinishCreateInstance, so the
			// constructor step that call performs works on an object this wrapper already owns.
			SetHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached callback delegates, each built on first request by its connector method below.
		/// </summary>
		static Delegate cb_getMessage;
		static Delegate cb_getTag;
		static Delegate cb_setMessage_Ljava_lang_String_;
		static Delegate cb_setTag_Ljava_lang_String_;

		static Delegate GetGetMessageHandler ()
		{
			if (cb_getMessage == null)
				cb_getMessage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMessage);
			return cb_getMessage;
		}

		static IntPtr n_GetMessage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatMessage __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString returns a new local reference for Java to receive; a null Message becomes
			// a null reference.
			return JNIEnv.NewString (__this.Message);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']/method[@name='getMessage' and count(parameter)=0]"
		public virtual unsafe string Message {
			[Register ("getMessage", "()Ljava/lang/String;", "GetGetMessageHandler")]
			get {
				const string __id = "getMessage.()Ljava/lang/String;";
				// GetString copies the Java string into a .NET string and, with TransferLocalRef,
				// deletes the returned local reference; a null Java string gives null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetTagHandler ()
		{
			if (cb_getTag == null)
				cb_getTag = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTag);
			return cb_getTag;
		}

		static IntPtr n_GetTag (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatMessage __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Tag);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']/method[@name='getTag' and count(parameter)=0]"
		public virtual unsafe string Tag {
			[Register ("getTag", "()Ljava/lang/String;", "GetGetTagHandler")]
			get {
				const string __id = "getTag.()Ljava/lang/String;";
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetSetMessage_Ljava_lang_String_Handler ()
		{
			// PPL_L takes one object reference and returns one, matching setMessage, which returns
			// a message object.
			if (cb_setMessage_Ljava_lang_String_ == null)
				cb_setMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetMessage_Ljava_lang_String_);
			return cb_setMessage_Ljava_lang_String_;
		}

		static IntPtr n_SetMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_message)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatMessage __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// DoNotTransfer: the argument reference belongs to Java's frame, so only its text is
			// copied and the reference is left alone.
			string message = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
			// The message returned by the virtual SetMessage goes back to Java as a new local
			// reference, or null if the override returns null.
			return JNIEnv.ToLocalJniHandle (__this.SetMessage (message));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']/method[@name='setMessage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setMessage", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatMessage;", "GetSetMessage_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatMessage SetMessage (string message)
		{
			const string __id = "setMessage.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatMessage;";
			// The Java copy of message is a local reference deleted in the finally block. This
			// keeps repeated calls from filling the local reference table, even when the Java
			// method throws.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_message);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Wraps whichever message object Java returns, taking over its local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		static Delegate GetSetTag_Ljava_lang_String_Handler ()
		{
			if (cb_setTag_Ljava_lang_String_ == null)
				cb_setTag_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetTag_Ljava_lang_String_);
			return cb_setTag_Ljava_lang_String_;
		}

		static IntPtr n_SetTag_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tag)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatMessage __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string tag = JNIEnv.GetString (native_tag, JniHandleOwnership.DoNotTransfer);
			// Same conversion as the message callback: the tag text is copied and the returned
			// message goes back to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.SetTag (tag));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatMessage']/method[@name='setTag' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTag", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatMessage;", "GetSetTag_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatMessage SetTag (string tag)
		{
			const string __id = "setTag.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatMessage;";
			// Same pattern as SetMessage: the Java tag string lives only for this call and is
			// deleted in the finally block.
			IntPtr native_tag = JNIEnv.NewString (tag);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_tag);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatMessage> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_tag);
			}
		}

	}
}
