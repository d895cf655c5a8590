/*
 * Exposes a Java image-load request object to .NET. Each property or method forwards to the
 * matching Java method through the shared _members table, which finds the method by a
 * "name.signature" id string. For calls in the other direction, each Java method is registered
 * with a connector (a Get…Handler method). The connector lazily builds a delegate to a static n_…
 * callback, which finds the managed wrapper and calls its virtual member, so a managed override
 * runs when Java calls that method. Error and placeholder resource ids, target size, transform,
 * Uri and the aspect-ratio flag can be read; size, transform and flag can also be set, and the
 * nested TransformType wraps a Java enum.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']"
	[Register ("com/freshchat/consumer/sdk/FreshchatImageLoaderRequest", DoNotGenerateAcw=true)]
	public class FreshchatImageLoaderRequest : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle of the Java class, taken from _members so it names the same class that
		/// every call here resolves against.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Member table for the Java class. Every instance call in this class finds its JNI method
		/// through it by an id string of the form "name.signature", so each id must match the Java
		/// method's JNI signature exactly or the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/freshchat/consumer/sdk/FreshchatImageLoaderRequest", typeof (FreshchatImageLoaderRequest));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base type the same member table, so inherited calls and the calls here
			// agree on which Java class they target.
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
			// Managed type this wrapper stands for. The base type compares it with the instance's
			// runtime type to tell a plain instance from a managed subclass when dispatching
			// calls.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. The transfer value says whether this wrapper takes over
		/// the given JNI reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer).
		/// GetObject uses this constructor to build wrappers, and this class declares no public
		/// constructor.
		/// </summary>
		protected FreshchatImageLoaderRequest (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached delegates for the Java-to-managed callbacks, one per registered Java method. Each
		/// starts null and is filled on first request by its Get…Handler method.
		/// </summary>
		static Delegate cb_getErrorResId;
		static Delegate cb_getPlaceholderResId;
		static Delegate cb_getTargetHeight;
		static Delegate cb_setTargetHeight_I;
		static Delegate cb_getTargetWidth;
		static Delegate cb_setTargetWidth_I;
		static Delegate cb_getTransformToApply;
		static Delegate cb_setTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_;
		static Delegate cb_getUri;
		static Delegate cb_setMaintainAspectRatio_Z;
		static Delegate cb_shouldMaintainAspectRatio;

		static Delegate GetGetErrorResIdHandler ()
		{
			// The delegate is built once and then reused on every later request. The cast fixes
			// the native shape: two pointers in (JNI environment, this) and an int out.
			if (cb_getErrorResId == null)
				cb_getErrorResId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetErrorResId);
			return cb_getErrorResId;
		}

		/// <summary>
		/// Called from Java. DoNotTransfer is used because the this-reference belongs to the JNI
		/// frame and must not be deleted here. The value comes from the virtual ErrorResId, so a
		/// managed override answers instead of a call back into Java.
		/// </summary>
		static int n_GetErrorResId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ErrorResId;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getErrorResId' and count(parameter)=0]"
		public virtual unsafe int ErrorResId {
			// The third attribute argument names the connector method. It must match
			// GetGetErrorResIdHandler exactly, because that name is how the callback is found for
			// this Java method.
			[Register ("getErrorResId", "()I", "GetGetErrorResIdHandler")]
			get {
				const string __id = "getErrorResId.()I";
				// The getter takes no arguments, so null is passed for the argument array; the
				// Java int is returned unchanged.
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		static Delegate GetGetPlaceholderResIdHandler ()
		{
			// Same lazy, build-once pattern as the error-id connector, for the placeholder id.
			if (cb_getPlaceholderResId == null)
				cb_getPlaceholderResId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetPlaceholderResId);
			return cb_getPlaceholderResId;
		}

		static int n_GetPlaceholderResId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Routes through the virtual property so that a subclass override is what Java sees.
			return __this.PlaceholderResId;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getPlaceholderResId' and count(parameter)=0]"
		public virtual unsafe int PlaceholderResId {
			[Register ("getPlaceholderResId", "()I", "GetGetPlaceholderResIdHandler")]
			get {
				const string __id = "getPlaceholderResId.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
		}

		static Delegate GetGetTargetHeightHandler ()
		{
			if (cb_getTargetHeight == null)
				cb_getTargetHeight = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTargetHeight);
			return cb_getTargetHeight;
		}

		static int n_GetTargetHeight (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TargetHeight;
		}

		static Delegate GetSetTargetHeight_IHandler ()
		{
			// PPI_V adds one int argument and returns nothing, matching the (I)V setter signature.
			if (cb_setTargetHeight_I == null)
				cb_setTargetHeight_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTargetHeight_I);
			return cb_setTargetHeight_I;
		}

		/// <summary>
		/// Java passes the height as a plain int, so it goes straight to the virtual setter with no
		/// conversion.
		/// </summary>
		static void n_SetTargetHeight_I (IntPtr jnienv, IntPtr native__this, int targetHeight)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TargetHeight = targetHeight;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getTargetHeight' and count(parameter)=0]"
		public virtual unsafe int TargetHeight {
			[Register ("getTargetHeight", "()I", "GetGetTargetHeightHandler")]
			get {
				const string __id = "getTargetHeight.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setTargetHeight", "(I)V", "GetSetTargetHeight_IHandler")]
			set {
				const string __id = "setTargetHeight.(I)V";
				// A single argument slot is allocated on the stack. It only has to live for the
				// duration of the call, so nothing has to be freed afterwards.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetTargetWidthHandler ()
		{
			if (cb_getTargetWidth == null)
				cb_getTargetWidth = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetTargetWidth);
			return cb_getTargetWidth;
		}

		static int n_GetTargetWidth (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.TargetWidth;
		}

		static Delegate GetSetTargetWidth_IHandler ()
		{
			if (cb_setTargetWidth_I == null)
				cb_setTargetWidth_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetTargetWidth_I);
			return cb_setTargetWidth_I;
		}

		static void n_SetTargetWidth_I (IntPtr jnienv, IntPtr native__this, int targetWidth)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TargetWidth = targetWidth;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getTargetWidth' and count(parameter)=0]"
		public virtual unsafe int TargetWidth {
			// Mirrors TargetHeight: the same int getter and setter pairing, with its own pair of
			// callbacks.
			[Register ("getTargetWidth", "()I", "GetGetTargetWidthHandler")]
			get {
				const string __id = "getTargetWidth.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setTargetWidth", "(I)V", "GetSetTargetWidth_IHandler")]
			set {
				const string __id = "setTargetWidth.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		static Delegate GetGetTransformToApplyHandler ()
		{
			// The L in PP_L means the callback returns an object reference as an IntPtr rather
			// than a primitive.
			if (cb_getTransformToApply == null)
				cb_getTransformToApply = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTransformToApply);
			return cb_getTransformToApply;
		}

		static IntPtr n_GetTransformToApply (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the enum constant, released
			// when the JNI frame returns; a null transform becomes a null reference.
			return JNIEnv.ToLocalJniHandle (__this.TransformToApply);
		}

		static Delegate GetSetTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_Handler ()
		{
			if (cb_setTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_ == null)
				cb_setTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_);
			return cb_setTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_;
		}

		static void n_SetTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_ (IntPtr jnienv, IntPtr native__this, IntPtr native_transformToApply)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming reference stays owned by Java (DoNotTransfer). GetObject turns it into
			// the managed enum wrapper, or null when Java passed null.
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType transformToApply = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType> (native_transformToApply, JniHandleOwnership.DoNotTransfer);
			__this.TransformToApply = transformToApply;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getTransformToApply' and count(parameter)=0]"
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType TransformToApply {
			[Register ("getTransformToApply", "()Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;", "GetGetTransformToApplyHandler")]
			get {
				const string __id = "getTransformToApply.()Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;";
				// TransferLocalRef hands the local reference returned by Java to the new wrapper,
				// which releases it. A null Java result gives a null transform.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setTransformToApply", "(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;)V", "GetSetTransformToApply_Lcom_freshchat_consumer_sdk_FreshchatImageLoaderRequest_TransformType_Handler")]
			set {
				const string __id = "setTransformToApply.(Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null transform is sent to Java as a null reference rather than reading
					// Handle from a null object.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the managed wrapper reachable until the Java call has returned.
					// Without this, it could be finalized and its handle released while Java still
					// uses the argument.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Uri has only a getter, so only a getter callback exists for it.
		/// </summary>
		static Delegate GetGetUriHandler ()
		{
			if (cb_getUri == null)
				cb_getUri = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUri);
			return cb_getUri;
		}

		static IntPtr n_GetUri (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Uri);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='getUri' and count(parameter)=0]"
		public virtual unsafe global::Android.Net.Uri Uri {
			[Register ("getUri", "()Landroid/net/Uri;", "GetGetUriHandler")]
			get {
				const string __id = "getUri.()Landroid/net/Uri;";
				// The returned local reference is handed to the Uri wrapper; a null Java Uri gives
				// null.
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Aspect ratio is bound as a method pair, SetMaintainAspectRatio and
		/// ShouldMaintainAspectRatio, rather than as a property, so these callbacks call methods.
		/// </summary>
		static Delegate GetSetMaintainAspectRatio_ZHandler ()
		{
			// Z is the JNI code for boolean, so this shape takes a bool and returns nothing.
			if (cb_setMaintainAspectRatio_Z == null)
				cb_setMaintainAspectRatio_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetMaintainAspectRatio_Z);
			return cb_setMaintainAspectRatio_Z;
		}

		static void n_SetMaintainAspectRatio_Z (IntPtr jnienv, IntPtr native__this, bool maintainAspectRatio)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetMaintainAspectRatio (maintainAspectRatio);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='setMaintainAspectRatio' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setMaintainAspectRatio", "(Z)V", "GetSetMaintainAspectRatio_ZHandler")]
		public virtual unsafe void SetMaintainAspectRatio (bool maintainAspectRatio)
		{
			const string __id = "setMaintainAspectRatio.(Z)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// The bool travels as a JNI boolean in the single argument slot.
			__args [0] = new JniArgumentValue (maintainAspectRatio);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate GetShouldMaintainAspectRatioHandler ()
		{
			if (cb_shouldMaintainAspectRatio == null)
				cb_shouldMaintainAspectRatio = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_ShouldMaintainAspectRatio);
			return cb_shouldMaintainAspectRatio;
		}

		static bool n_ShouldMaintainAspectRatio (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method so that a managed override decides the answer Java
			// receives.
			return __this.ShouldMaintainAspectRatio ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest']/method[@name='shouldMaintainAspectRatio' and count(parameter)=0]"
		[Register ("shouldMaintainAspectRatio", "()Z", "GetShouldMaintainAspectRatioHandler")]
		public virtual unsafe bool ShouldMaintainAspectRatio ()
		{
			const string __id = "shouldMaintainAspectRatio.()Z";
			return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest$TransformType']"
		[Register ("com/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType", DoNotGenerateAcw=true)]
		public sealed class TransformType : global::Java.Lang.Enum {
			/// <summary>
			/// Declared with new to hide the class_ref inherited from the Java enum base type. It
			/// resolves the nested Java class, whose JNI name joins outer and inner class with a $.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest$TransformType']/field[@name='CIRCULAR']"
			[Register ("CIRCULAR")]
			public static global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType Circular {
				// Reads the Java static field on every access and wraps the returned local
				// reference; this property keeps no managed copy of the constant.
				get {
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType> (_members.StaticFields.GetObjectValue ("CIRCULAR.Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Separate member table for the nested enum class, distinct from the outer class's
			/// table.
			/// </summary>
			static readonly JniPeerMembers _members =  new XAPeerMembers ("com/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType", typeof (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType));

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
			/// Wraps a Java enum constant reference. Values are obtained through Circular, ValueOf
			/// or Values.
			/// </summary>
			internal TransformType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest$TransformType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType ValueOf (string name)
			{
				// Creates a Java string as a local reference, deleted in the finally block whether
				// or not valueOf throws. Java's enum valueOf matches names case-sensitively, so
				// "CIRCULAR" resolves but "circular" makes the Java call throw.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					// Static call: no instance is passed, only the name argument.
					var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;", __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatImageLoaderRequest$TransformType']/method[@name='values' and count(parameter)=0]"
			[Register ("values", "()[Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType[] Values ()
			{
				const string __id = "values.()[Lcom/freshchat/consumer/sdk/FreshchatImageLoaderRequest$TransformType;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// GetArray copies the returned Java array into a new managed array of wrappers
					// and takes over the local reference, so each call yields a separate array.
					return (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.FreshchatImageLoaderRequest.TransformType));
				} finally {
				}
			}

		}

	}
}
