/*
 * Managed base for the Java MessageFragment, the common type that fragment bindings such as
 * ImageFragment derive from. It is abstract, so a Java object of this type with no closer managed
 * binding is wrapped by MessageFragmentInvoker. Content, ContentType and FragmentType are
 * read-only here, and InputType and TranslatedContent have getters and setters. Content and
 * content type change only through SetContent and SetContentType, which return a MessageFragment
 * from Java. Managed-to-Java calls go through _members, and Java-to-managed calls enter through
 * the static n_* methods. Strings are converted at each crossing, with new local references freed
 * in finally blocks or handed over through TransferLocalRef.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment;

// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']"
[Register ("com/freshchat/consumer/sdk/beans/fragment/MessageFragment", DoNotGenerateAcw=true)]
public abstract class MessageFragment : global::Java.Lang.Object
{
	/// <summary>
	/// Peer table for the Java MessageFragment class. Subclasses keep their own tables, and the
	/// calls in this file use this one.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/MessageFragment", typeof (MessageFragment));

	internal static IntPtr class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object. GetObject and MessageFragmentInvoker use this path, since the
	/// abstract class cannot be created with new.
	/// </summary>
	protected MessageFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/constructor[@name='MessageFragment' and count(parameter)=1 and parameter[1][@type='int']]"
	[Register (".ctor", "(I)V", "")]
	public unsafe MessageFragment (int fragmentType) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// fragmentType goes unchanged into the Java (I)V constructor, with no value check here.
		// Only subclasses can call this, since the class is abstract.
		const string __id = "(I)V";

		// A handle that is already set means a Java object is attached, so construction stops
		// here.
		if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
			return;

		try {
			// The same single-int argument block goes to StartCreateInstance and
			// FinishCreateInstance, so both steps use the (I)V constructor with one value;
			// SetHandle must come between them to bind the new object to this peer.
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (fragmentType);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		} finally {
		}
	}

	/// <summary>
	/// Cached delegate for Java-to-managed getContent; it stays null until the runtime first asks
	/// for it.
	/// </summary>
	static Delegate cb_getContent;
#pragma warning disable 0169
	/// <summary>
	/// Looked up by name from the Content getter's Register attribute when a managed subclass is
	/// registered with Java.
	/// </summary>
	static Delegate GetGetContentHandler ()
	{
		if (cb_getContent == null)
			cb_getContent = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetContent));
		return cb_getContent;
	}

	/// <summary>
	/// Calls the virtual Content and returns it to Java as a new Java string local reference made
	/// by NewString.
	/// </summary>
	static IntPtr n_GetContent (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.NewString (__this.Content);
	}
#pragma warning restore 0169

	/// <summary>
	/// No managed setter: content is changed through SetContent, which returns a MessageFragment.
	/// </summary>
	public virtual unsafe string Content {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='getContent' and count(parameter)=0]"
		[Register ("getContent", "()Ljava/lang/String;", "GetGetContentHandler")]
		get {
			const string __id = "getContent.()Ljava/lang/String;";
			try {
				// GetString copies the Java string and, with TransferLocalRef, frees the local
				// reference; a null Java string becomes null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}

	static Delegate cb_getContentType;
#pragma warning disable 0169
	static Delegate GetGetContentTypeHandler ()
	{
		if (cb_getContentType == null)
			cb_getContentType = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetContentType));
		return cb_getContentType;
	}

	/// <summary>
	/// Same path as n_GetContent, for the content type.
	/// </summary>
	static IntPtr n_GetContentType (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.NewString (__this.ContentType);
	}
#pragma warning restore 0169

	public virtual unsafe string ContentType {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='getContentType' and count(parameter)=0]"
		[Register ("getContentType", "()Ljava/lang/String;", "GetGetContentTypeHandler")]
		get {
			const string __id = "getContentType.()Ljava/lang/String;";
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
	}

	static Delegate cb_getFragmentType;
#pragma warning disable 0169
	static Delegate GetGetFragmentTypeHandler ()
	{
		if (cb_getFragmentType == null)
			cb_getFragmentType = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_I (n_GetFragmentType));
		return cb_getFragmentType;
	}

	/// <summary>
	/// Returns the virtual FragmentType to Java as a plain int.
	/// </summary>
	static int n_GetFragmentType (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.FragmentType;
	}
#pragma warning restore 0169

	/// <summary>
	/// Read-only here: an int is passed to the (I)V constructor, but no managed setter exists.
	/// </summary>
	public virtual unsafe int FragmentType {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='getFragmentType' and count(parameter)=0]"
		[Register ("getFragmentType", "()I", "GetGetFragmentTypeHandler")]
		get {
			const string __id = "getFragmentType.()I";
			try {
				// Each read is a JNI call; the value is not cached.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}
	}

	static Delegate cb_getInputType;
#pragma warning disable 0169
	static Delegate GetGetInputTypeHandler ()
	{
		if (cb_getInputType == null)
			cb_getInputType = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetInputType));
		return cb_getInputType;
	}

	/// <summary>
	/// Java-to-managed getInputType, converted like n_GetContent.
	/// </summary>
	static IntPtr n_GetInputType (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.NewString (__this.InputType);
	}
#pragma warning restore 0169

	static Delegate cb_setInputType_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetInputType_Ljava_lang_String_Handler ()
	{
		if (cb_setInputType_Ljava_lang_String_ == null)
			cb_setInputType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetInputType_Ljava_lang_String_));
		return cb_setInputType_Ljava_lang_String_;
	}

	/// <summary>
	/// The incoming Java string is converted with DoNotTransfer because the Java caller keeps
	/// ownership of that reference.
	/// </summary>
	static void n_SetInputType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_inputType)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var inputType = JNIEnv.GetString (native_inputType, JniHandleOwnership.DoNotTransfer);
		__this.InputType = inputType;
	}
#pragma warning restore 0169

	/// <summary>
	/// Both directions are JNI calls on the Java object.
	/// </summary>
	public virtual unsafe string InputType {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='getInputType' and count(parameter)=0]"
		[Register ("getInputType", "()Ljava/lang/String;", "GetGetInputTypeHandler")]
		get {
			const string __id = "getInputType.()Ljava/lang/String;";
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='setInputType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setInputType", "(Ljava/lang/String;)V", "GetSetInputType_Ljava_lang_String_Handler")]
		set {
			const string __id = "setInputType.(Ljava/lang/String;)V";
			// The Java string is made before the try, so the finally only deletes a reference that
			// exists.
			var native_inputType = JNIEnv.NewString (value);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_inputType);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference even when the Java call throws, so repeated sets do
				// not pile up local references.
				JNIEnv.DeleteLocalRef (native_inputType);
			}
		}
	}

	static Delegate cb_getTranslatedContent;
#pragma warning disable 0169
	static Delegate GetGetTranslatedContentHandler ()
	{
		if (cb_getTranslatedContent == null)
			cb_getTranslatedContent = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetTranslatedContent));
		return cb_getTranslatedContent;
	}

	/// <summary>
	/// Same as n_GetInputType, for translated content.
	/// </summary>
	static IntPtr n_GetTranslatedContent (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return JNIEnv.NewString (__this.TranslatedContent);
	}
#pragma warning restore 0169

	static Delegate cb_setTranslatedContent_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetTranslatedContent_Ljava_lang_String_Handler ()
	{
		if (cb_setTranslatedContent_Ljava_lang_String_ == null)
			cb_setTranslatedContent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetTranslatedContent_Ljava_lang_String_));
		return cb_setTranslatedContent_Ljava_lang_String_;
	}

	/// <summary>
	/// Same ownership rule as n_SetInputType_Ljava_lang_String_: Java keeps the incoming string
	/// reference.
	/// </summary>
	static void n_SetTranslatedContent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_translatedContent)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var translatedContent = JNIEnv.GetString (native_translatedContent, JniHandleOwnership.DoNotTransfer);
		__this.TranslatedContent = translatedContent;
	}
#pragma warning restore 0169

	public virtual unsafe string TranslatedContent {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='getTranslatedContent' and count(parameter)=0]"
		[Register ("getTranslatedContent", "()Ljava/lang/String;", "GetGetTranslatedContentHandler")]
		get {
			const string __id = "getTranslatedContent.()Ljava/lang/String;";
			try {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='setTranslatedContent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setTranslatedContent", "(Ljava/lang/String;)V", "GetSetTranslatedContent_Ljava_lang_String_Handler")]
		set {
			const string __id = "setTranslatedContent.(Ljava/lang/String;)V";
			// Created before the try and always deleted in the finally, as in the InputType
			// setter.
			var native_translatedContent = JNIEnv.NewString (value);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_translatedContent);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_translatedContent);
			}
		}
	}

	static Delegate cb_setContent_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetContent_Ljava_lang_String_Handler ()
	{
		if (cb_setContent_Ljava_lang_String_ == null)
			cb_setContent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_SetContent_Ljava_lang_String_));
		return cb_setContent_Ljava_lang_String_;
	}

	/// <summary>
	/// Unlike the property setters, setContent returns a MessageFragment. The virtual SetContent
	/// runs and its result goes back to Java as a local reference, so an override decides what Java
	/// receives.
	/// </summary>
	static IntPtr n_SetContent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_content)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var content = JNIEnv.GetString (native_content, JniHandleOwnership.DoNotTransfer);
		IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetContent (content));
		return __ret;
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='setContent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setContent", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;", "GetSetContent_Ljava_lang_String_Handler")]
	public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment SetContent (string content)
	{
		const string __id = "setContent.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;";
		// Passes content to Java's setContent and wraps the MessageFragment that Java returns.
		// GetObject looks up or creates the managed peer for that Java object, which may or may
		// not be this one. The local string reference is deleted in the finally whether or not the
		// call succeeds.
		var native_content = JNIEnv.NewString (content);
		try {
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_content);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			// The returned reference is taken over with TransferLocalRef, so it needs no separate
			// delete.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			JNIEnv.DeleteLocalRef (native_content);
		}
	}

	static Delegate cb_setContentType_Ljava_lang_String_;
#pragma warning disable 0169
	static Delegate GetSetContentType_Ljava_lang_String_Handler ()
	{
		if (cb_setContentType_Ljava_lang_String_ == null)
			cb_setContentType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_L (n_SetContentType_Ljava_lang_String_));
		return cb_setContentType_Ljava_lang_String_;
	}

	/// <summary>
	/// Mirrors n_SetContent_Ljava_lang_String_ for the content type, including returning the
	/// resulting fragment to Java.
	/// </summary>
	static IntPtr n_SetContentType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contentType)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		var contentType = JNIEnv.GetString (native_contentType, JniHandleOwnership.DoNotTransfer);
		IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.SetContentType (contentType));
		return __ret;
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']/method[@name='setContentType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setContentType", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;", "GetSetContentType_Ljava_lang_String_Handler")]
	public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment SetContentType (string contentType)
	{
		// Same call pattern as SetContent, against Java's setContentType.
		const string __id = "setContentType.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;";
		var native_contentType = JNIEnv.NewString (contentType);
		try {
			var __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_contentType);
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			// Frees the argument string; the returned fragment's reference was already handed to
			// GetObject.
			JNIEnv.DeleteLocalRef (native_contentType);
		}
	}
}
