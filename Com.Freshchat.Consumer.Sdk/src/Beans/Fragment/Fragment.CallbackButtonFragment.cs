/*
 * Exposes a Java button fragment that has a label and a payload to C# as a managed peer. Both
 * properties forward to Java getters and setters through `_members`, converting Java strings to C#
 * strings and back. Cached handler factories and static `n_` callbacks let Java reach overriding
 * managed properties. Construction and string-reference handling work the same way as in the other
 * fragment peer.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
	/// <summary>
	///  CallbackButtonFragment which contains information about buttons added as options in message.
	/// </summary>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/CallbackButtonFragment", DoNotGenerateAcw=true)]
	public class CallbackButtonFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment {
		/// <summary>
		/// Cached callback delegates for the label and payload accessors, each created on first
		/// request.
		/// </summary>
		static Delegate? cb_getLabel;
		static Delegate? cb_setLabel_Ljava_lang_String_;
		static Delegate? cb_getPayload;
		static Delegate? cb_setPayload_Ljava_lang_String_;
		/// <summary>
		/// JNI class handle for this Java type, taken from the shared peer members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Points base-class calls at this class's peer members so that method IDs resolve against
		/// this Java class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; `transfer` decides who owns the given reference.
		/// </summary>
		protected CallbackButtonFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java object through its "()V" constructor and binds it to this managed
		/// instance.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe CallbackButtonFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when base construction has already bound a Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// Binds the handle before the Java constructor runs, so callbacks during
				// construction can resolve to this instance.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CallbackButtonFragment']/method[@name='getLabel' and count(parameter)=0]"
		public virtual unsafe string? Label {
			// Reads the Java label string. The local reference passes to the conversion, and a
			// null Java string becomes a null C# string.
			[Register ("getLabel", "()Ljava/lang/String;", "GetGetLabelHandler")]
			get {
				const string __id = "getLabel.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setLabel", "(Ljava/lang/String;)V", "GetSetLabel_Ljava_lang_String_Handler")] set {
				const string __id = "setLabel.(Ljava/lang/String;)V";
				// The local Java string made for the argument is freed in `finally`, even if the
				// call fails.
				IntPtr native_label = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_label);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_label);
				}
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the label getter callback on first request and reuses it afterwards.
		/// </summary>
		static Delegate GetGetLabelHandler ()
		{
			if (cb_getLabel == null)
				cb_getLabel = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLabel);
			return cb_getLabel;
		}

		/// <summary>
		/// Java-side callback: returns the peer's label as a new local string reference, which the
		/// Java caller then owns.
		/// </summary>
		static IntPtr n_GetLabel (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Label);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetLabel_Ljava_lang_String_Handler ()
		{
			if (cb_setLabel_Ljava_lang_String_ == null)
				cb_setLabel_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLabel_Ljava_lang_String_);
			return cb_setLabel_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-side callback: reads the caller-owned label reference without freeing it, then sets
		/// the virtual property.
		/// </summary>
		static void n_SetLabel_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_label)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? label = JNIEnv.GetString (native_label, JniHandleOwnership.DoNotTransfer);
			__this.Label = label;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CallbackButtonFragment']/method[@name='getPayload' and count(parameter)=0]"
		public virtual unsafe string? Payload {
			// Reads and writes the payload the same way as `Label`, with "()Ljava/lang/String;"
			// for the getter and "(Ljava/lang/String;)V" for the setter.
			[Register ("getPayload", "()Ljava/lang/String;", "GetGetPayloadHandler")]
			get {
				const string __id = "getPayload.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setPayload", "(Ljava/lang/String;)V", "GetSetPayload_Ljava_lang_String_Handler")] set {
				const string __id = "setPayload.(Ljava/lang/String;)V";
				IntPtr native_payload = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_payload);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_payload);
				}
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Caches the payload getter callback after its first creation.
		/// </summary>
		static Delegate GetGetPayloadHandler ()
		{
			if (cb_getPayload == null)
				cb_getPayload = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPayload);
			return cb_getPayload;
		}

		static IntPtr n_GetPayload (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Payload);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetPayload_Ljava_lang_String_Handler ()
		{
			if (cb_setPayload_Ljava_lang_String_ == null)
				cb_setPayload_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPayload_Ljava_lang_String_);
			return cb_setPayload_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-side callback: passes the caller-owned payload string to the virtual setter so that
		/// an override receives it.
		/// </summary>
		static void n_SetPayload_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_payload)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CallbackButtonFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? payload = JNIEnv.GetString (native_payload, JniHandleOwnership.DoNotTransfer);
			__this.Payload = payload;
		}
#pragma warning restore 0169

		/// <summary>
		/// Peer member table for this Java class; every invocation in this class resolves through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/CallbackButtonFragment", typeof (CallbackButtonFragment));

	}
}
