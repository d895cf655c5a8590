/*
 * Exposes a Java image message fragment to managed code as a subclass of MessageFragment, adding
 * integer Height and Width and an object-valued Thumbnail. Each property getter and setter
 * forwards to the matching Java getter or setter through the shared _members table, keyed by a JNI
 * name-and-signature string. Calls from Java come back through the static n_* methods. When Java
 * calls one of these methods on an object whose managed type overrides it, the runtime uses the
 * handler name in the Register attribute to fetch a cached delegate, which finds the managed peer
 * and calls the virtual property. The parameterless constructor creates the Java object unless a
 * handle already exists.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment;

// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']"
[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/ImageFragment", DoNotGenerateAcw=true)]
public class ImageFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment
{
	/// <summary>
	/// Binds this type to the Java class by its JNI name. The constructor, every property call and
	/// class_ref resolve through this one table, so the name must match the Java class exactly.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/ImageFragment", typeof (ImageFragment));

	/// <summary>
	/// Raw JNI handle of the Java class, looked up through the same table.
	/// </summary>
	internal static IntPtr class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	/// <summary>
	/// Gives the runtime this class's own peer table instead of the one MessageFragment holds.
	/// </summary>
	[DebuggerBrowsable (DebuggerBrowsableState.Never)]
	[EditorBrowsable (EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	/// <summary>
	/// ThresholdClass and ThresholdType name the Java class and managed type this binding
	/// corresponds to; the runtime compares an instance against them when it chooses how to
	/// dispatch a call.
	/// </summary>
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
	/// Wraps an existing Java object, as GetObject does in the n_* callbacks; transfer decides
	/// whether this peer takes over the JNI reference or leaves it with the caller.
	/// </summary>
	protected ImageFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/constructor[@name='ImageFragment' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe ImageFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		const string __id = "()V";

		// If a handle is already set, a Java object is already attached to this peer, so no second
		// one is created.
		if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
			return;

		try {
			// StartCreateInstance obtains a Java object for the runtime type, which may be a
			// managed subclass. SetHandle binds it to this peer and takes the local reference, and
			// FinishCreateInstance completes construction with the same ()V signature, so the
			// three calls must stay in this order.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		} finally {
		}
	}

	/// <summary>
	/// Delegate for Java-to-managed getHeight calls, built on first request and reused after that.
	/// </summary>
	static Delegate cb_getHeight;
#pragma warning disable 0169
	/// <summary>
	/// Named as the handler in the Height getter's Register attribute; the runtime calls it by that
	/// name when a managed subclass needs the native method bound.
	/// </summary>
	static Delegate GetGetHeightHandler ()
	{
		if (cb_getHeight == null)
			cb_getHeight = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_I (n_GetHeight));
		return cb_getHeight;
	}

	/// <summary>
	/// Runs when Java calls getHeight on an object with a managed peer. It finds the peer without
	/// taking the JNI reference and reads the virtual Height, so a subclass override is what Java
	/// gets back.
	/// </summary>
	static int n_GetHeight (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.Height;
	}
#pragma warning restore 0169

	static Delegate cb_setHeight_I;
#pragma warning disable 0169
	static Delegate GetSetHeight_IHandler ()
	{
		if (cb_setHeight_I == null)
			cb_setHeight_I = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPI_V (n_SetHeight_I));
		return cb_setHeight_I;
	}

	/// <summary>
	/// Java-to-managed setHeight: the int arrives unchanged and goes to the virtual Height setter.
	/// </summary>
	static void n_SetHeight_I (IntPtr jnienv, IntPtr native__this, int height)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Height = height;
	}
#pragma warning restore 0169

	/// <summary>
	/// No value is cached on the managed side; every read and write is a JNI call on the Java
	/// object.
	/// </summary>
	public virtual unsafe int Height {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='getHeight' and count(parameter)=0]"
		[Register ("getHeight", "()I", "GetGetHeightHandler")]
		get {
			const string __id = "getHeight.()I";
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='setHeight' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setHeight", "(I)V", "GetSetHeight_IHandler")]
		set {
			const string __id = "setHeight.(I)V";
			try {
				// One int argument held on the stack; no range check happens here, so zero or
				// negative values reach Java as given.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}
	}

	static Delegate cb_getThumbnail;
#pragma warning disable 0169
	static Delegate GetGetThumbnailHandler ()
	{
		if (cb_getThumbnail == null)
			cb_getThumbnail = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_L (n_GetThumbnail));
		return cb_getThumbnail;
	}

	static IntPtr n_GetThumbnail (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// ToLocalJniHandle turns the managed Thumbnail back into a JNI local reference for Java to
		// receive.
		return JNIEnv.ToLocalJniHandle (__this.Thumbnail);
	}
#pragma warning restore 0169

	static Delegate cb_setThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_;
#pragma warning disable 0169
	static Delegate GetSetThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_Handler ()
	{
		if (cb_setThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_ == null)
			cb_setThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_ = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPL_V (n_SetThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_));
		return cb_setThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_;
	}

	static void n_SetThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_ (IntPtr jnienv, IntPtr native__this, IntPtr native_thumbnail)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// The thumbnail argument is wrapped with DoNotTransfer because the Java caller still owns
		// that reference.
		var thumbnail = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.Thumbnail> (native_thumbnail, JniHandleOwnership.DoNotTransfer);
		__this.Thumbnail = thumbnail;
	}
#pragma warning restore 0169

	/// <summary>
	/// Object-valued property: the getter wraps the Java Thumbnail and the setter passes its
	/// handle.
	/// </summary>
	public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.Thumbnail Thumbnail {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='getThumbnail' and count(parameter)=0]"
		[Register ("getThumbnail", "()Lcom/freshchat/consumer/sdk/beans/fragment/Thumbnail;", "GetGetThumbnailHandler")]
		get {
			const string __id = "getThumbnail.()Lcom/freshchat/consumer/sdk/beans/fragment/Thumbnail;";
			try {
				// The Java result is a new local reference; TransferLocalRef hands it to
				// GetObject, which yields null when Java returned null.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.Thumbnail> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='setThumbnail' and count(parameter)=1 and parameter[1][@type='com.freshchat.consumer.sdk.beans.fragment.Thumbnail']]"
		[Register ("setThumbnail", "(Lcom/freshchat/consumer/sdk/beans/fragment/Thumbnail;)V", "GetSetThumbnail_Lcom_freshchat_consumer_sdk_beans_fragment_Thumbnail_Handler")]
		set {
			const string __id = "setThumbnail.(Lcom/freshchat/consumer/sdk/beans/fragment/Thumbnail;)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null Thumbnail is sent to Java as a null reference instead of being
				// dereferenced.
				__args [0] = new JniArgumentValue ((object) value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps value reachable until the Java call has returned, so its handle is not
				// collected while still in use.
				global::System.GC.KeepAlive (value);
			}
		}
	}

	static Delegate cb_getWidth;
#pragma warning disable 0169
	static Delegate GetGetWidthHandler ()
	{
		if (cb_getWidth == null)
			cb_getWidth = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PP_I (n_GetWidth));
		return cb_getWidth;
	}

	/// <summary>
	/// Same pattern as n_GetHeight, for width.
	/// </summary>
	static int n_GetWidth (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		return __this.Width;
	}
#pragma warning restore 0169

	static Delegate cb_setWidth_I;
#pragma warning disable 0169
	static Delegate GetSetWidth_IHandler ()
	{
		if (cb_setWidth_I == null)
			cb_setWidth_I = JNINativeWrapper.CreateDelegate ((Delegate) new _JniMarshal_PPI_V (n_SetWidth_I));
		return cb_setWidth_I;
	}

	/// <summary>
	/// Same as n_SetHeight_I, passing width to the virtual Width setter.
	/// </summary>
	static void n_SetWidth_I (IntPtr jnienv, IntPtr native__this, int width)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.ImageFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.Width = width;
	}
#pragma warning restore 0169

	public virtual unsafe int Width {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='getWidth' and count(parameter)=0]"
		[Register ("getWidth", "()I", "GetGetWidthHandler")]
		get {
			const string __id = "getWidth.()I";
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='ImageFragment']/method[@name='setWidth' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setWidth", "(I)V", "GetSetWidth_IHandler")]
		set {
			const string __id = "setWidth.(I)V";
			try {
				var __args = stackalloc JniArgumentValue [1];
				// As with Height, the width is passed without any check.
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}
	}
}
