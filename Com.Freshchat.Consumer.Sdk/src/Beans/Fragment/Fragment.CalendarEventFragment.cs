/*
 * Exposes a Java calendar-event message fragment to C# as a managed peer. Each property forwards
 * to a Java getter or setter through the shared `_members` table, turning Java strings and
 * `java.util.Set` values into C# strings and collections. Each Java method is also paired with a
 * cached handler factory and a static `n_` callback, so Java code can reach an overriding managed
 * property. Every path finds its Java class and method IDs through `_members`. A managed instance
 * either wraps an existing Java object or creates a new one in its public constructor.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
	/// <summary>
	///  CalendarEventFragment which contains information about calendar/events added as free schedule.
	/// </summary>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/CalendarEventFragment", DoNotGenerateAcw=true)]
	public class CalendarEventFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment {
		/// <summary>
		/// Cached callback delegates, one per Java getter or setter. Each is null until its
		/// `Get...Handler` factory first runs, and is reused after that.
		/// </summary>
		static Delegate? cb_getEndMillis;
		static Delegate? cb_setEndMillis_J;
		static Delegate? cb_getEventId;
		static Delegate? cb_setEventId_Ljava_lang_String_;
		static Delegate? cb_getEventProviderType;
		static Delegate? cb_setEventProviderType_I;
		static Delegate? cb_getParticipantIds;
		static Delegate? cb_setParticipantIds_Ljava_util_Set_;
		static Delegate? cb_getStartMillis;
		static Delegate? cb_setStartMillis_J;
		static Delegate? cb_getUserTimeZone;
		static Delegate? cb_setUserTimeZone_Ljava_lang_String_;
		/// <summary>
		/// JNI class handle for this Java type, taken from the peer members rather than looked up
		/// again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns this class's own peer members, so base-class calls resolve method IDs against
		/// this Java class and not against `MessageFragment`.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// JNI class handle the runtime uses as the threshold when it resolves calls for this type
		/// and its managed subclasses.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with the threshold class; the runtime compares an instance's actual
		/// type with it to tell this class from managed subclasses.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CQ051:Don't call overridable members in constructor", Justification = "<Pending>")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)][global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; `transfer` says whether this peer takes over
		/// the given reference or leaves it with the caller.
		/// </summary>
		protected CalendarEventFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java object with its no-argument constructor, signature "()V", and binds
		/// it to this managed instance.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe CalendarEventFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle was already bound during base construction, no second Java object is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing `GetType()` lets a managed subclass get an instance of its own matching
				// Java class instead of the base Java class.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle must be set before the Java constructor runs in the next step, so
				// that callbacks made during construction can find this managed peer.
				// `TransferLocalRef` hands the local reference to this object.
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java "()V" constructor on the object that was allocated in the steps
				// above.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getEndMillis' and count(parameter)=0]"
		public virtual unsafe long EndMillis {
			// Start or end times in this class are Java `long` values ("J" in the signature) and
			// pass through unchanged as C# `long`. The ID string is the method name plus its
			// signature, for example "getEndMillis.()J" for no arguments and a long result.
			[Register ("getEndMillis", "()J", "GetGetEndMillisHandler")]
			get {
				const string __id = "getEndMillis.()J";
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
			// Puts the single argument into a one-slot stack buffer and calls the Java setter,
			// which returns void ("V").
			[Register ("setEndMillis", "(J)V", "GetSetEndMillis_JHandler")] set {
				const string __id = "setEndMillis.(J)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Called by the runtime by the name given in the getter's `Register` attribute. The first
		/// call builds the callback delegate, and later calls return the cached one.
		/// </summary>
		static Delegate GetGetEndMillisHandler ()
		{
			if (cb_getEndMillis == null)
				cb_getEndMillis = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetEndMillis);
			return cb_getEndMillis;
		}

		/// <summary>
		/// Entry point from Java: finds the managed peer without taking ownership of the Java
		/// reference, then reads the virtual property so that a managed override is used.
		/// </summary>
		static long n_GetEndMillis (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EndMillis;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetEndMillis_JHandler ()
		{
			if (cb_setEndMillis_J == null)
				cb_setEndMillis_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetEndMillis_J);
			return cb_setEndMillis_J;
		}

		/// <summary>
		/// Entry point from Java for the setter; it assigns through the virtual property so that an
		/// override receives the value.
		/// </summary>
		static void n_SetEndMillis_J (IntPtr jnienv, IntPtr native__this, long endMillis)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EndMillis = endMillis;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getEventId' and count(parameter)=0]"
		public virtual unsafe string? EventId {
			// The getter receives a local reference to a Java string. `TransferLocalRef` lets the
			// conversion release that reference once the C# string is built.
			[Register ("getEventId", "()Ljava/lang/String;", "GetGetEventIdHandler")]
			get {
				const string __id = "getEventId.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setEventId", "(Ljava/lang/String;)V", "GetSetEventId_Ljava_lang_String_Handler")] set {
				const string __id = "setEventId.(Ljava/lang/String;)V";
				// Creates a Java string as a local reference; it is released in the `finally`
				// block even if the Java setter throws.
				IntPtr native_eventId = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_eventId);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_eventId);
				}
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Builds the string-returning callback once and then reuses it.
		/// </summary>
		static Delegate GetGetEventIdHandler ()
		{
			if (cb_getEventId == null)
				cb_getEventId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventId);
			return cb_getEventId;
		}

		/// <summary>
		/// Returns a new local Java string reference to the Java caller, which then owns it.
		/// </summary>
		static IntPtr n_GetEventId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.EventId);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetEventId_Ljava_lang_String_Handler ()
		{
			if (cb_setEventId_Ljava_lang_String_ == null)
				cb_setEventId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEventId_Ljava_lang_String_);
			return cb_setEventId_Ljava_lang_String_;
		}

		/// <summary>
		/// The incoming string reference belongs to the Java caller, so it is only read
		/// (`DoNotTransfer`) and never released here.
		/// </summary>
		static void n_SetEventId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventId)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? eventId = JNIEnv.GetString (native_eventId, JniHandleOwnership.DoNotTransfer);
			__this.EventId = eventId;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getEventProviderType' and count(parameter)=0]"
		public virtual unsafe int EventProviderType {
			// Provider type is a Java `int` ("I") and is passed as a C# `int` with no range check
			// or mapping on this side.
			[Register ("getEventProviderType", "()I", "GetGetEventProviderTypeHandler")]
			get {
				const string __id = "getEventProviderType.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
			}
			[Register ("setEventProviderType", "(I)V", "GetSetEventProviderType_IHandler")] set {
				const string __id = "setEventProviderType.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

#pragma warning disable 0169
		static Delegate GetGetEventProviderTypeHandler ()
		{
			if (cb_getEventProviderType == null)
				cb_getEventProviderType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetEventProviderType);
			return cb_getEventProviderType;
		}

		/// <summary>
		/// Java-side callback: reads the virtual provider-type property on the managed peer.
		/// </summary>
		static int n_GetEventProviderType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EventProviderType;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetEventProviderType_IHandler ()
		{
			if (cb_setEventProviderType_I == null)
				cb_setEventProviderType_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetEventProviderType_I);
			return cb_setEventProviderType_I;
		}

		/// <summary>
		/// Java-side callback: writes the virtual provider-type property on the managed peer.
		/// </summary>
		static void n_SetEventProviderType_I (IntPtr jnienv, IntPtr native__this, int eventProviderType)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EventProviderType = eventProviderType;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getParticipantIds' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.ICollection<Java.Lang.Long>? ParticipantIds {
			// The Java getter returns a `java.util.Set` of `Long`. It is wrapped as an
			// `ICollection<Java.Lang.Long>`, and the local reference passes to the wrapper.
			[Register ("getParticipantIds", "()Ljava/util/Set;", "GetGetParticipantIdsHandler")]
			get {
				const string __id = "getParticipantIds.()Ljava/util/Set;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaSet<Java.Lang.Long>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setParticipantIds", "(Ljava/util/Set;)V", "GetSetParticipantIds_Ljava_util_Set_Handler")] set {
				const string __id = "setParticipantIds.(Ljava/util/Set;)V";
				// Converts the managed collection into a local JNI reference to a Java set, which
				// is deleted after the call.
				IntPtr native_participantIds = global::Android.Runtime.JavaSet<Java.Lang.Long>.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_participantIds);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_participantIds);
					// Keeps the managed collection reachable until the Java call has finished with
					// the reference made from it.
					GC.KeepAlive (value);
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetGetParticipantIdsHandler ()
		{
			if (cb_getParticipantIds == null)
				cb_getParticipantIds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetParticipantIds);
			return cb_getParticipantIds;
		}

		/// <summary>
		/// Java-side callback: converts the peer's participant collection into a local Java set
		/// reference for the Java caller.
		/// </summary>
		static IntPtr n_GetParticipantIds (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaSet<Java.Lang.Long>.ToLocalJniHandle (__this.ParticipantIds);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetParticipantIds_Ljava_util_Set_Handler ()
		{
			if (cb_setParticipantIds_Ljava_util_Set_ == null)
				cb_setParticipantIds_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetParticipantIds_Ljava_util_Set_);
			return cb_setParticipantIds_Ljava_util_Set_;
		}

		static void n_SetParticipantIds_Ljava_util_Set_ (IntPtr jnienv, IntPtr native__this, IntPtr native_participantIds)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the caller-owned Java set without taking its reference, then assigns it
			// through the virtual property.
			global::System.Collections.Generic.ICollection<Java.Lang.Long>? participantIds = global::Android.Runtime.JavaSet<Java.Lang.Long>.FromJniHandle (native_participantIds, JniHandleOwnership.DoNotTransfer);
			__this.ParticipantIds = participantIds;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getStartMillis' and count(parameter)=0]"
		public virtual unsafe long StartMillis {
			// Start time uses the same `long` marshalling as `EndMillis`, with signature "()J" for
			// the getter and "(J)V" for the setter.
			[Register ("getStartMillis", "()J", "GetGetStartMillisHandler")]
			get {
				const string __id = "getStartMillis.()J";
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
			[Register ("setStartMillis", "(J)V", "GetSetStartMillis_JHandler")] set {
				const string __id = "setStartMillis.(J)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Caches the start-time getter callback once it has been built.
		/// </summary>
		static Delegate GetGetStartMillisHandler ()
		{
			if (cb_getStartMillis == null)
				cb_getStartMillis = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetStartMillis);
			return cb_getStartMillis;
		}

		static long n_GetStartMillis (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.StartMillis;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetStartMillis_JHandler ()
		{
			if (cb_setStartMillis_J == null)
				cb_setStartMillis_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJ_V) n_SetStartMillis_J);
			return cb_setStartMillis_J;
		}

		static void n_SetStartMillis_J (IntPtr jnienv, IntPtr native__this, long startMillis)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StartMillis = startMillis;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='CalendarEventFragment']/method[@name='getUserTimeZone' and count(parameter)=0]"
		public virtual unsafe string? UserTimeZone {
			// Time zone travels as a Java string in both directions, using the same reference
			// handling as `EventId`.
			[Register ("getUserTimeZone", "()Ljava/lang/String;", "GetGetUserTimeZoneHandler")]
			get {
				const string __id = "getUserTimeZone.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setUserTimeZone", "(Ljava/lang/String;)V", "GetSetUserTimeZone_Ljava_lang_String_Handler")] set {
				const string __id = "setUserTimeZone.(Ljava/lang/String;)V";
				// The local string reference is deleted in `finally` once the setter call has
				// completed.
				IntPtr native_userTimeZone = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_userTimeZone);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_userTimeZone);
				}
			}
		}

#pragma warning disable 0169
		static Delegate GetGetUserTimeZoneHandler ()
		{
			if (cb_getUserTimeZone == null)
				cb_getUserTimeZone = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserTimeZone);
			return cb_getUserTimeZone;
		}

		/// <summary>
		/// Java-side callback: returns the peer's time zone as a new Java string reference.
		/// </summary>
		static IntPtr n_GetUserTimeZone (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.UserTimeZone);
		}
#pragma warning restore 0169

#pragma warning disable 0169
		static Delegate GetSetUserTimeZone_Ljava_lang_String_Handler ()
		{
			if (cb_setUserTimeZone_Ljava_lang_String_ == null)
				cb_setUserTimeZone_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUserTimeZone_Ljava_lang_String_);
			return cb_setUserTimeZone_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-side callback: reads the caller-owned string without releasing it and passes it to
		/// the virtual setter.
		/// </summary>
		static void n_SetUserTimeZone_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_userTimeZone)
		{
			global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.CalendarEventFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? userTimeZone = JNIEnv.GetString (native_userTimeZone, JniHandleOwnership.DoNotTransfer);
			__this.UserTimeZone = userTimeZone;
		}
#pragma warning restore 0169

		/// <summary>
		/// Peer member table keyed by the JNI class name. All method lookups and invocations in
		/// this class go through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/CalendarEventFragment", typeof (CalendarEventFragment));

	}
}
