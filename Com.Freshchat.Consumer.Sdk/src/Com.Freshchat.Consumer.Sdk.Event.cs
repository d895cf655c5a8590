/*
 * Exposes a Java event type to managed code. An Event object carries an event name and a map of
 * properties keyed by Property. EventName and Property wrap two Java enums whose constants are
 * read from Java static fields. Calls from C# go through each type's own JniPeerMembers table,
 * which finds Java methods and fields by name-plus-signature strings and invokes them over JNI.
 * Calls the other way, when Java invokes getProperties, setProperties, getEventName or
 * setEventName on an object whose managed type derives from Event, enter through the static n_
 * methods, which the runtime reaches via connector methods named in each Register attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk {

	/// <java-name>com/freshchat/consumer/sdk/Event</java-name>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/Event", DoNotGenerateAcw=true)]
	public class Event : global::Java.Lang.Object {
		/// <summary>
		/// Cached JNI callback for getProperties. It stays null until GetGetPropertiesHandler first
		/// runs, then keeps the delegate reachable so it is not collected while native code may
		/// still call it.
		/// </summary>
		static Delegate? cb_getProperties;
#pragma warning disable 0169
		/// <summary>
		/// Connector named by the Register attribute on the Properties getter. The runtime calls it
		/// by that name when it registers native methods for a managed subclass, which is why
		/// nothing in C# calls it directly.
		/// </summary>
		static Delegate GetGetPropertiesHandler ()
		{
			// Creates the wrapped delegate only on the first call. The cast picks the delegate
			// type whose signature matches n_GetProperties: the JNI environment and receiver
			// pointers in, an object reference out.
			if (cb_getProperties == null)
				cb_getProperties = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetProperties);
			return cb_getProperties;
		}

		/// <summary>
		/// Java-to-managed entry for getProperties. jnienv is the JNI environment of the calling
		/// thread and native__this is the Java receiver. GetObject maps the receiver to its managed
		/// peer with DoNotTransfer because that reference belongs to the Java caller.
		/// </summary>
		static IntPtr n_GetProperties (IntPtr jnienv, IntPtr native__this)
		{
			// Reads the managed Properties value, which may come from an override, and converts it
			// to a new local Java Map reference that JNI hands back to the Java caller.
			return global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Properties);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached JNI callback for setProperties, filled on first use by
		/// GetSetProperties_Ljava_util_Map_Handler in the same way as cb_getProperties.
		/// </summary>
		static Delegate? cb_setProperties_Ljava_util_Map_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute of the Properties setter. Its delegate type
		/// takes the environment, the receiver and one object argument and returns nothing,
		/// matching n_SetProperties_Ljava_util_Map_.
		/// </summary>
		static Delegate GetSetProperties_Ljava_util_Map_Handler ()
		{
			if (cb_setProperties_Ljava_util_Map_ == null)
				cb_setProperties_Ljava_util_Map_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetProperties_Ljava_util_Map_);
			return cb_setProperties_Ljava_util_Map_;
		}

		/// <summary>
		/// Runs when Java calls setProperties(Map) on an object with a managed peer. Both the
		/// receiver and the map argument are borrowed references owned by the Java caller, so
		/// neither is taken over here.
		/// </summary>
		static void n_SetProperties_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_properties)
		{
			global::Com.Freshchat.Consumer.Sdk.Event __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the incoming java.util.Map as an IDictionary keyed by Property. The
			// null-forgiving operator only silences the compiler and adds no runtime check.
			global::System.Collections.Generic.IDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>? properties = global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>.FromJniHandle (native_properties, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches through the virtual setter, so an override in a managed subclass receives
			// the call.
			__this.Properties = properties;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes the event's property map by calling Java getProperties and
		/// setProperties on every access. Nothing is cached on the managed side, so two reads make
		/// two JNI calls.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>? Properties {
			[Register ("getProperties", "()Ljava/util/Map;", "GetGetPropertiesHandler")]
			get {
				const string __id = "getProperties.()Ljava/util/Map;";
				// Virtual dispatch by the id string: the Java method that runs is resolved on the
				// object's runtime Java class, and the result comes back as a local reference.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef hands that local reference to the returned wrapper, so it must
				// not be deleted here. The null-forgiving operator adds no runtime check.
				return global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			[Register ("setProperties", "(Ljava/util/Map;)V", "GetSetProperties_Ljava_util_Map_Handler")]
			set {
				const string __id = "setProperties.(Ljava/util/Map;)V";
				// Converts the managed dictionary to a Java Map local reference before the call,
				// because JNI arguments must be Java references.
				IntPtr native_value = global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Event.Property, global::Java.Lang.Object>.ToLocalJniHandle (value);
				try {
					// Arguments are packed into a stack buffer of JniArgumentValue, one slot per
					// Java parameter. Its size must match the parameter list in the signature
					// inside __id.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The slot holds only the raw handle, so native_value must stay valid until
					// the call returns. The finally block ensures this by deleting it only
					// afterwards.
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Frees the local reference made above whether or not the Java call throws.
					// JNI local reference tables are limited, so leaking one per assignment in a
					// long loop on one thread could exhaust them.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					// Keeps value reachable until the Java call has returned, so the garbage
					// collector cannot release it or any Java object it wraps while Java may still
					// be using it.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached callback for getEventName, created lazily by GetGetEventNameHandler.
		/// </summary>
		static Delegate? cb_getEventName;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on GetEventName. It follows the same lazy
		/// pattern as the other handlers, with a delegate type taking two pointers and returning an
		/// object reference.
		/// </summary>
		static Delegate GetGetEventNameHandler ()
		{
			if (cb_getEventName == null)
				cb_getEventName = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventName);
			return cb_getEventName;
		}

		/// <summary>
		/// Java-to-managed entry for getEventName. It finds the managed peer of the receiver and
		/// calls its virtual GetEventName, so a managed override supplies the value Java sees.
		/// </summary>
		static IntPtr n_GetEventName (IntPtr jnienv, IntPtr native__this)
		{
			// JNIEnv.ToLocalJniHandle turns the returned EventName wrapper into a fresh local
			// reference, which JNI returns to the Java caller.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetEventName ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached callback for setEventName(EventName), created on first use by its connector
		/// below.
		/// </summary>
		static Delegate? cb_setEventName_Lcom_freshchat_consumer_sdk_Event_EventName_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on SetEventName. After the first call it
		/// returns the delegate stored in the field.
		/// </summary>
		static Delegate GetSetEventName_Lcom_freshchat_consumer_sdk_Event_EventName_Handler ()
		{
			if (cb_setEventName_Lcom_freshchat_consumer_sdk_Event_EventName_ == null)
				cb_setEventName_Lcom_freshchat_consumer_sdk_Event_EventName_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEventName_Lcom_freshchat_consumer_sdk_Event_EventName_);
			return cb_setEventName_Lcom_freshchat_consumer_sdk_Event_EventName_;
		}

		/// <summary>
		/// Runs when Java calls setEventName on an object with a managed peer. native_eventName is
		/// the enum constant passed by the Java caller and is still owned by that caller.
		/// </summary>
		static void n_SetEventName_Lcom_freshchat_consumer_sdk_Event_EventName_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventName)
		{
			global::Com.Freshchat.Consumer.Sdk.Event __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetObject with DoNotTransfer maps the Java constant to an EventName wrapper without
			// taking over the caller's reference. A zero handle gives null, which is why the local
			// is nullable.
			global::Com.Freshchat.Consumer.Sdk.Event.EventName? eventName = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (native_eventName, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual method, so a managed override runs. Without an override, the base
			// SetEventName forwards to the Java implementation.
			__this.SetEventName (eventName);
		}
#pragma warning restore 0169

		/// <summary>
		/// Binds this class to the Java class by its JNI name and managed type. Every id string
		/// used by the instance and static members of Event is resolved against this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/Event", typeof (Event));
		/// <summary>
		/// Handle of the Java class object, exposed internally. The new modifier hides the
		/// same-named member of Java.Lang.Object so that this type reports its own class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the base class and the JNI helpers reach this class's members table. It is hidden
		/// from the debugger and from editor completion because it is plumbing, not part of the
		/// event API.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType describe the exact Java class and managed type this
		/// wrapper binds. The base class compares them against the runtime type of an instance.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the managed type recorded in _members, which is typeof(Event) and not the
		/// runtime type. For an instance of a subclass it therefore differs from GetType().
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		protected Event (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event']/constructor[@name='Event' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Event () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object already exists for this instance, such as when
			// Java constructed it and the runtime then built the managed peer. Creating a second
			// Java object must then be skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() rather than typeof(Event) gives a managed subclass an instance
				// of its own Java class. Java calls on that object can then reach managed
				// overrides through the n_ callbacks.
				var __id = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
				// Attaches the new Java object to this wrapper. TransferLocalRef lets the wrapper
				// take over the local reference, so no explicit delete follows.
				SetHandle (__id.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java no-argument constructor on the object allocated in the first step.
				// The order is Start, SetHandle, Finish, so the handle is attached before the Java
				// constructor body runs.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <java-name>
		/// setEventName
		/// </java-name>
		[Register ("setEventName", "(Lcom/freshchat/consumer/sdk/Event$EventName;)V", "GetSetEventName_Lcom_freshchat_consumer_sdk_Event_EventName_Handler")]
		public virtual unsafe void SetEventName (global::Com.Freshchat.Consumer.Sdk.Event.EventName? eventName)
		{
			// The id joins the Java method name and its JNI signature with a dot. The nested class
			// appears as Event$EventName, the form JNI uses for inner classes.
			const string __id = "setEventName.(Lcom/freshchat/consumer/sdk/Event$EventName;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null eventName is sent as a zero handle, which Java receives as null. How the
				// Java method treats null is decided in Java, not here.
				__args [0] = new JniArgumentValue ((eventName == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventName).Handle);
				// Virtual call: Java resolves setEventName on the runtime class of this object.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps eventName alive until after the call, because only its raw handle sits in
				// the argument buffer and the garbage collector does not count that as a
				// reference.
				global::System.GC.KeepAlive (eventName);
			}
		}

		/// <java-name>
		/// getEventName
		/// </java-name>
		[Register ("getEventName", "()Lcom/freshchat/consumer/sdk/Event$EventName;", "GetGetEventNameHandler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Event.EventName? GetEventName ()
		{
			const string __id = "getEventName.()Lcom/freshchat/consumer/sdk/Event$EventName;";
			// Calls Java getEventName. The result is either a local reference to one of the enum
			// constants or a zero handle.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// GetObject takes ownership of the local reference and returns an EventName wrapper,
			// or null when Java returned null.
			return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']"
		[Register ("com/freshchat/consumer/sdk/Event$EventName", DoNotGenerateAcw=true)]
		public sealed class EventName : global::Java.Lang.Enum {
			/// <summary>
			/// Members table for the nested Java enum. It is separate from Event's table because
			/// field and method ids are looked up per Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/Event$EventName", typeof (EventName));
			/// <summary>
			/// Class handle of the Java enum type, hiding the inherited member of the same name.
			/// </summary>
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// These overrides do the same plumbing as in Event, here reporting the enum's own
			/// class and managed type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// EventName wrappers are built only by the runtime, from existing Java references.
			/// Java enum constants cannot be created from outside, so the constructor is internal
			/// and there is no public one.
			/// </summary>
			internal EventName (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Text returned by the Java getName method, fetched over JNI on each read. It is a
			/// method separate from Java's Enum.name(), so it need not equal the constant's
			/// identifier.
			/// </summary>
			public unsafe string Name {
				[Register ("getName", "()Ljava/lang/String;", "")]
				get {
					const string __id = "getName.()Ljava/lang/String;";
					// InvokeAbstractObjectMethod dispatches virtually on the Java object, so the
					// getName implementation of the actual constant is the one run.
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					// GetString copies the Java string into a managed string and releases the
					// local reference. The null-forgiving operator adds no check if Java returns
					// null.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventBotFAQOpen']"
			[Register ("FCEventBotFAQOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventBotFAQOpen {
				// Each constant below is read from the Java static field of the same name every
				// time its getter runs, through this enum's members table.
				get {
					// A field id is the field name and its type descriptor joined by a dot. A
					// mismatch with the Java class shows up only as a Java error when the getter
					// runs.
					const string __id = "FCEventBotFAQOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					// Returns a local reference to the enum constant held by the static field.
					var __rm = _members.StaticFields.GetObjectValue (__id);
					// Wraps that reference and takes ownership of it. Because each Java enum
					// constant is a single instance, successive reads refer to the same Java
					// object.
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventBotFAQVote']"
			[Register ("FCEventBotFAQVote")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventBotFAQVote {
				get {
					const string __id = "FCEventBotFAQVote.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventBotFileAttachmentUpload']"
			[Register ("FCEventBotFileAttachmentUpload")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventBotFileAttachmentUpload {
				get {
					const string __id = "FCEventBotFileAttachmentUpload.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventButtonReceive']"
			[Register ("FCEventButtonReceive")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventButtonReceive {
				get {
					const string __id = "FCEventButtonReceive.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventButtonSent']"
			[Register ("FCEventButtonSent")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventButtonSent {
				get {
					const string __id = "FCEventButtonSent.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarBookingFailure']"
			[Register ("FCEventCalendarBookingFailure")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarBookingFailure {
				// Like every constant getter here, this makes one JNI field read per access. Code
				// that uses a constant inside a loop can read it once into a local.
				get {
					const string __id = "FCEventCalendarBookingFailure.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarBookingRetry']"
			[Register ("FCEventCalendarBookingRetry")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarBookingRetry {
				get {
					const string __id = "FCEventCalendarBookingRetry.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarBookingSuccess']"
			[Register ("FCEventCalendarBookingSuccess")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarBookingSuccess {
				get {
					const string __id = "FCEventCalendarBookingSuccess.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarFindTimeSlotClick']"
			[Register ("FCEventCalendarFindTimeSlotClick")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarFindTimeSlotClick {
				get {
					const string __id = "FCEventCalendarFindTimeSlotClick.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarInviteCancel']"
			[Register ("FCEventCalendarInviteCancel")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarInviteCancel {
				get {
					const string __id = "FCEventCalendarInviteCancel.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCalendarNoTimeSlotFound']"
			[Register ("FCEventCalendarNoTimeSlotFound")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCalendarNoTimeSlotFound {
				get {
					const string __id = "FCEventCalendarNoTimeSlotFound.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCarouselOptionSelect']"
			[Register ("FCEventCarouselOptionSelect")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCarouselOptionSelect {
				get {
					const string __id = "FCEventCarouselOptionSelect.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCarouselOptionView']"
			[Register ("FCEventCarouselOptionView")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCarouselOptionView {
				get {
					const string __id = "FCEventCarouselOptionView.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCarouselShow']"
			[Register ("FCEventCarouselShow")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCarouselShow {
				get {
					const string __id = "FCEventCarouselShow.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventChannelListOpen']"
			[Register ("FCEventChannelListOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventChannelListOpen {
				get {
					const string __id = "FCEventChannelListOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventConversationOpen']"
			[Register ("FCEventConversationOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventConversationOpen {
				// The Register attribute name and the field name inside __id must both match the
				// Java field. Renaming the C# property alone keeps the lookup working, while
				// changing either string breaks it.
				get {
					const string __id = "FCEventConversationOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCsatExpiry']"
			[Register ("FCEventCsatExpiry")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCsatExpiry {
				get {
					const string __id = "FCEventCsatExpiry.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCsatOpen']"
			[Register ("FCEventCsatOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCsatOpen {
				get {
					const string __id = "FCEventCsatOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventCsatSubmit']"
			[Register ("FCEventCsatSubmit")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventCsatSubmit {
				get {
					const string __id = "FCEventCsatSubmit.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventDatePickerSelect']"
			[Register ("FCEventDatePickerSelect")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventDatePickerSelect {
				get {
					const string __id = "FCEventDatePickerSelect.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventDatePickerShow']"
			[Register ("FCEventDatePickerShow")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventDatePickerShow {
				get {
					const string __id = "FCEventDatePickerShow.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventDropDownSent']"
			[Register ("FCEventDropDownSent")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventDropDownSent {
				get {
					const string __id = "FCEventDropDownSent.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventDropDownShow']"
			[Register ("FCEventDropDownShow")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventDropDownShow {
				get {
					const string __id = "FCEventDropDownShow.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFAQCategoryListOpen']"
			[Register ("FCEventFAQCategoryListOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFAQCategoryListOpen {
				get {
					const string __id = "FCEventFAQCategoryListOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFAQListOpen']"
			[Register ("FCEventFAQListOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFAQListOpen {
				get {
					const string __id = "FCEventFAQListOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFAQOpen']"
			[Register ("FCEventFAQOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFAQOpen {
				get {
					const string __id = "FCEventFAQOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFAQSearch']"
			[Register ("FCEventFAQSearch")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFAQSearch {
				get {
					const string __id = "FCEventFAQSearch.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFAQVote']"
			[Register ("FCEventFAQVote")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFAQVote {
				get {
					const string __id = "FCEventFAQVote.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFileAttachmentOpen']"
			[Register ("FCEventFileAttachmentOpen")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFileAttachmentOpen {
				get {
					const string __id = "FCEventFileAttachmentOpen.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFileAttachmentOpenError']"
			[Register ("FCEventFileAttachmentOpenError")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFileAttachmentOpenError {
				get {
					const string __id = "FCEventFileAttachmentOpenError.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFileAttachmentUploadError']"
			[Register ("FCEventFileAttachmentUploadError")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFileAttachmentUploadError {
				get {
					const string __id = "FCEventFileAttachmentUploadError.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventFileAttachmentUploadSuccess']"
			[Register ("FCEventFileAttachmentUploadSuccess")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventFileAttachmentUploadSuccess {
				get {
					const string __id = "FCEventFileAttachmentUploadSuccess.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventHideOriginalClick']"
			[Register ("FCEventHideOriginalClick")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventHideOriginalClick {
				get {
					const string __id = "FCEventHideOriginalClick.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventIdTokenStatusChange']"
			[Register ("FCEventIdTokenStatusChange")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventIdTokenStatusChange {
				// A Java static field holding null would come back as a null wrapper, which is why
				// these properties are declared nullable.
				get {
					const string __id = "FCEventIdTokenStatusChange.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventLinkTap']"
			[Register ("FCEventLinkTap")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventLinkTap {
				get {
					const string __id = "FCEventLinkTap.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventMessageReceive']"
			[Register ("FCEventMessageReceive")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventMessageReceive {
				get {
					const string __id = "FCEventMessageReceive.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventMessageSent']"
			[Register ("FCEventMessageSent")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventMessageSent {
				get {
					const string __id = "FCEventMessageSent.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventNotificationReceive']"
			[Register ("FCEventNotificationReceive")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventNotificationReceive {
				get {
					const string __id = "FCEventNotificationReceive.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventQuickActionSelect']"
			[Register ("FCEventQuickActionSelect")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventQuickActionSelect {
				get {
					const string __id = "FCEventQuickActionSelect.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventScreenView']"
			[Register ("FCEventScreenView")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventScreenView {
				get {
					const string __id = "FCEventScreenView.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventShowOriginalClick']"
			[Register ("FCEventShowOriginalClick")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventShowOriginalClick {
				get {
					const string __id = "FCEventShowOriginalClick.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventTimePickerSelect']"
			[Register ("FCEventTimePickerSelect")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventTimePickerSelect {
				get {
					const string __id = "FCEventTimePickerSelect.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.EventName']/field[@name='FCEventTimePickerShow']"
			[Register ("FCEventTimePickerShow")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.EventName? FCEventTimePickerShow {
				// This is the last constant this wrapper exposes. A constant added on the Java
				// side has no property here but still appears in Values() and can be fetched with
				// ValueOf.
				get {
					const string __id = "FCEventTimePickerShow.Lcom/freshchat/consumer/sdk/Event$EventName;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>
			/// get
			/// </java-name>
			[Register ("get", "(Landroid/os/Bundle;)Lcom/freshchat/consumer/sdk/Event$EventName;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.EventName? Get (global::Android.OS.Bundle? bundle)
			{
				// Static Java get(Bundle) returning an EventName. What it reads from the bundle is
				// decided in Java, and a null result becomes a null wrapper.
				const string __id = "get.(Landroid/os/Bundle;)Lcom/freshchat/consumer/sdk/Event$EventName;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null bundle is passed to Java as null rather than rejected here.
					__args [0] = new JniArgumentValue ((bundle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) bundle).Handle);
					// Static call: there is no receiver, only the class from _members and the
					// argument buffer.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the Bundle wrapper alive until Java has returned, since only its raw
					// handle was passed.
					global::System.GC.KeepAlive (bundle);
				}
			}

			/// <java-name>
			/// valueOf
			/// </java-name>
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$EventName;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.EventName? ValueOf (string? name)
			{
				// Maps a constant's identifier to the constant through Java's enum valueOf. The
				// match is exact and case-sensitive, and a name with no matching constant makes
				// Java throw IllegalArgumentException, which reaches C# as a Java exception.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$EventName;";
				// Copies the managed string into a new Java string local reference. Unlike the
				// enum result, this reference is not handed to any wrapper, so the finally block
				// deletes it.
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.EventName> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs even when valueOf throws, so a failed lookup does not leak the string
					// reference.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			/// <java-name>
			/// values
			/// </java-name>
			[Register ("values", "()[Lcom/freshchat/consumer/sdk/Event$EventName;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.EventName?[]? Values ()
			{
				// Java's values() returns a new array of every constant, in declaration order, on
				// each call.
				const string __id = "values.()[Lcom/freshchat/consumer/sdk/Event$EventName;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// GetArray converts the Java array into a managed array of EventName wrappers and
				// takes over the array's local reference. The cast is needed because GetArray
				// returns a plain Array.
				return (global::Com.Freshchat.Consumer.Sdk.Event.EventName?[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Event.EventName));
			}

		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']"
		[Register ("com/freshchat/consumer/sdk/Event$Property", DoNotGenerateAcw=true)]
		public sealed class Property : global::Java.Lang.Enum {
			/// <summary>
			/// Members table for the Property enum, used for its getName call, its constants and
			/// its static lookups.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/Event$Property", typeof (Property));
			internal new static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// These overrides do the same plumbing as EventName's, reporting the Property class
			/// and managed type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal for the same reason as EventName's constructor. Wrappers are made only from
			/// existing Java enum constants, such as the keys read out of the Properties map.
			/// </summary>
			internal Property (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Text from the Java getName method of the constant, read over JNI on each access.
			/// Like EventName.Name, it is separate from Enum.name().
			/// </summary>
			public unsafe string Name {
				[Register ("getName", "()Ljava/lang/String;", "")]
				get {
					const string __id = "getName.()Ljava/lang/String;";
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}
			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyBotFAQFeedback']"
			[Register ("FCPropertyBotFAQFeedback")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyBotFAQFeedback {
				// Property constants are the key type of Event's Properties map. Each getter reads
				// its Java static field anew.
				get {
					const string __id = "FCPropertyBotFAQFeedback.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyBotFAQPlaceholderReferenceId']"
			[Register ("FCPropertyBotFAQPlaceholderReferenceId")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyBotFAQPlaceholderReferenceId {
				get {
					const string __id = "FCPropertyBotFAQPlaceholderReferenceId.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyBotFAQReferenceId']"
			[Register ("FCPropertyBotFAQReferenceId")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyBotFAQReferenceId {
				get {
					const string __id = "FCPropertyBotFAQReferenceId.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyBotFAQTitle']"
			[Register ("FCPropertyBotFAQTitle")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyBotFAQTitle {
				get {
					const string __id = "FCPropertyBotFAQTitle.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyChannelID']"
			[Register ("FCPropertyChannelID")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyChannelID {
				get {
					const string __id = "FCPropertyChannelID.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyChannelName']"
			[Register ("FCPropertyChannelName")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyChannelName {
				get {
					const string __id = "FCPropertyChannelName.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyComment']"
			[Register ("FCPropertyComment")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyComment {
				get {
					const string __id = "FCPropertyComment.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyConversationID']"
			[Register ("FCPropertyConversationID")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyConversationID {
				get {
					const string __id = "FCPropertyConversationID.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyFAQCategoryID']"
			[Register ("FCPropertyFAQCategoryID")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyFAQCategoryID {
				get {
					const string __id = "FCPropertyFAQCategoryID.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyFAQCategoryName']"
			[Register ("FCPropertyFAQCategoryName")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyFAQCategoryName {
				get {
					const string __id = "FCPropertyFAQCategoryName.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyFAQID']"
			[Register ("FCPropertyFAQID")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyFAQID {
				get {
					const string __id = "FCPropertyFAQID.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyFAQTitle']"
			[Register ("FCPropertyFAQTitle")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyFAQTitle {
				get {
					const string __id = "FCPropertyFAQTitle.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyInputTags']"
			[Register ("FCPropertyInputTags")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyInputTags {
				get {
					const string __id = "FCPropertyInputTags.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyInviteId']"
			[Register ("FCPropertyInviteId")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyInviteId {
				get {
					const string __id = "FCPropertyInviteId.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyIsHelpful']"
			[Register ("FCPropertyIsHelpful")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyIsHelpful {
				get {
					const string __id = "FCPropertyIsHelpful.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyIsMultiSelect']"
			[Register ("FCPropertyIsMultiSelect")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyIsMultiSelect {
				get {
					const string __id = "FCPropertyIsMultiSelect.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyIsRelevant']"
			[Register ("FCPropertyIsRelevant")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyIsRelevant {
				get {
					const string __id = "FCPropertyIsRelevant.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyOption']"
			[Register ("FCPropertyOption")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyOption {
				get {
					const string __id = "FCPropertyOption.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyQuickActionLabel']"
			[Register ("FCPropertyQuickActionLabel")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyQuickActionLabel {
				get {
					const string __id = "FCPropertyQuickActionLabel.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyQuickActionType']"
			[Register ("FCPropertyQuickActionType")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyQuickActionType {
				get {
					const string __id = "FCPropertyQuickActionType.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyRating']"
			[Register ("FCPropertyRating")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyRating {
				// Values stored under these keys in the Properties map are typed only as
				// Java.Lang.Object, so each value's concrete type is set by the Java side, not by
				// this wrapper.
				get {
					const string __id = "FCPropertyRating.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyResolutionStatus']"
			[Register ("FCPropertyResolutionStatus")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyResolutionStatus {
				get {
					const string __id = "FCPropertyResolutionStatus.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertySearchFAQCount']"
			[Register ("FCPropertySearchFAQCount")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertySearchFAQCount {
				get {
					const string __id = "FCPropertySearchFAQCount.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertySearchKey']"
			[Register ("FCPropertySearchKey")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertySearchKey {
				get {
					const string __id = "FCPropertySearchKey.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='Event.Property']/field[@name='FCPropertyURL']"
			[Register ("FCPropertyURL")]
			public static global::Com.Freshchat.Consumer.Sdk.Event.Property? FCPropertyURL {
				// This is the last Property constant exposed here. Values() still lists any
				// further constants the Java enum declares.
				get {
					const string __id = "FCPropertyURL.Lcom/freshchat/consumer/sdk/Event$Property;";
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <java-name>
			/// get
			/// </java-name>
			[Register ("get", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$Property;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.Property? Get (string? propertyName)
			{
				// Static Java get(String) lookup of a Property by a string. Which strings it
				// accepts, and whether it returns null or throws for others, is decided in Java.
				const string __id = "get.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$Property;";
				// Local reference for the argument string, released in the finally block below.
				IntPtr native_propertyName = global::Android.Runtime.JNIEnv.NewString (propertyName);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_propertyName);
					// The returned local reference, or zero, goes to GetObject, which owns it from
					// here on.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs on both return and exception, which keeps the per-call count of local
					// references balanced.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_propertyName);
				}
			}

			/// <java-name>
			/// valueOf
			/// </java-name>
			[Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$Property;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.Property? ValueOf (string? name)
			{
				// Exact-name lookup through Java's enum valueOf. An unknown name makes Java throw
				// IllegalArgumentException, whereas Get leaves the handling of unknown input to
				// its Java implementation.
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/Event$Property;";
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Event.Property> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			/// <java-name>
			/// values
			/// </java-name>
			[Register ("values", "()[Lcom/freshchat/consumer/sdk/Event$Property;", "")]
			public static unsafe global::Com.Freshchat.Consumer.Sdk.Event.Property?[]? Values ()
			{
				// Calls Java's values(), which returns a fresh array of all Property constants in
				// declaration order.
				const string __id = "values.()[Lcom/freshchat/consumer/sdk/Event$Property;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts the Java array into a managed array of Property wrappers and takes
				// ownership of the array reference.
				return (global::Com.Freshchat.Consumer.Sdk.Event.Property?[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Event.Property));
			}

		}

	}
}
