/*
 * Wraps the Java ConversationOptions class, which exposes a filtered view title, a tag collection
 * and FilterByTags. Calls run in two directions. The managed getters and FilterByTags call the
 * Java methods virtually through _members. Each static n_* method is the entry point Java uses to
 * reach a C# override; it is found through the handler named in its Register attribute, and that
 * handler creates the delegate on first use and caches it in a cb_ field. Strings and collections
 * cross as JNI local references, which are either freed in finally blocks or handed over to the
 * caller with TransferLocalRef.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='ConversationOptions']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/ConversationOptions", DoNotGenerateAcw=true)]
	public class ConversationOptions : global::Java.Lang.Object {
		/// <summary>
		/// These cached callback delegates stay null until their handler is first asked for them,
		/// and are then reused.
		/// </summary>
		static Delegate cb_getFilteredViewTitle;
		static Delegate cb_getTags;
		static Delegate cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_;

		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		static readonly Java.Interop.JniPeerMembers _members = new Android.Runtime.XAPeerMembers ("com/freshchat/consumer/sdk/ConversationOptions", typeof (ConversationOptions));

		/// <summary>
		/// Wraps an existing Java reference. Subclasses and the runtime use it when a Java object
		/// already exists.
		/// </summary>
		protected ConversationOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='ConversationOptions']/constructor[@name='ConversationOptions' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ConversationOptions () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound, for example by a subclass constructor, no second Java
			// object is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// The getter's Register attribute names this handler, so it is looked up when a managed
		/// override of FilteredViewTitle has to be reachable from Java.
		/// </summary>
		static Delegate GetGetFilteredViewTitleHandler ()
		{
			if (cb_getFilteredViewTitle == null)
				cb_getFilteredViewTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetFilteredViewTitle);
			return cb_getFilteredViewTitle;
		}

		static IntPtr n_GetFilteredViewTitle (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer makes the wrapper only borrow native__this, because the reference
			// belongs to the Java caller.
			Com.Freshchat.Consumer.Sdk.ConversationOptions __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.ConversationOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The managed value, which an override may supply, is turned into a new Java string
			// local reference that Java then owns.
			return JNIEnv.NewString (__this.FilteredViewTitle);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='ConversationOptions']/method[@name='getFilteredViewTitle' and count(parameter)=0]"
		public virtual unsafe string FilteredViewTitle {
			[global::Android.Runtime.Register ("getFilteredViewTitle", "()Ljava/lang/String;", "GetGetFilteredViewTitleHandler")]
			get {
				const string __id = "getFilteredViewTitle.()Ljava/lang/String;";
				// The call is virtual, so a Java-side override is the one that answers.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString free the returned local reference after copying
				// its text into a managed string.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		static Delegate GetGetTagsHandler ()
		{
			if (cb_getTags == null)
				cb_getTags = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTags);
			return cb_getTags;
		}

		static IntPtr n_GetTags (IntPtr jnienv, IntPtr native__this)
		{
			Com.Freshchat.Consumer.Sdk.ConversationOptions __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.ConversationOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed Tags collection into a Java collection local reference that is
			// returned to the Java caller.
			return JavaCollection<string>.ToLocalJniHandle (__this.Tags);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='ConversationOptions']/method[@name='getTags' and count(parameter)=0]"
		public virtual unsafe global::System.Collections.Generic.ICollection<string> Tags {
			[global::Android.Runtime.Register ("getTags", "()Ljava/util/Collection;", "GetGetTagsHandler")]
			get {
				const string __id = "getTags.()Ljava/util/Collection;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// The returned reference is handed to the collection wrapper, so no separate
				// DeleteLocalRef is needed.
				return global::Android.Runtime.JavaCollection<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Handler ()
		{
			if (cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_ == null)
				cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_);
			return cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_;
		}

		/// <summary>
		/// Mirror of FilterByTags for Java callers. The arguments are borrowed (DoNotTransfer)
		/// because Java owns them, and the managed result goes back as a new local reference.
		/// </summary>
		static IntPtr n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tags, IntPtr native_filteredViewTitle)
		{
			Com.Freshchat.Consumer.Sdk.ConversationOptions __this = global::Java.Lang.Object.GetObject<Com.Freshchat.Consumer.Sdk.ConversationOptions> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.ICollection<string> tags = global::Android.Runtime.JavaCollection<string>.FromJniHandle (native_tags, JniHandleOwnership.DoNotTransfer)!;
			string filteredViewTitle = JNIEnv.GetString (native_filteredViewTitle, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Freshchat.Consumer.Sdk.ConversationOptions __ret = __this.FilterByTags (tags, filteredViewTitle);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='ConversationOptions']/method[@name='filterByTags' and count(parameter)=2 and parameter[1][@type='java.util.Collection&lt;java.lang.String&gt;'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("filterByTags", "(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/ConversationOptions;", "GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Handler")]
		public virtual unsafe global::Com.Freshchat.Consumer.Sdk.ConversationOptions FilterByTags (global::System.Collections.Generic.ICollection<string>? tags, string? filteredViewTitle)
		{
			// Both arguments become JNI local references before the call, and the finally block
			// releases them even if the Java method throws.
			IntPtr native_tags = JavaCollection<string>.ToLocalJniHandle (tags);
			IntPtr native_filteredViewTitle = JNIEnv.NewString (filteredViewTitle);
			try {
				// The two slots follow the Java signature order: the Collection comes first, then
				// the String.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_tags);
				__args [1] = new JniArgumentValue (native_filteredViewTitle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("filterByTags.(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/ConversationOptions;", this, __args);
				// The returned Java object is wrapped as a ConversationOptions, and the wrapper
				// takes ownership of its local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.ConversationOptions> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_tags);
				JNIEnv.DeleteLocalRef (native_filteredViewTitle);
				// This keeps tags reachable until the Java call has finished, in case native_tags
				// depends on a Java object that tags holds.
				global::System.GC.KeepAlive (tags);
			}
		}

	}
}
