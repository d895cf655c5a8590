/*
 * Exposes a Java enum of message-fragment kinds as a sealed managed class. Each constant property
 * reads the matching static field from the Java class on every access and wraps the returned
 * object. `AsInt` and `Clz` are abstract on the Java side and run each constant's own code.
 * `FromInt`, `ValueOf` and `Values` are static Java calls whose results are turned into managed
 * wrappers. All member lookups use the static `_members` table built from the Java class name. New
 * instances cannot be created from managed code; wrappers exist only for Java objects that already
 * exist.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/FragmentType", DoNotGenerateAcw=true)]
	public sealed class FragmentType : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='AUDIO']"
		[Register ("AUDIO")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Audio {
			get {
				// Reads the static field `AUDIO` by name and type signature on each access;
				// nothing is cached on the managed side. `TransferLocalRef` lets `GetObject`
				// release the field's local reference after wrapping it.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("AUDIO.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='BOT_FILE_ATTACHMENT']"
		[Register ("BOT_FILE_ATTACHMENT")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType BotFileAttachment {
			get {
				// The Java constant `BOT_FILE_ATTACHMENT` appears as `BotFileAttachment`; the read
				// is identical, and only the field string differs.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("BOT_FILE_ATTACHMENT.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='BUTTON']"
		[Register ("BUTTON")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Button {
			get {
				// Reads the `BUTTON` field. The signature string must name the enum's own Java
				// type, or the field lookup fails.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("BUTTON.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='CALENDAR_EVENT']"
		[Register ("CALENDAR_EVENT")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType CalendarEvent {
			get {
				// Reads the `CALENDAR_EVENT` field, again performing a fresh JNI static-field read
				// on each property access.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("CALENDAR_EVENT.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='CALLBACK_BUTTON']"
		[Register ("CALLBACK_BUTTON")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType CallbackButton {
			get {
				// Reads the `CALLBACK_BUTTON` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("CALLBACK_BUTTON.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='COLLECTION']"
		[Register ("COLLECTION")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Collection {
			get {
				// Reads the `COLLECTION` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("COLLECTION.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='FILE_ATTACHMENT']"
		[Register ("FILE_ATTACHMENT")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType FileAttachment {
			get {
				// Reads the `FILE_ATTACHMENT` field, which is a separate constant from
				// `BOT_FILE_ATTACHMENT` above.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("FILE_ATTACHMENT.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='IMAGE']"
		[Register ("IMAGE")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Image {
			get {
				// Reads the `IMAGE` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("IMAGE.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='QUICK_REPLY_BUTTON']"
		[Register ("QUICK_REPLY_BUTTON")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType QuickReplyButton {
			get {
				// Reads the `QUICK_REPLY_BUTTON` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("QUICK_REPLY_BUTTON.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='STATIC_TEMPLATE']"
		[Register ("STATIC_TEMPLATE")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType StaticTemplate {
			get {
				// Reads `STATIC_TEMPLATE`, which is a distinct Java constant from `TEMPLATE`
				// below.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("STATIC_TEMPLATE.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='TEMPLATE']"
		[Register ("TEMPLATE")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Template {
			get {
				// Reads the `TEMPLATE` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("TEMPLATE.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='TEXT']"
		[Register ("TEXT")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Text {
			get {
				// Reads the `TEXT` field through the same static-field path.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("TEXT.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/field[@name='VIDEO']"
		[Register ("VIDEO")]
		public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType Video {
			get {
				// Reads the `VIDEO` field, the last constant property exposed here.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (_members.StaticFields.GetObjectValue ("VIDEO.Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Returns the JNI class handle of the Java enum class, taken from the shared `_members`
		/// table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands base-class code this enum's own member table, so lookups resolve against
			// FragmentType rather than `Java.Lang.Enum`.
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Together with `ThresholdType`, reports this binding's own Java class and managed
			// type for the runtime's dispatch decisions.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// The single member table for the enum; every field, instance-method and static-method
		/// string below is resolved through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/FragmentType", typeof (FragmentType));

		/// <summary>
		/// Internal and called only with an existing reference: it wraps Java enum objects, which
		/// Java itself creates.
		/// </summary>
		internal FragmentType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		public unsafe global::Java.Lang.Class? Clz {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/method[@name='getClz' and count(parameter)=0]"
			[Register ("getClz", "()Ljava/lang/Class;", "")]
			get {
				// The id combines the method name and JNI signature, as `_members` requires.
				const string __id = "getClz.()Ljava/lang/Class;";
				// Uses the abstract-invocation path because `getClz` is abstract in the Java enum,
				// so the call always dispatches to the constant's own implementation.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
				// Wraps the returned class reference and releases the local reference. The result
				// is declared nullable, so a null from Java reaches the caller as null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/method[@name='asInt' and count(parameter)=0]"
		[Register ("asInt", "()I", "")]
		public unsafe int AsInt ()
		{
			const string __id = "asInt.()I";
			// `asInt` is also abstract in Java; the call runs the constant's own body and returns
			// its 32-bit result unchanged.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/method[@name='fromInt' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("fromInt", "(I)Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;", "")]
		public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType? FromInt (int value)
		{
			// `FromInt` is a static Java call taking one `int` argument in a stack-allocated slot.
			// The return is declared nullable; what comes back for an unmatched value is decided
			// in Java.
			const string __id = "fromInt.(I)Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// The returned enum reference is wrapped and its local reference released through
			// `TransferLocalRef`.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;", "")]
		public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType ValueOf (string name)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;";
			// The name becomes a temporary Java string that is deleted in `finally`, even if the
			// lookup throws.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// Standard Java enum `valueOf` throws when no constant has exactly this name, and
				// that exception surfaces in managed code.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='FragmentType']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;", "")]
		public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType[] Values ()
		{
			// Calls the enum's static `values()` method, which in standard Java returns a new
			// array in declaration order on each call.
			const string __id = "values.()[Lcom/freshchat/consumer/sdk/beans/fragment/FragmentType;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// `GetArray` copies the Java array into a managed array of FragmentType wrappers, and
			// `TransferLocalRef` releases the array reference afterwards.
			return (global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.FragmentType));
		}
	}
}
