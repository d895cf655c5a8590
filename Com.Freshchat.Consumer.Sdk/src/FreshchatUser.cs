/*
 * Wraps a Java user-profile object and lets a C# subclass override its getters and setters, so
 * Java code calling them runs managed code. Calls from C# go out through the shared _members
 * table, with strings converted to and from Java strings. Calls from Java come in through static
 * n_ callbacks, each found by the runtime through the handler name given as the third argument of
 * a Register attribute. Each handler method builds its callback delegate once and caches it in a
 * cb_ field. The callback looks up the managed object for the Java handle and calls the virtual
 * member. Setters return a user object so that calls can be chained.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk {
	/// <java-name>com/freshchat/consumer/sdk/FreshchatUser</java-name>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/FreshchatUser", DoNotGenerateAcw=true)]
	public class FreshchatUser : global::Java.Lang.Object {
		/// <summary>
		/// JNI class handle for the bound Java class, read from _members; ThresholdClass returns
		/// the same handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Supplies this class's member table to the base, so invocations made through it
			// resolve against the right Java class.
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
		/// Protected, so it is used only by subclasses and by the runtime when it wraps existing
		/// Java references. It never creates a Java object; transfer decides whether the wrapper
		/// takes over javaReference.
		/// </summary>
		protected FreshchatUser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{}

		/// <summary>
		/// Cached callback delegate for getEmail. It stays null until GetGetEmailHandler first runs
		/// and is then reused, so the delegate is built once.
		/// </summary>
		static Delegate? cb_getEmail;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Email's getter. The runtime calls it when Java's
		/// getEmail has to be routed into managed code.
		/// </summary>
		static Delegate GetGetEmailHandler ()
		{
			// The cast fixes the delegate type that JNINativeWrapper.CreateDelegate wraps around
			// n_GetEmail for use across the JNI boundary.
			if (cb_getEmail == null)
				cb_getEmail = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEmail);
			return cb_getEmail;
		}

		/// <summary>
		/// Entry point from Java: jnienv is the calling thread's JNI environment, and native__this
		/// is the Java object whose managed peer is wanted.
		/// </summary>
		static IntPtr n_GetEmail (IntPtr jnienv, IntPtr native__this)
		{
			// Uses DoNotTransfer because the reference belongs to the Java caller and must not be
			// freed here; the trailing ! asserts that a peer is found.
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Calls the virtual Email, so an override runs. The managed result becomes a new Java
			// string whose local reference is returned to Java, and a null string becomes
			// IntPtr.Zero.
			return JNIEnv.NewString (__this.Email);
		}
#pragma warning restore 0169

		/// <java-name>getEmail</java-name>
		public virtual unsafe string? Email {
			[global::Android.Runtime.Register ("getEmail", "()Ljava/lang/String;", "GetGetEmailHandler")]
			get {
				// This is the outbound path: it calls Java getEmail and copies the returned
				// string, releasing its local reference through TransferLocalRef. A null Java
				// string gives null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEmail.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Uses the same lazy caching as cb_getEmail, for the getExternalId callback.
		/// </summary>
		static Delegate? cb_getExternalId;
#pragma warning disable 0169
		static Delegate GetGetExternalIdHandler ()
		{
			if (cb_getExternalId == null)
				cb_getExternalId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExternalId);
			return cb_getExternalId;
		}

		static IntPtr n_GetExternalId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the possibly overridden ExternalId to Java as a new string reference.
			return JNIEnv.NewString (__this.ExternalId);
		}
#pragma warning restore 0169

		/// <java-name>getExternalId</java-name>
		public virtual unsafe string? ExternalId {
			[global::Android.Runtime.Register ("getExternalId", "()Ljava/lang/String;", "GetGetExternalIdHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getExternalId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getFirstName;
#pragma warning disable 0169
		static Delegate GetGetFirstNameHandler ()
		{
			if (cb_getFirstName == null)
				cb_getFirstName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFirstName);
			return cb_getFirstName;
		}

		static IntPtr n_GetFirstName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Whatever FirstName returns, including null, is converted with NewString and handed
			// back to Java.
			return JNIEnv.NewString (__this.FirstName);
		}
#pragma warning restore 0169

		/// <java-name>getFirstName</java-name>
		public virtual unsafe string? FirstName {
			[global::Android.Runtime.Register ("getFirstName", "()Ljava/lang/String;", "GetGetFirstNameHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFirstName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getLastName;
#pragma warning disable 0169
		static Delegate GetGetLastNameHandler ()
		{
			if (cb_getLastName == null)
				cb_getLastName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetLastName);
			return cb_getLastName;
		}

		static IntPtr n_GetLastName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Follows the same inbound pattern as n_GetFirstName, for LastName.
			return JNIEnv.NewString (__this.LastName);
		}
#pragma warning restore 0169

		/// <java-name>getLastName</java-name>
		public virtual unsafe string? LastName {
			[global::Android.Runtime.Register ("getLastName", "()Ljava/lang/String;", "GetGetLastNameHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLastName.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getPhone;
#pragma warning disable 0169
		static Delegate GetGetPhoneHandler ()
		{
			if (cb_getPhone == null)
				cb_getPhone = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPhone);
			return cb_getPhone;
		}

		static IntPtr n_GetPhone (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns only the number part; the country code has its own getter and callback
			// below.
			return JNIEnv.NewString (__this.Phone);
		}
#pragma warning restore 0169

		/// <java-name>getPhone</java-name>
		public virtual unsafe string? Phone {
			[global::Android.Runtime.Register ("getPhone", "()Ljava/lang/String;", "GetGetPhoneHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPhone.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getPhoneCountryCode;
#pragma warning disable 0169
		static Delegate GetGetPhoneCountryCodeHandler ()
		{
			if (cb_getPhoneCountryCode == null)
				cb_getPhoneCountryCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPhoneCountryCode);
			return cb_getPhoneCountryCode;
		}

		static IntPtr n_GetPhoneCountryCode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// PhoneCountryCode is read separately, although SetPhone sets it together with the
			// number in a single call.
			return JNIEnv.NewString (__this.PhoneCountryCode);
		}
#pragma warning restore 0169

		/// <java-name>getPhoneCountryCode</java-name>
		public virtual unsafe string? PhoneCountryCode {
			[global::Android.Runtime.Register ("getPhoneCountryCode", "()Ljava/lang/String;", "GetGetPhoneCountryCodeHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPhoneCountryCode.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getRestoreId;
#pragma warning disable 0169
		static Delegate GetGetRestoreIdHandler ()
		{
			if (cb_getRestoreId == null)
				cb_getRestoreId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetRestoreId);
			return cb_getRestoreId;
		}

		static IntPtr n_GetRestoreId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Returns the possibly overridden RestoreId to Java, where null becomes a null Java
			// reference.
			return JNIEnv.NewString (__this.RestoreId);
		}
#pragma warning restore 0169

		/// <java-name>getRestoreId</java-name>
		public virtual unsafe string? RestoreId {
			[global::Android.Runtime.Register ("getRestoreId", "()Ljava/lang/String;", "GetGetRestoreIdHandler")]
			get {
				// Reads the Java getRestoreId result and converts it like the other string
				// getters.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRestoreId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for the setEmail callback. Its name spells out the parameter type because
		/// setters take arguments.
		/// </summary>
		static Delegate? cb_setEmail_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetEmail_Ljava_lang_String_Handler ()
		{
			if (cb_setEmail_Ljava_lang_String_ == null)
				cb_setEmail_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetEmail_Ljava_lang_String_);
			return cb_setEmail_Ljava_lang_String_;
		}

		static IntPtr n_SetEmail_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_email)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string argument without taking ownership, since Java still owns
			// native_email.
			string? email = JNIEnv.GetString (native_email, JniHandleOwnership.DoNotTransfer);
			// Calls the virtual SetEmail and returns the resulting user's handle as a new local
			// reference for Java. A null result becomes a null reference.
			return JNIEnv.ToLocalJniHandle (__this.SetEmail (email));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatUser']/method[@name='setEmail' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setEmail", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", "GetSetEmail_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatUser? SetEmail (string? email)
		{
			// Local Java string for the argument. The finally releases it after the call, even if
			// the call throws.
			IntPtr native_email = JNIEnv.NewString (email);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_email);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setEmail.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", this, __args);
				// Wraps the returned user; with TransferLocalRef the wrapper owns that reference,
				// so no separate release is needed.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_email);
			}
		}

		/// <summary>
		/// Delegate cache for the setFirstName callback, created on first request like the others.
		/// </summary>
		static Delegate? cb_setFirstName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetFirstName_Ljava_lang_String_Handler ()
		{
			if (cb_setFirstName_Ljava_lang_String_ == null)
				cb_setFirstName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetFirstName_Ljava_lang_String_);
			return cb_setFirstName_Ljava_lang_String_;
		}

		static IntPtr n_SetFirstName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_firstName)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The incoming name is copied without freeing Java's reference; a null Java string
			// becomes null.
			string? firstName = JNIEnv.GetString (native_firstName, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SetFirstName (firstName));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatUser']/method[@name='setFirstName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setFirstName", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", "GetSetFirstName_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatUser? SetFirstName (string? firstName)
		{
			// Converts firstName to a local Java string (IntPtr.Zero for null), which is released
			// in the finally.
			IntPtr native_firstName = JNIEnv.NewString (firstName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_firstName);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setFirstName.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_firstName);
			}
		}

		/// <summary>
		/// Delegate cache for the setLastName callback.
		/// </summary>
		static Delegate? cb_setLastName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLastName_Ljava_lang_String_Handler ()
		{
			if (cb_setLastName_Ljava_lang_String_ == null)
				cb_setLastName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetLastName_Ljava_lang_String_);
			return cb_setLastName_Ljava_lang_String_;
		}

		static IntPtr n_SetLastName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_lastName)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? lastName = JNIEnv.GetString (native_lastName, JniHandleOwnership.DoNotTransfer);
			// Passes the override's returned user back to Java as a local reference.
			return JNIEnv.ToLocalJniHandle (__this.SetLastName (lastName));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatUser']/method[@name='setLastName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setLastName", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", "GetSetLastName_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatUser? SetLastName (string? lastName)
		{
			// Same argument handling as SetFirstName, with the local string released in the
			// finally.
			IntPtr native_lastName = JNIEnv.NewString (lastName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_lastName);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setLastName.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_lastName);
			}
		}

		/// <summary>
		/// Delegate cache for setPhone, the only callback here that takes two arguments.
		/// </summary>
		static Delegate? cb_setPhone_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPhone_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setPhone_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setPhone_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_SetPhone_Ljava_lang_String_Ljava_lang_String_);
			return cb_setPhone_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java passes the two strings in signature order: native_phoneCountry first, then
		/// native_phone.
		/// </summary>
		static IntPtr n_SetPhone_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_phoneCountry, IntPtr native_phone)
		{
			global::Com.Freshchat.Consumer.Sdk.FreshchatUser __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? phoneCountry = JNIEnv.GetString (native_phoneCountry, JniHandleOwnership.DoNotTransfer);
			// Both strings are copied without ownership, so neither Java reference is freed here.
			string? phone = JNIEnv.GetString (native_phone, JniHandleOwnership.DoNotTransfer);
			// Hands both values, in the same order, to the virtual SetPhone.
			return JNIEnv.ToLocalJniHandle (__this.SetPhone (phoneCountry, phone));
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='FreshchatUser']/method[@name='setPhone' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("setPhone", "(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", "GetSetPhone_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.FreshchatUser? SetPhone (string? phoneCountry, string? phone)
		{
			// Creates two local Java strings in parameter order; both are released in the finally.
			IntPtr native_phoneCountry = JNIEnv.NewString (phoneCountry);
			IntPtr native_phone = JNIEnv.NewString (phone);
			try {
				// Uses two slots: index 0 holds phoneCountry and index 1 holds phone. Both are
				// strings, so swapping them would go unnoticed by JNI and send the country as the
				// number.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_phoneCountry);
				__args [1] = new JniArgumentValue (native_phone);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPhone.(Ljava/lang/String;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FreshchatUser;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.FreshchatUser> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Deletes both argument references after the result has been wrapped, including
				// when the call throws.
				JNIEnv.DeleteLocalRef (native_phoneCountry);
				JNIEnv.DeleteLocalRef (native_phone);
			}
		}

		/// <summary>
		/// A single member table shared by every instance. It resolves each "name.signature" key
		/// above and backs class_ref, ThresholdClass and ThresholdType, so its Java class path must
		/// match the class's Register attribute.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/freshchat/consumer/sdk/FreshchatUser", typeof (FreshchatUser));
	}
}
