/*
 * Exposes a Java SDK object to C# by forwarding each property accessor and method to the matching
 * Java member over JNI. A shared member table resolves the Java class and caches method IDs keyed
 * by "name.signature" strings; instance calls dispatch on the wrapped Java object, and static
 * calls go to the class. Arguments become JNI handles: strings and collections turn into local
 * references that are released in finally blocks, and wrapper arguments are kept alive until Java
 * returns. Instances come from GetInstance or the chainable methods that return Freshchat, and the
 * C# events attach listener implementors that are held through weak references.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Freshchat']"
	[global::Android.Runtime.Register("com/freshchat/consumer/sdk/Freshchat", DoNotGenerateAcw=true)]
	public sealed class Freshchat : global::Java.Lang.Object {

		/// <summary>
		/// Intent action string. It is the same literal as FreshchatUnreadMessageCountChanged, so
		/// code comparing an action against either constant treats them as one action.
		/// </summary>
		[Register ("FRESHCHAT_ACTION_MESSAGE_COUNT_CHANGED")]
		public const string FreshchatActionMessageCountChanged = "com.freshchat.consumer.sdk.MessageCountChanged";

		/// <summary>
		/// Register ties this constant to the Java field of that name, but the string here is a
		/// compile-time literal, so reading it makes no JNI call.
		/// </summary>
		[Register ("FRESHCHAT_ACTION_NOTIFICATION_INTERCEPTED")]
		public const string FreshchatActionNotificationIntercepted = "com.freshchat.consumer.sdk.FreshchatNotificationIntercepted";

		/// <summary>
		/// Literal action string, compared by value like the others. It is not a numeric code, so
		/// any match must be an exact string match.
		/// </summary>
		[Register ("FRESHCHAT_EVENTS")]
		public const string FreshchatEvents = "com.freshchat.consumer.sdk.FreshchatEvents";

		/// <summary>
		/// Unlike the other constants, this value sits under an "actions" segment of the package
		/// name. Matching code must use the full string.
		/// </summary>
		[Register ("FRESHCHAT_SET_TOKEN_TO_REFRESH_DEVICE_PROPERTIES")]
		public const string FreshchatSetTokenToRefreshDeviceProperties = "com.freshchat.consumer.sdk.actions.SetTokenToRefreshDeviceProperties";

		/// <summary>
		/// Same value as FreshchatActionMessageCountChanged. C# bakes const values into the
		/// assemblies that use them, so changing one literal needs those callers recompiled and
		/// leaves the two names differing.
		/// </summary>
		[Register ("FRESHCHAT_UNREAD_MESSAGE_COUNT_CHANGED")]
		public const string FreshchatUnreadMessageCountChanged = "com.freshchat.consumer.sdk.MessageCountChanged";

		/// <summary>
		/// Plain string constant. As with the others, callers receive this exact literal at their
		/// own compile time.
		/// </summary>
		[Register ("FRESHCHAT_USER_RESTORE_ID_GENERATED")]
		public const string FreshchatUserRestoreIdGenerated = "com.freshchat.consumer.sdk.UserRestoreIdGenerated";

		/// <summary>
		/// Static, so it is shared by every instance. It locates the Java class by its JNI name and
		/// caches method IDs looked up by the __id strings below, so each such string must match
		/// the Java method's name and signature exactly or the lookup fails when that member is
		/// first called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/Freshchat", typeof (Freshchat));

		/// <summary>
		/// Holds the user-interaction implementor weakly, so this wrapper does not by itself keep
		/// it alive. UserInteraction and UserLeaveHint both pass this field by ref, so they share
		/// one implementor and one Java listener. If it has been collected, the next add creates a
		/// fresh one.
		/// </summary>
		WeakReference weak_implementor___SetFreshchatUserInteractionListener;
		/// <summary>
		/// Weak slot for the Webview event's implementor. Only that event's add and remove
		/// accessors read or write it.
		/// </summary>
		WeakReference weak_implementor___SetWebviewListener;

		/// <summary>
		/// JNI class handle taken from the cached peer type, so no class lookup happens per access.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hidden from debugger and editor views because callers never need it directly.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the Java.Lang.Object base access to this class's shared member table.
			get { return _members; }
		}

		/// <summary>
		/// Hidden like JniPeerMembers. Only the base type reads it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports this class's JNI class to the base type, which uses it together with
			// ThresholdType when choosing how to call Java members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hidden from tooling. It pairs with ThresholdClass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type paired with ThresholdClass. Both come from the same member table,
			// so they describe the same class.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor, and it is internal. The runtime uses it to wrap a Java reference,
		/// with transfer saying whether the wrapper takes that reference over. C# code gets
		/// instances through GetInstance or the methods that return Freshchat.
		/// </summary>
		internal Freshchat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The getter and setter call two separate Java methods. Reading returns null when Java
		/// returns null, because GetObject maps a zero handle to null.
		/// </summary>
		public unsafe global::Com.Freshchat.Consumer.Sdk.ILinkHandler CustomLinkHandler {
			[Register ("getCustomLinkHandler", "()Lcom/freshchat/consumer/sdk/LinkHandler;", "")]
			get {
				// Cache key for the method ID: the Java name, a dot, then the JNI signature. It
				// must equal the signature in the Register attribute above.
				const string __id = "getCustomLinkHandler.()Lcom/freshchat/consumer/sdk/LinkHandler;";
				// Calls through virtual dispatch on the wrapped Java object, and gets back a local
				// reference.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// TransferLocalRef hands the local reference to GetObject, which releases it after
				// finding or creating the managed wrapper. Without it the reference would stay in
				// the thread's JNI local table.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.ILinkHandler> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setCustomLinkHandler", "(Lcom/freshchat/consumer/sdk/LinkHandler;)V", "")]
			set {
				// Setter key; the trailing V in the signature marks a void Java method.
				const string __id = "setCustomLinkHandler.(Lcom/freshchat/consumer/sdk/LinkHandler;)V";
				try {
					// One-slot argument buffer on the stack, so no heap allocation. Its size must
					// match the parameter count in the signature.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Interface types have no Handle, so value is cast to Java.Lang.Object. An
					// implementation that does not derive from it throws InvalidCastException
					// here, and null sends a zero handle, which Java sees as null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					// A void call, so there is nothing to wrap or release afterwards.
					_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper, and with it the Java reference it owns, from
					// being collected while the JNI call still uses its raw handle.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Read-only. There is no setter, so the id can only be read from Java.
		/// </summary>
		public unsafe string FreshchatUserId {
			[Register ("getFreshchatUserId", "()Ljava/lang/String;", "")]
			get {
				const string __id = "getFreshchatUserId.()Ljava/lang/String;";
				// The Java call returns a local reference to a java.lang.String.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetString builds a managed string from the Java string and releases the local
				// reference. A null Java string gives null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The UserInteraction and UserLeaveHint event accessors also write this property: they
		/// assign their shared implementor on first subscription and null when the last handler is
		/// removed.
		/// </summary>
		public unsafe global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener FreshchatUserInteractionListener {
			[Register ("getFreshchatUserInteractionListener", "()Lcom/freshchat/consumer/sdk/FreshchatUserInteractionListener;", "")]
			get {
				const string __id = "getFreshchatUserInteractionListener.()Lcom/freshchat/consumer/sdk/FreshchatUserInteractionListener;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setFreshchatUserInteractionListener", "(Lcom/freshchat/consumer/sdk/FreshchatUserInteractionListener;)V", "")]
			set {
				const string __id = "setFreshchatUserInteractionListener.(Lcom/freshchat/consumer/sdk/FreshchatUserInteractionListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same interface-to-Java.Lang.Object cast as the other listener setters. A
					// null value clears the Java listener.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Static, so it calls the Java class directly and needs no instance from GetInstance.
		/// </summary>
		public static unsafe int SDKVersionCode {
			[Register ("getSDKVersionCode", "()I", "")]
			get {
				const string __id = "getSDKVersionCode.()I";
				// The int result comes back by value, so no reference needs releasing and no null
				// case exists.
				return _members.StaticMethods.InvokeInt32Method (__id, null);
			}
		}

		/// <summary>
		/// Read-only wrapper around the Java user object. Changes go through the SetUser overloads,
		/// not through this property.
		/// </summary>
		public unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatUser User {
			[Register ("getUser", "()Lcom/freshchat/consumer/sdk/FreshchatUser;", "")]
			get {
				const string __id = "getUser.()Lcom/freshchat/consumer/sdk/FreshchatUser;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// GetObject wraps the returned handle, or gives null when Java returns null.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Read-only. The status comes back as a wrapped Java object rather than a C# enum, so
		/// compare it as a Java object.
		/// </summary>
		public unsafe global::Com.Freshchat.Consumer.Sdk.JwtTokenStatus UserIdTokenStatus {
			[Register ("getUserIdTokenStatus", "()Lcom/freshchat/consumer/sdk/JwtTokenStatus;", "")]
			get {
				const string __id = "getUserIdTokenStatus.()Lcom/freshchat/consumer/sdk/JwtTokenStatus;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.JwtTokenStatus> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Webview event assigns its implementor through this setter and clears it when its
		/// last handler is removed. Assigning here directly replaces the Java listener those event
		/// handlers are called through.
		/// </summary>
		public unsafe global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListener WebviewListener {
			[Register ("getWebviewListener", "()Lcom/freshchat/consumer/sdk/FreshchatWebViewListener;", "")]
			get {
				const string __id = "getWebviewListener.()Lcom/freshchat/consumer/sdk/FreshchatWebViewListener;";
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListener> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setWebviewListener", "(Lcom/freshchat/consumer/sdk/FreshchatWebViewListener;)V", "")]
			set {
				const string __id = "setWebviewListener.(Lcom/freshchat/consumer/sdk/FreshchatWebViewListener;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same cast rule as the other listener setters: the value must derive from
					// Java.Lang.Object, and null clears the Java listener.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Static call that passes extras to Java and wraps whatever object comes back. A null
		/// extras is sent to Java as null, not rejected here.
		/// </summary>
		[Register ("getEventFromBundle", "(Landroid/os/Bundle;)Lcom/freshchat/consumer/sdk/Event;", "")]
		public static unsafe global::Com.Freshchat.Consumer.Sdk.Event GetEventFromBundle (global::Android.OS.Bundle extras)
		{
			const string __id = "getEventFromBundle.(Landroid/os/Bundle;)Lcom/freshchat/consumer/sdk/Event;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((extras == null) ? IntPtr.Zero : ((global::Java.Lang.Object) extras).Handle);
				// StaticMethods invokes on the class handle, so no instance is involved.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result is wrapped from the returned local reference, which is then released,
				// and comes back null if Java returned null.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (extras);
			}
		}

		/// <summary>
		/// Since the constructor is internal, this static call is how C# code first gets a
		/// Freshchat wrapper. The context is passed as a Java reference and kept alive until Java
		/// returns.
		/// </summary>
		[Register ("getInstance", "(Landroid/content/Context;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public static unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat GetInstance (global::Android.Content.Context context)
		{
			const string __id = "getInstance.(Landroid/content/Context;)Lcom/freshchat/consumer/sdk/Freshchat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetObject returns the managed wrapper for the returned Java object, creating one
				// through the internal constructor when none exists yet.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Returns nothing. Any count reaches the caller later through the callback object, not
		/// through a return value.
		/// </summary>
		[Register ("getUnreadCountAsync", "(Lcom/freshchat/consumer/sdk/UnreadCountCallback;)V", "")]
		public unsafe void GetUnreadCountAsync (global::Com.Freshchat.Consumer.Sdk.IUnreadCountCallback callback)
		{
			const string __id = "getUnreadCountAsync.(Lcom/freshchat/consumer/sdk/UnreadCountCallback;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The callback must derive from Java.Lang.Object for this cast to succeed.
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				// A nonvirtual call runs the implementation declared on this Java class. Every
				// other instance call in this class uses virtual dispatch instead.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (callback);
			}
		}

		/// <summary>
		/// Overload that also passes a list of tags. It calls a different Java signature from the
		/// single-argument version.
		/// </summary>
		[Register ("getUnreadCountAsync", "(Lcom/freshchat/consumer/sdk/UnreadCountCallback;Ljava/util/List;)V", "")]
		public unsafe void GetUnreadCountAsync (global::Com.Freshchat.Consumer.Sdk.IUnreadCountCallback callback, global::System.Collections.Generic.IList<string> tagsList)
		{
			const string __id = "getUnreadCountAsync.(Lcom/freshchat/consumer/sdk/UnreadCountCallback;Ljava/util/List;)V";
			// Builds a local java.util.List reference before the try, so the finally can always
			// release it. A null list gives a zero handle.
			IntPtr native_tagsList = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (tagsList);
			try {
				// Two slots, in the order the signature lists them: callback, then list.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((callback == null) ? IntPtr.Zero : ((global::Java.Lang.Object) callback).Handle);
				__args [1] = new JniArgumentValue (native_tagsList);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the list reference created above. The managed list and callback are
				// kept alive separately, because their handles were in use during the call.
				JNIEnv.DeleteLocalRef (native_tagsList);
				global::System.GC.KeepAlive (callback);
				global::System.GC.KeepAlive (tagsList);
			}
		}

		/// <summary>
		/// messageObject is typed as Java.Lang.Object, so it has Handle directly and needs no cast.
		/// Java receives it as java.lang.Object.
		/// </summary>
		[Register ("handleFcmMessage", "(Landroid/content/Context;Ljava/lang/Object;)V", "")]
		public static unsafe void HandleFcmMessage (global::Android.Content.Context context, global::Java.Lang.Object messageObject)
		{
			const string __id = "handleFcmMessage.(Landroid/content/Context;Ljava/lang/Object;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((messageObject == null) ? IntPtr.Zero : messageObject.Handle);
				// Static void call: nothing is returned and nothing needs wrapping.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (messageObject);
			}
		}

		/// <summary>
		/// Both strings become local Java strings before the try. A null C# string becomes a zero
		/// handle, so Java sees null.
		/// </summary>
		[Register ("identifyUser", "(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat IdentifyUser (string externalId, string restoreId)
		{
			const string __id = "identifyUser.(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_externalId = JNIEnv.NewString (externalId);
			IntPtr native_restoreId = JNIEnv.NewString (restoreId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_externalId);
				__args [1] = new JniArgumentValue (native_restoreId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// Returns the Freshchat that Java hands back, which allows calls to be chained.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both string references are released even if the call throws. The raw string
				// handles have no managed wrappers, so no KeepAlive is needed for them.
				JNIEnv.DeleteLocalRef (native_externalId);
				JNIEnv.DeleteLocalRef (native_restoreId);
			}
		}

		/// <summary>
		/// freshchatConfig is a class type, so its Handle is read without the Java.Lang.Object cast
		/// that interface arguments need.
		/// </summary>
		[Register ("init", "(Lcom/freshchat/consumer/sdk/FreshchatConfig;)V", "")]
		public unsafe void Init (global::Com.Freshchat.Consumer.Sdk.FreshchatConfig freshchatConfig)
		{
			const string __id = "init.(Lcom/freshchat/consumer/sdk/FreshchatConfig;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((freshchatConfig == null) ? IntPtr.Zero : freshchatConfig.Handle);
				// Void call through virtual dispatch. Any failure comes from the Java side, not
				// from checks here.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (freshchatConfig);
			}
		}

		/// <summary>
		/// Three overloads map to three Java methods, chosen at compile time by the argument's
		/// static type. For example, a Bundle held in a Java.Lang.Object variable calls the
		/// (Ljava/lang/Object;)Z overload, not the Bundle one.
		/// </summary>
		[Register ("isFreshchatNotification", "(Landroid/content/Intent;)Z", "")]
		public static unsafe bool IsFreshchatNotification (global::Android.Content.Intent intent)
		{
			const string __id = "isFreshchatNotification.(Landroid/content/Intent;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((intent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) intent).Handle);
				// The JNI boolean comes back as a C# bool, with no reference to release.
				return _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (intent);
			}
		}

		/// <summary>
		/// Bundle overload. Only arguments whose static type is Bundle pick this one.
		/// </summary>
		[Register ("isFreshchatNotification", "(Landroid/os/Bundle;)Z", "")]
		public static unsafe bool IsFreshchatNotification (global::Android.OS.Bundle bundle)
		{
			const string __id = "isFreshchatNotification.(Landroid/os/Bundle;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((bundle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bundle).Handle);
				return _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (bundle);
			}
		}

		/// <summary>
		/// Catch-all overload. Its argument already is a Java.Lang.Object, so Handle is read
		/// directly.
		/// </summary>
		[Register ("isFreshchatNotification", "(Ljava/lang/Object;)Z", "")]
		public static unsafe bool IsFreshchatNotification (global::Java.Lang.Object messageObject)
		{
			const string __id = "isFreshchatNotification.(Ljava/lang/Object;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((messageObject == null) ? IntPtr.Zero : messageObject.Handle);
				return _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (messageObject);
			}
		}

		/// <summary>
		/// regex and defaultScheme are passed on as Java strings. This method does not check the
		/// pattern before sending it.
		/// </summary>
		[Register ("linkifyWithPattern", "(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat LinkifyWithPattern (string regex, string defaultScheme)
		{
			const string __id = "linkifyWithPattern.(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_regex = JNIEnv.NewString (regex);
			IntPtr native_defaultScheme = JNIEnv.NewString (defaultScheme);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_regex);
				__args [1] = new JniArgumentValue (native_defaultScheme);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// Returns the Java result wrapped, so the call can be chained.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_regex);
				JNIEnv.DeleteLocalRef (native_defaultScheme);
			}
		}

		/// <summary>
		/// Static call taking only a context. It uses no instance state on the C# side.
		/// </summary>
		[Register ("notifyAppLocaleChange", "(Landroid/content/Context;)V", "")]
		public static unsafe void NotifyAppLocaleChange (global::Android.Content.Context activityContext)
		{
			const string __id = "notifyAppLocaleChange.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((activityContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityContext).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (activityContext);
			}
		}

		/// <summary>
		/// url becomes a local Java string that is released in finally. context is a wrapper, so it
		/// is kept alive instead, because its reference belongs to the wrapper.
		/// </summary>
		[Register ("openFreshchatDeeplink", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void OpenFreshchatDeeplink (global::Android.Content.Context context, string url)
		{
			const string __id = "openFreshchatDeeplink.(Landroid/content/Context;Ljava/lang/String;)V";
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_url);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_url);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Static, so it can be called without an instance from GetInstance.
		/// </summary>
		[Register ("resetUser", "(Landroid/content/Context;)V", "")]
		public static unsafe void ResetUser (global::Android.Content.Context context)
		{
			const string __id = "resetUser.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// jwtIdToken is sent as a Java string. The returned Freshchat lets the call be chained.
		/// </summary>
		[Register ("restoreUser", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat RestoreUser (string jwtIdToken)
		{
			const string __id = "restoreUser.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_jwtIdToken = JNIEnv.NewString (jwtIdToken);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_jwtIdToken);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the string reference is released; there is no wrapper argument to keep
				// alive.
				JNIEnv.DeleteLocalRef (native_jwtIdToken);
			}
		}

		/// <summary>
		/// Static call. Both arguments are wrappers, so neither needs a local reference released,
		/// only KeepAlive.
		/// </summary>
		[Register ("sendMessage", "(Landroid/content/Context;Lcom/freshchat/consumer/sdk/FreshchatMessage;)V", "")]
		public static unsafe void SendMessage (global::Android.Content.Context context, global::Com.Freshchat.Consumer.Sdk.FreshchatMessage freshchatMessage)
		{
			const string __id = "sendMessage.(Landroid/content/Context;Lcom/freshchat/consumer/sdk/FreshchatMessage;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue ((freshchatMessage == null) ? IntPtr.Zero : freshchatMessage.Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (freshchatMessage);
			}
		}

		/// <summary>
		/// Both dictionaries become local java.util.Map references before the try. The nested one
		/// keeps dictionaries as its values: {"botA": {"k": v}} becomes a Map from "botA" to a Map
		/// from "k" to v.
		/// </summary>
		[Register ("setBotVariables", "(Ljava/util/Map;Ljava/util/Map;)V", "")]
		public unsafe void SetBotVariables (global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> variables, global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object>> botSpecificVariables)
		{
			const string __id = "setBotVariables.(Ljava/util/Map;Ljava/util/Map;)V";
			IntPtr native_variables = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (variables);
			IntPtr native_botSpecificVariables = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object>>.ToLocalJniHandle (botSpecificVariables);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_variables);
				__args [1] = new JniArgumentValue (native_botSpecificVariables);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				// Both map references are released and both dictionaries kept alive, whether or
				// not the Java call throws.
				JNIEnv.DeleteLocalRef (native_variables);
				JNIEnv.DeleteLocalRef (native_botSpecificVariables);
				global::System.GC.KeepAlive (variables);
				global::System.GC.KeepAlive (botSpecificVariables);
			}
		}

		/// <summary>
		/// Static. message becomes a local Java string, and a null message reaches Java as null.
		/// </summary>
		[Register ("setConversationBannerMessage", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void SetConversationBannerMessage (global::Android.Content.Context context, string message)
		{
			const string __id = "setConversationBannerMessage.(Landroid/content/Context;Ljava/lang/String;)V";
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_message);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
				global::System.GC.KeepAlive (context);
			}
		}

		/// <summary>
		/// Static setter, so the loader is passed to the Java class, not to an instance. The same
		/// interface-to-Java.Lang.Object cast rule applies as for the listener setters.
		/// </summary>
		[Register ("setImageLoader", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoader;)V", "")]
		public static unsafe void SetImageLoader (global::Com.Freshchat.Consumer.Sdk.IFreshchatImageLoader imageLoader)
		{
			const string __id = "setImageLoader.(Lcom/freshchat/consumer/sdk/FreshchatImageLoader;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((imageLoader == null) ? IntPtr.Zero : ((global::Java.Lang.Object) imageLoader).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (imageLoader);
			}
		}

		/// <summary>
		/// Class-typed argument, so Handle is read without a cast. Returns the Java result so calls
		/// can be chained.
		/// </summary>
		[Register ("setNotificationConfig", "(Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat SetNotificationConfig (global::Com.Freshchat.Consumer.Sdk.FreshchatNotificationConfig notificationConfig)
		{
			const string __id = "setNotificationConfig.(Lcom/freshchat/consumer/sdk/FreshchatNotificationConfig;)Lcom/freshchat/consumer/sdk/Freshchat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((notificationConfig == null) ? IntPtr.Zero : notificationConfig.Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (notificationConfig);
			}
		}

		/// <summary>
		/// Returns void, unlike the user setters, so it cannot be chained. A null token reaches
		/// Java as null.
		/// </summary>
		[Register ("setPushRegistrationToken", "(Ljava/lang/String;)V", "")]
		public unsafe void SetPushRegistrationToken (string token)
		{
			const string __id = "setPushRegistrationToken.(Ljava/lang/String;)V";
			IntPtr native_token = JNIEnv.NewString (token);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_token);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_token);
			}
		}

		/// <summary>
		/// The two SetUser overloads call different Java signatures: this one takes a user object,
		/// the next a token string. A bare null argument is ambiguous between them and will not
		/// compile without a cast.
		/// </summary>
		[Register ("setUser", "(Lcom/freshchat/consumer/sdk/FreshchatUser;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat SetUser (global::Com.Freshchat.Consumer.Sdk.FreshchatUser freshchatUser)
		{
			const string __id = "setUser.(Lcom/freshchat/consumer/sdk/FreshchatUser;)Lcom/freshchat/consumer/sdk/Freshchat;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((freshchatUser == null) ? IntPtr.Zero : freshchatUser.Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (freshchatUser);
			}
		}

		/// <summary>
		/// Token overload. The string is converted to a local Java string and released in finally.
		/// </summary>
		[Register ("setUser", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat SetUser (string jwtIdToken)
		{
			const string __id = "setUser.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_jwtIdToken = JNIEnv.NewString (jwtIdToken);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_jwtIdToken);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_jwtIdToken);
			}
		}

		/// <summary>
		/// Converts properties to a local java.util.Map. For example, {"plan": "pro"} becomes a
		/// one-entry map, and a null dictionary gives a zero handle.
		/// </summary>
		[Register ("setUserProperties", "(Ljava/util/Map;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat SetUserProperties (global::System.Collections.Generic.IDictionary<string, string> properties)
		{
			const string __id = "setUserProperties.(Ljava/util/Map;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_properties = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (properties);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_properties);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_properties);
				global::System.GC.KeepAlive (properties);
			}
		}

		/// <summary>
		/// Both key and value become Java strings. Either may be null, which Java receives as null.
		/// </summary>
		[Register ("setUserProperty", "(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;", "")]
		public unsafe global::Com.Freshchat.Consumer.Sdk.Freshchat SetUserProperty (string key, string value)
		{
			const string __id = "setUserProperty.(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Freshchat;";
			IntPtr native_key = JNIEnv.NewString (key);
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_key);
				__args [1] = new JniArgumentValue (native_value);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Freshchat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_key);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		/// <summary>
		/// Single-argument overload. The two-argument version below calls a separate Java method.
		/// </summary>
		[Register ("showConversations", "(Landroid/content/Context;)V", "")]
		public static unsafe void ShowConversations (global::Android.Content.Context activityContext)
		{
			const string __id = "showConversations.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((activityContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityContext).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (activityContext);
			}
		}

		/// <summary>
		/// Adds an options object. A null options value reaches Java as null rather than falling
		/// back to the other overload.
		/// </summary>
		[Register ("showConversations", "(Landroid/content/Context;Lcom/freshchat/consumer/sdk/ConversationOptions;)V", "")]
		public static unsafe void ShowConversations (global::Android.Content.Context activityContext, global::Com.Freshchat.Consumer.Sdk.ConversationOptions conversationOptions)
		{
			const string __id = "showConversations.(Landroid/content/Context;Lcom/freshchat/consumer/sdk/ConversationOptions;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((activityContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityContext).Handle);
				__args [1] = new JniArgumentValue ((conversationOptions == null) ? IntPtr.Zero : conversationOptions.Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (activityContext);
				global::System.GC.KeepAlive (conversationOptions);
			}
		}

		/// <summary>
		/// Context-only overload, a separate Java method from the one taking options.
		/// </summary>
		[Register ("showFAQs", "(Landroid/content/Context;)V", "")]
		public static unsafe void ShowFAQs (global::Android.Content.Context activityContext)
		{
			const string __id = "showFAQs.(Landroid/content/Context;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((activityContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityContext).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (activityContext);
			}
		}

		/// <summary>
		/// The options argument is class-typed, so its Handle is read directly.
		/// </summary>
		[Register ("showFAQs", "(Landroid/content/Context;Lcom/freshchat/consumer/sdk/FaqOptions;)V", "")]
		public static unsafe void ShowFAQs (global::Android.Content.Context activityContext, global::Com.Freshchat.Consumer.Sdk.FaqOptions faqOptions)
		{
			const string __id = "showFAQs.(Landroid/content/Context;Lcom/freshchat/consumer/sdk/FaqOptions;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((activityContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) activityContext).Handle);
				__args [1] = new JniArgumentValue ((faqOptions == null) ? IntPtr.Zero : faqOptions.Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (activityContext);
				global::System.GC.KeepAlive (faqOptions);
			}
		}

		/// <summary>
		/// Three arguments in JNI order: context, name, then the properties map. The finally
		/// releases the two created local references and keeps the two managed objects alive.
		/// </summary>
		[Register ("trackEvent", "(Landroid/content/Context;Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void TrackEvent (global::Android.Content.Context context, string name, global::System.Collections.Generic.IDictionary<string, global::Java.Lang.Object> properties)
		{
			const string __id = "trackEvent.(Landroid/content/Context;Ljava/lang/String;Ljava/util/Map;)V";
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_properties = global::Android.Runtime.JavaDictionary<string, global::Java.Lang.Object>.ToLocalJniHandle (properties);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				__args [1] = new JniArgumentValue (native_name);
				__args [2] = new JniArgumentValue (native_properties);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_properties);
				global::System.GC.KeepAlive (context);
				global::System.GC.KeepAlive (properties);
			}
		}

		/// <summary>
		/// On the first handler, EventHelper creates an implementor, assigns it to
		/// FreshchatUserInteractionListener and stores it in the weak field. Later handlers are
		/// added to that same implementor.
		/// </summary>
		public event EventHandler UserInteraction {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor> (
						ref weak_implementor___SetFreshchatUserInteractionListener,
						__CreateIFreshchatUserInteractionListenerImplementor,
						__v => FreshchatUserInteractionListener = __v,
						__h => __h.OnUserInteractionHandler += value);
			}
			// Removes the handler. Once the implementor reports empty through __IsEmpty, the Java
			// listener is set to null and the weak field is cleared.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor> (
						ref weak_implementor___SetFreshchatUserInteractionListener,
						global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor.__IsEmpty,
						__v => FreshchatUserInteractionListener = null,
						__h => __h.OnUserInteractionHandler -= value);
			}
		}

		/// <summary>
		/// Shares the weak field and implementor with UserInteraction, so handlers for either event
		/// ride on one Java listener, which is cleared only when __IsEmpty reports no handlers
		/// left.
		/// </summary>
		public event EventHandler UserLeaveHint {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor> (
						ref weak_implementor___SetFreshchatUserInteractionListener,
						__CreateIFreshchatUserInteractionListenerImplementor,
						__v => FreshchatUserInteractionListener = __v,
						__h => __h.OnUserLeaveHintHandler += value);
			}
			// Removing only this event's handlers may leave the shared listener in place while
			// UserInteraction still has handlers.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor> (
						ref weak_implementor___SetFreshchatUserInteractionListener,
						global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor.__IsEmpty,
						__v => FreshchatUserInteractionListener = null,
						__h => __h.OnUserLeaveHintHandler -= value);
			}
		}

		/// <summary>
		/// Factory that EventHelper calls when no live implementor exists. It passes this object to
		/// the implementor.
		/// </summary>
		global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor __CreateIFreshchatUserInteractionListenerImplementor ()
		{
			return new global::Com.Freshchat.Consumer.Sdk.IFreshchatUserInteractionListenerImplementor (this);
		}

		/// <summary>
		/// Same pattern with its own weak field: the first handler creates and assigns an
		/// implementor through WebviewListener, and later handlers join it.
		/// </summary>
		public event EventHandler<global::Com.Freshchat.Consumer.Sdk.FreshchatWebViewEventArgs> Webview {
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerImplementor> (
						ref weak_implementor___SetWebviewListener,
						__CreateIFreshchatWebViewListenerImplementor,
						__v => WebviewListener = __v,
						__h => __h.Handler += value);
			}
			// After the last handler is removed, WebviewListener is set to null, so Java stops
			// calling into the implementor.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListener, global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerImplementor> (
						ref weak_implementor___SetWebviewListener,
						global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerImplementor.__IsEmpty,
						__v => WebviewListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory for the Webview event. It passes this object to the new implementor.
		/// </summary>
		global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerImplementor __CreateIFreshchatWebViewListenerImplementor ()
		{
			return new global::Com.Freshchat.Consumer.Sdk.IFreshchatWebViewListenerImplementor (this);
		}
	}
}
