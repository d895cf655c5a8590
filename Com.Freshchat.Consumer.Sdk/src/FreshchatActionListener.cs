/*
 * Declares seven Java callback and listener interfaces as .NET interfaces that are also Java
 * objects through IJavaObject, so the Java SDK can call into .NET code. Each interface's Register
 * attribute names the Java interface and an invoker type. Each method's Register gives the Java
 * method name, its JNI signature and a connector naming a handler method, the invoker type and the
 * assembly. The runtime uses these to route a Java call to a .NET implementation and to wrap a
 * Java implementation for .NET callers. IFreshchatImageLoader.LoadInto takes an IFreshchatCallback
 * declared here, and IUnreadCountCallback reports a FreshchatCallbackStatus with an int.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Com.Freshchat.Consumer.Sdk.Beans;
using Com.Freshchat.Consumer.Sdk.Beans.Config;
using Com.Freshchat.Consumer.Sdk.Exception;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatActionListener']"
	[Register ("com/freshchat/consumer/sdk/FreshchatActionListener", "", "Com.Freshchat.Consumer.Sdk.IFreshchatActionListenerInvoker")]
	public partial interface IFreshchatActionListener : IJavaObject
	{
		/// <summary>
		/// The signature (Landroid/view/View;)V takes one android.view.View and returns nothing.
		/// The View is declared nullable, so an implementation has to handle null. The two
		/// SuppressMessage attributes silence trimming warnings on the interface call, and their
		/// justification is that type registrations for all reachable JNI types are kept. A .NET
		/// class implementing this interface must also derive from Java.Lang.Object so that a Java
		/// peer exists to receive the call.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatActionListener']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onClick", "(Landroid/view/View;)V", "GetOnClick_Landroid_view_View_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatActionListenerInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnClick (Android.Views.View? p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatCallback']"
	[Register ("com/freshchat/consumer/sdk/FreshchatCallback", "", "Com.Freshchat.Consumer.Sdk.IFreshchatCallbackInvoker")]
	public partial interface IFreshchatCallback : IJavaObject
	{

		/// <summary>
		/// (Ljava/lang/Exception;)V delivers a Java exception object rather than a .NET one, and
		/// the declaration allows null. Java.Lang.Exception derives from Java.Lang.Throwable, which
		/// is itself a System.Exception, so it can be inspected or rethrown from .NET. The
		/// connector points at a handler in IFreshchatCallbackInvoker, which is how a Java object
		/// implementing this interface is wrapped for .NET callers.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatCallback']/method[@name='onError' and count(parameter)=1 and parameter[1][@type='java.lang.Exception']]"
		[Register ("onError", "(Ljava/lang/Exception;)V", "GetOnError_Ljava_lang_Exception_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatCallbackInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnError (Java.Lang.Exception? p0);

		/// <summary>
		/// ()V takes no arguments and returns no result. Of the three methods in this interface,
		/// only OnError carries data; OnStarted and OnSuccess report progress just by being called,
		/// so an implementation tracks state by which of them arrives.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatCallback']/method[@name='onStarted' and count(parameter)=0]"
		[Register ("onStarted", "()V", "GetOnStartedHandler:Com.Freshchat.Consumer.Sdk.IFreshchatCallbackInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnStarted ();

		/// <summary>
		/// Java binds this by the Register name onSuccess and the signature ()V, not by the C#
		/// name. Renaming OnSuccess in C# therefore does not change which Java method it answers
		/// to, but editing the Register strings does, and a name or signature that matches no Java
		/// method breaks the binding.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatCallback']/method[@name='onSuccess' and count(parameter)=0]"
		[Register ("onSuccess", "()V", "GetOnSuccessHandler:Com.Freshchat.Consumer.Sdk.IFreshchatCallbackInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnSuccess ();
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatImageLoader']"
	[Register ("com/freshchat/consumer/sdk/FreshchatImageLoader", "", "Com.Freshchat.Consumer.Sdk.IFreshchatImageLoaderInvoker")]
	public partial interface IFreshchatImageLoader : IJavaObject
	{
		/// <summary>
		/// (Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest;)V takes one request and
		/// returns nothing. It differs from Get below, which takes the same request type but
		/// returns a Bitmap, so any result of Fetch cannot come back through its return value.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatImageLoader']/method[@name='fetch' and count(parameter)=1 and parameter[1][@type='com.freshchat.consumer.sdk.FreshchatImageLoaderRequest']]"
		[Register ("fetch", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest;)V", "GetFetch_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatImageLoaderInvoker, TalreRen.Binding.Android.Freshchat")]
		void Fetch (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest? p0);

		/// <summary>
		/// The signature ends in Landroid/graphics/Bitmap;, so this is the one loader method with a
		/// result. The return type is nullable, so returning null is allowed by the declaration and
		/// reaches Java as a null reference. Both the request and the result cross JNI as object
		/// references and are wrapped as Java.Lang.Object subclasses on the .NET side.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatImageLoader']/method[@name='get' and count(parameter)=1 and parameter[1][@type='com.freshchat.consumer.sdk.FreshchatImageLoaderRequest']]"
		[Register ("get", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest;)Landroid/graphics/Bitmap;", "GetGet_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatImageLoaderInvoker, TalreRen.Binding.Android.Freshchat")]
		global::Android.Graphics.Bitmap? Get (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest? p0);

		/// <summary>
		/// Takes two parameters, a FreshchatImageLoaderRequest and an android.widget.ImageView, in
		/// the order the JNI signature fixes, and returns nothing. Both are declared nullable, so
		/// an implementation must cope with either being null. The connector names a handler in
		/// IFreshchatImageLoaderInvoker whose name encodes both parameter types.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatImageLoader']/method[@name='load' and count(parameter)=2 and parameter[1][@type='com.freshchat.consumer.sdk.FreshchatImageLoaderRequest'] and parameter[2][@type='android.widget.ImageView']]"
		[Register ("load", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest;Landroid/widget/ImageView;)V", "GetLoad_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_Landroid_widget_ImageView_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatImageLoaderInvoker, TalreRen.Binding.Android.Freshchat")]
		void Load (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest? p0, Android.Widget.ImageView? p1);

		/// <summary>
		/// Has the same two parameters as Load plus a third,
		/// Lcom/freshchat/consumer/sdk/FreshchatCallback;, which maps to IFreshchatCallback
		/// declared above. A callback created on the Java side arrives wrapped through
		/// IFreshchatCallbackInvoker, so .NET code can call its OnStarted, OnSuccess and OnError. A
		/// .NET callback passed the other way must derive from Java.Lang.Object to have a Java
		/// peer. All three parameters are nullable.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatImageLoader']/method[@name='loadInto' and count(parameter)=3 and parameter[1][@type='com.freshchat.consumer.sdk.FreshchatImageLoaderRequest'] and parameter[2][@type='android.widget.ImageView'] and parameter[3][@type='com.freshchat.consumer.sdk.FreshchatCallback']]"
		[Register ("loadInto", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest;Landroid/widget/ImageView;Lcom/freshchat/consumer/sdk/FreshchatCallback;)V", "GetLoadInto_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_Landroid_widget_ImageView_Lcom_freshchat_consumer_sdk_FreshchatCallback_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatImageLoaderInvoker, TalreRen.Binding.Android.Freshchat")]
		void LoadInto (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest? p0, Android.Widget.ImageView? p1, global::Com.Freshchat.Consumer.Sdk.IFreshchatCallback? p2);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatUserInteractionListener']"
	[Register ("com/freshchat/consumer/sdk/FreshchatUserInteractionListener", "", "Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerInvoker")]
	public partial interface IFreshchatUserInteractionListener : IJavaObject
	{

		/// <summary>
		/// ()V takes no arguments and returns nothing, as does OnUserLeaveHint below. The listener
		/// passes no data, so an implementation can act only on the fact that it was called. The
		/// connector names a handler in IFreshchatUserInteractionListenerInvoker.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatUserInteractionListener']/method[@name='onUserInteraction' and count(parameter)=0]"
		[Register ("onUserInteraction", "()V", "GetOnUserInteractionHandler:Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnUserInteraction ();

		/// <summary>
		/// Also ()V, so Java tells this method apart from OnUserInteraction only by its Register
		/// name onUserLeaveHint.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatUserInteractionListener']/method[@name='onUserLeaveHint' and count(parameter)=0]"
		[Register ("onUserLeaveHint", "()V", "GetOnUserLeaveHintHandler:Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnUserLeaveHint ();
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatWebViewListener']"
	[Register ("com/freshchat/consumer/sdk/FreshchatWebViewListener", "", "Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerInvoker")]
	public partial interface IFreshchatWebViewListener : IJavaObject
	{
		/// <summary>
		/// The Java parameter is WeakReference&lt;WebView&gt;, but Java generics are erased, so the
		/// binding exposes the raw Java.Lang.Ref.WeakReference. An implementation must call Get()
		/// and cast the result to Android.Webkit.WebView itself. A Java WeakReference returns null
		/// from get() once its referent has been collected, so that result must be checked, and the
		/// WeakReference argument may itself be null by declaration.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='FreshchatWebViewListener']/method[@name='onLocaleChangedByWebView' and count(parameter)=1 and parameter[1][@type='java.lang.ref.WeakReference&lt;android.webkit.WebView&gt;']]"
		[Register ("onLocaleChangedByWebView", "(Ljava/lang/ref/WeakReference;)V", "GetOnLocaleChangedByWebView_Ljava_lang_ref_WeakReference_Handler:Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnLocaleChangedByWebView (Java.Lang.Ref.WeakReference? p0);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='LinkHandler']"
	[Register ("com/freshchat/consumer/sdk/LinkHandler", "", "Com.Freshchat.Consumer.Sdk.ILinkHandlerInvoker")]
	public partial interface ILinkHandler : IJavaObject
	{
		/// <summary>
		/// The signature (Ljava/lang/String;Landroid/os/Bundle;)Z means a Java String, a Bundle and
		/// a boolean result. The String is marshalled to a .NET string and the bool return becomes
		/// a Java boolean. This string parameter is the only reference parameter in these
		/// interfaces without a nullable annotation; the Bundle is declared nullable.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='LinkHandler']/method[@name='handleLink' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='android.os.Bundle']]"
		[Register ("handleLink", "(Ljava/lang/String;Landroid/os/Bundle;)Z", "GetHandleLink_Ljava_lang_String_Landroid_os_Bundle_Handler:Com.Freshchat.Consumer.Sdk.ILinkHandlerInvoker, TalreRen.Binding.Android.Freshchat")]
		bool HandleLink (string p0, Android.OS.Bundle? p1);
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='UnreadCountCallback']"
	[Register ("com/freshchat/consumer/sdk/UnreadCountCallback", "", "Com.Freshchat.Consumer.Sdk.IUnreadCountCallbackInvoker")]
	public partial interface IUnreadCountCallback : IJavaObject
	{

		/// <summary>
		/// (Lcom/freshchat/consumer/sdk/FreshchatCallbackStatus;I)V passes a status object and a
		/// Java int, mapped to FreshchatCallbackStatus? and a 32-bit int, and returns nothing. By
		/// declaration the status may be null, so an implementation should check it before reading
		/// the int as meaningful.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2045:'this' call may contain members which are annotated with 'DynamicallyAccessedMembersAttribute' but with different requirements. The annotations on the 'this' can't be satisfied since the method signature doesn't have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2090:'this' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in implicit call to target method. The parameter of method does not have matching annotations.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/interface[@name='UnreadCountCallback']/method[@name='onResult' and count(parameter)=2 and parameter[1][@type='com.freshchat.consumer.sdk.FreshchatCallbackStatus'] and parameter[2][@type='int']]"
		[Register ("onResult", "(Lcom/freshchat/consumer/sdk/FreshchatCallbackStatus;I)V", "GetOnResult_Lcom_freshchat_consumer_sdk_FreshchatCallbackStatus_IHandler:Com.Freshchat.Consumer.Sdk.IUnreadCountCallbackInvoker, TalreRen.Binding.Android.Freshchat")]
		void OnResult (FreshchatCallbackStatus? p0, int p1);
	}
}
