/*
 * Wraps a Java object holding options for the FAQ screens, so managed code can read and set its
 * tags, view titles, filter type, and the contact-us and grid display flags through JNI. Each Java
 * method has a managed virtual member that finds the Java method in the shared _members table by a
 * name-and-signature string and calls it. Each also has a static trio (a cb_ delegate field, a
 * handler getter and an n_ callback) that lets Java reach a managed override: Java calls the n_
 * method, which finds the managed peer for the Java object and calls the virtual member. The
 * setters and filter calls return a FaqOptions wrapper around whatever object Java returns, so
 * calls can be chained. The nested FilterType wraps the Java enum that the three-argument filter
 * call takes and GetFilterType returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
    [Register("com/freshchat/consumer/sdk/FaqOptions", DoNotGenerateAcw = true)]
    public class FaqOptions : Java.Lang.Object
    {
        /// <summary>
        /// Per-class JNI lookup table keyed by the Java class name. Every member below resolves its
        /// Java counterpart through it by a "name.signature" string, so a mistyped string only
        /// shows up at runtime, as a failed lookup.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/FaqOptions", typeof(FaqOptions));

        /// <summary>
        /// JNI handle of the Java class, taken from the same table. It is internal, so other types
        /// in this assembly can reach it.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Hands the shared table to the Java.Lang.Object base, which uses it for the instance
        /// calls and object creation below. The attributes hide it from the debugger and from
        /// editor completion.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// Java class that marks this binding level. Together with ThresholdType, it tells the base
        /// class which Java class and managed type this wrapper was registered for.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type paired with the Java class in _members. It is the managed half of the
        /// threshold pair above.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating one. The transfer value says whether
        /// the wrapper takes over the incoming reference and frees it later (TransferLocalRef), or
        /// leaves it to the caller (DoNotTransfer).
        /// </summary>
        protected FaqOptions(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java object through its no-argument constructor, JNI signature "()V", and
        /// binds this wrapper to it.
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe FaqOptions() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the runtime has already attached a Java object to this
            // wrapper, as happens when the Java side created the object first. Returning here
            // avoids creating a second Java object for the same wrapper.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() instead of typeof(FaqOptions) lets a managed subclass get an
            // instance of its own matching Java class. The result is a local reference to the new
            // object.
            var reference = _members.InstanceMethods.StartCreateInstance("()V", GetType(), null);
            // The handle must be set before the finish step, which runs the constructor against
            // this wrapper's object. TransferLocalRef lets the wrapper take over the local
            // reference and keep a lasting reference of its own.
            SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
            // Finishes creation with the same "()V" signature used to start it; the two strings
            // must match.
            _members.InstanceMethods.FinishCreateInstance("()V", this, null);
        }

        /// <summary>
        /// Cached delegate through which Java reaches a managed override of getContactUsTags. It
        /// stays null until the handler getter first runs.
        /// </summary>
        static Delegate cb_getContactUsTags;
        /// <summary>
        /// The third argument of the Register attribute on ContactUsTags names this method, so the
        /// runtime calls it when registering native methods for an overriding subclass. The
        /// delegate is built once and then reused.
        /// </summary>
        static Delegate GetGetContactUsTagsHandler()
        {
            if (cb_getContactUsTags == null)
                cb_getContactUsTags = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_GetContactUsTags));
            return cb_getContactUsTags;
        }

        /// <summary>
        /// Callback that Java invokes. jnienv is the JNI environment, and native__this is the Java
        /// object whose managed peer must answer.
        /// </summary>
        static IntPtr n_GetContactUsTags(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer, because the reference belongs to the Java caller; the wrapper must
            // not free it.
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Converts the managed collection into a new Java collection reference, which becomes
            // the return value seen by Java.
            return JavaCollection<string>.ToLocalJniHandle(self.ContactUsTags);
        }

        /// <summary>
        /// Calls getContactUsTags, signature "()Ljava/util/Collection;": no arguments and a
        /// java.util.Collection result, surfaced here as strings. Each read calls into Java again;
        /// nothing is cached on the managed side.
        /// </summary>
        public virtual unsafe ICollection<string> ContactUsTags
        {
            [Register("getContactUsTags", "()Ljava/util/Collection;", "GetGetContactUsTagsHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getContactUsTags.()Ljava/util/Collection;", this, null);
                // TransferLocalRef gives the returned local reference to the wrapper, so the
                // reference does not pile up in the JNI local reference table.
                return JavaCollection<string>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate cache for getContactUsViewTitle, built on first use, like cb_getContactUsTags.
        /// </summary>
        static Delegate cb_getContactUsViewTitle;
        static Delegate GetGetContactUsViewTitleHandler()
        {
            if (cb_getContactUsViewTitle == null)
                cb_getContactUsViewTitle = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_GetContactUsViewTitle));
            return cb_getContactUsViewTitle;
        }

        /// <summary>
        /// Java entry point for an overridden ContactUsViewTitle getter.
        /// </summary>
        static IntPtr n_GetContactUsViewTitle(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // NewString copies the managed string into a new Java string, whose local reference is
            // returned to Java.
            return JNIEnv.NewString(self.ContactUsViewTitle);
        }

        /// <summary>
        /// Calls getContactUsViewTitle, signature "()Ljava/lang/String;", and copies the Java
        /// string into a managed one.
        /// </summary>
        public virtual unsafe string ContactUsViewTitle
        {
            [Register("getContactUsViewTitle", "()Ljava/lang/String;", "GetGetContactUsViewTitleHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getContactUsViewTitle.()Ljava/lang/String;", this, null);
                // GetString copies the characters, and with TransferLocalRef it also releases the
                // Java reference afterwards.
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate cache for getFilteredViewTitle.
        /// </summary>
        static Delegate cb_getFilteredViewTitle;
        static Delegate GetGetFilteredViewTitleHandler()
        {
            if (cb_getFilteredViewTitle == null)
                cb_getFilteredViewTitle = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_GetFilteredViewTitle));
            return cb_getFilteredViewTitle;
        }

        /// <summary>
        /// Java entry point for an overridden FilteredViewTitle getter. It returns a new Java
        /// string built from the managed value.
        /// </summary>
        static IntPtr n_GetFilteredViewTitle(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(self.FilteredViewTitle);
        }

        /// <summary>
        /// Reads getFilteredViewTitle the same way ContactUsViewTitle reads its title.
        /// </summary>
        public virtual unsafe string FilteredViewTitle
        {
            [Register("getFilteredViewTitle", "()Ljava/lang/String;", "GetGetFilteredViewTitleHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getFilteredViewTitle.()Ljava/lang/String;", this, null);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Delegate cache for getTags.
        /// </summary>
        static Delegate cb_getTags;
        static Delegate GetGetTagsHandler()
        {
            if (cb_getTags == null)
                cb_getTags = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_GetTags));
            return cb_getTags;
        }

        /// <summary>
        /// Java entry point for an overridden Tags getter. It converts the managed collection back
        /// into a Java collection.
        /// </summary>
        static IntPtr n_GetTags(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JavaCollection<string>.ToLocalJniHandle(self.Tags);
        }

        /// <summary>
        /// Calls getTags; like ContactUsTags, every read wraps a freshly returned Java collection.
        /// </summary>
        public virtual unsafe ICollection<string> Tags
        {
            [Register("getTags", "()Ljava/util/Collection;", "GetGetTagsHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getTags.()Ljava/util/Collection;", this, null);
                return JavaCollection<string>.FromJniHandle(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// The field name carries the JNI parameter types, so the two filterByTags overloads keep
        /// separate delegates and handler getters.
        /// </summary>
        static Delegate cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_;
        static Delegate GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Handler()
        {
            if (cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_ == null)
                cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPLL_L(n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_));
            return cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_;
        }

        /// <summary>
        /// Besides the target object, Java passes two references it still owns: the tags collection
        /// and the view title string.
        /// </summary>
        static IntPtr n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_tags, IntPtr native_filteredViewTitle)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Both arguments are wrapped or copied with DoNotTransfer, so the caller's references
            // stay valid after this returns.
            var tags = JavaCollection<string>.FromJniHandle(native_tags, JniHandleOwnership.DoNotTransfer);
            var filteredViewTitle = JNIEnv.GetString(native_filteredViewTitle, JniHandleOwnership.DoNotTransfer);
            // The FaqOptions returned by the managed override goes back to Java as a new local
            // reference.
            return JNIEnv.ToLocalJniHandle(self.FilterByTags(tags, filteredViewTitle));
        }

        /// <summary>
        /// Signature: a java.util.Collection and a String in, a FaqOptions out.
        /// </summary>
        [Register("filterByTags", "(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Handler")]
        public virtual unsafe FaqOptions FilterByTags(ICollection<string> tags, string filteredViewTitle)
        {
            // Both arguments become new local references before the call. The finally block frees
            // them whether or not the Java call throws.
            IntPtr native_tags = JavaCollection<string>.ToLocalJniHandle(tags);
            IntPtr native_filteredViewTitle = JNIEnv.NewString(filteredViewTitle);
            try
            {
                // The argument array lives on the stack for this call only. Its order must match
                // the signature: tags first, then the title.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_tags);
                __args[1] = new JniArgumentValue(native_filteredViewTitle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("filterByTags.(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
                // Wraps the returned reference as FaqOptions and takes over the local reference.
                return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Each JNI frame has a limited local reference table. Freeing these here keeps
                // repeated calls from a long-running managed method from filling it.
                JNIEnv.DeleteLocalRef(native_tags);
                JNIEnv.DeleteLocalRef(native_filteredViewTitle);
                // Keeps the managed tags collection reachable until the Java call has returned, so
                // any Java object behind it is not collected mid-call.
                GC.KeepAlive(tags);
            }
        }

        /// <summary>
        /// Delegate cache for the three-argument filterByTags overload, the one that also takes a
        /// filter type.
        /// </summary>
        static Delegate cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_;
        static Delegate GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_Handler()
        {
            if (cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_ == null)
                cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_ = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPLLL_L(n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_));
            return cb_filterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_;
        }

        /// <summary>
        /// Java entry point for an override of the three-argument overload. The extra
        /// native_filterType argument is a reference to a FilterType enum constant.
        /// </summary>
        static IntPtr n_FilterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_(IntPtr jnienv, IntPtr native__this, IntPtr native_tags, IntPtr native_filteredViewTitle, IntPtr native_filterType)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var tags = JavaCollection<string>.FromJniHandle(native_tags, JniHandleOwnership.DoNotTransfer);
            var filteredViewTitle = JNIEnv.GetString(native_filteredViewTitle, JniHandleOwnership.DoNotTransfer);
            // Wraps the existing enum constant without taking ownership of Java's reference.
            var filterType = Java.Lang.Object.GetObject<FaqOptions.FilterType>(native_filterType, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.FilterByTags(tags, filteredViewTitle, filterType));
        }

        /// <summary>
        /// Signature: a Collection, a String and a FaqOptions$FilterType in, and a FaqOptions out.
        /// The $ marks the nested Java class.
        /// </summary>
        [Register("filterByTags", "(Ljava/util/Collection;Ljava/lang/String;Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetFilterByTags_Ljava_util_Collection_Ljava_lang_String_Lcom_freshchat_consumer_sdk_FaqOptions_FilterType_Handler")]
        public virtual unsafe FaqOptions FilterByTags(ICollection<string> tags, string filteredViewTitle, FaqOptions.FilterType filterType)
        {
            IntPtr native_tags = JavaCollection<string>.ToLocalJniHandle(tags);
            IntPtr native_filteredViewTitle = JNIEnv.NewString(filteredViewTitle);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_tags);
                __args[1] = new JniArgumentValue(native_filteredViewTitle);
                // filterType is passed by its raw handle, and null becomes IntPtr.Zero so that
                // Java receives null. No new reference is made for it, so the finally block
                // deletes nothing for it.
                __args[2] = new JniArgumentValue(filterType == null ? IntPtr.Zero : filterType.Handle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("filterByTags.(Ljava/util/Collection;Ljava/lang/String;Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
                return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_tags);
                JNIEnv.DeleteLocalRef(native_filteredViewTitle);
                GC.KeepAlive(tags);
                // Only filterType.Handle was passed, so KeepAlive stops the wrapper, and with it
                // that handle, from being collected while Java uses it.
                GC.KeepAlive(filterType);
            }
        }

        /// <summary>
        /// Delegate cache for filterContactUsByTags.
        /// </summary>
        static Delegate cb_filterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_;
        static Delegate GetFilterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_Handler()
        {
            if (cb_filterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_ == null)
                cb_filterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPLL_L(n_FilterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_));
            return cb_filterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_;
        }

        /// <summary>
        /// Java entry point for an overridden FilterContactUsByTags. It unpacks tags and the
        /// contact-us title the same way the two-argument filter callback does.
        /// </summary>
        static IntPtr n_FilterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_tags, IntPtr native_contactUsViewTitle)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var tags = JavaCollection<string>.FromJniHandle(native_tags, JniHandleOwnership.DoNotTransfer);
            var contactUsViewTitle = JNIEnv.GetString(native_contactUsViewTitle, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.FilterContactUsByTags(tags, contactUsViewTitle));
        }

        /// <summary>
        /// Same call shape as the two-argument FilterByTags, but it targets filterContactUsByTags,
        /// and the string argument is the contact-us view title.
        /// </summary>
        [Register("filterContactUsByTags", "(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetFilterContactUsByTags_Ljava_util_Collection_Ljava_lang_String_Handler")]
        public virtual unsafe FaqOptions FilterContactUsByTags(ICollection<string> tags, string contactUsViewTitle)
        {
            // These two local references are freed in the finally block below.
            IntPtr native_tags = JavaCollection<string>.ToLocalJniHandle(tags);
            IntPtr native_contactUsViewTitle = JNIEnv.NewString(contactUsViewTitle);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(native_tags);
                __args[1] = new JniArgumentValue(native_contactUsViewTitle);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("filterContactUsByTags.(Ljava/util/Collection;Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
                return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_tags);
                JNIEnv.DeleteLocalRef(native_contactUsViewTitle);
                // Keeps the tags collection reachable until filterContactUsByTags has returned.
                GC.KeepAlive(tags);
            }
        }

        /// <summary>
        /// Delegate cache for getFilterType.
        /// </summary>
        static Delegate cb_getFilterType;
        static Delegate GetGetFilterTypeHandler()
        {
            if (cb_getFilterType == null)
                cb_getFilterType = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_L(n_GetFilterType));
            return cb_getFilterType;
        }

        /// <summary>
        /// Java entry point for an overridden GetFilterType.
        /// </summary>
        static IntPtr n_GetFilterType(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Returns a new local reference to the enum constant's Java object.
            return JNIEnv.ToLocalJniHandle(self.GetFilterType());
        }

        /// <summary>
        /// Exposed as a method rather than a property. It calls getFilterType and wraps the
        /// returned enum constant as FilterType.
        /// </summary>
        [Register("getFilterType", "()Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", "GetGetFilterTypeHandler")]
        public virtual unsafe FaqOptions.FilterType GetFilterType()
        {
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getFilterType.()Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", this, null);
            return Java.Lang.Object.GetObject<FaqOptions.FilterType>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for shouldShowContactUsOnAppBar. It uses a delegate shape that returns a
        /// boolean instead of a reference.
        /// </summary>
        static Delegate cb_shouldShowContactUsOnAppBar;
        static Delegate GetShouldShowContactUsOnAppBarHandler()
        {
            if (cb_shouldShowContactUsOnAppBar == null)
                cb_shouldShowContactUsOnAppBar = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_ShouldShowContactUsOnAppBar));
            return cb_shouldShowContactUsOnAppBar;
        }

        /// <summary>
        /// A boolean crosses JNI as a plain value, so this callback returns the bool directly, with
        /// no reference to create or free.
        /// </summary>
        static bool n_ShouldShowContactUsOnAppBar(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.ShouldShowContactUsOnAppBar();
        }

        /// <summary>
        /// Signature "()Z" means no arguments and a boolean result.
        /// </summary>
        [Register("shouldShowContactUsOnAppBar", "()Z", "GetShouldShowContactUsOnAppBarHandler")]
        public virtual unsafe bool ShouldShowContactUsOnAppBar()
        {
            // Returns the Java boolean as a bool. There is no handle to wrap or release.
            return _members.InstanceMethods.InvokeVirtualBooleanMethod("shouldShowContactUsOnAppBar.()Z", this, null);
        }

        /// <summary>
        /// Delegate cache for shouldShowContactUsOnFaqNotHelpful.
        /// </summary>
        static Delegate cb_shouldShowContactUsOnFaqNotHelpful;
        static Delegate GetShouldShowContactUsOnFaqNotHelpfulHandler()
        {
            if (cb_shouldShowContactUsOnFaqNotHelpful == null)
                cb_shouldShowContactUsOnFaqNotHelpful = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_ShouldShowContactUsOnFaqNotHelpful));
            return cb_shouldShowContactUsOnFaqNotHelpful;
        }

        /// <summary>
        /// Java entry point for an overridden ShouldShowContactUsOnFaqNotHelpful. It returns the
        /// bool directly.
        /// </summary>
        static bool n_ShouldShowContactUsOnFaqNotHelpful(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.ShouldShowContactUsOnFaqNotHelpful();
        }

        /// <summary>
        /// Reads the boolean from shouldShowContactUsOnFaqNotHelpful.
        /// </summary>
        [Register("shouldShowContactUsOnFaqNotHelpful", "()Z", "GetShouldShowContactUsOnFaqNotHelpfulHandler")]
        public virtual unsafe bool ShouldShowContactUsOnFaqNotHelpful()
        {
            return _members.InstanceMethods.InvokeVirtualBooleanMethod("shouldShowContactUsOnFaqNotHelpful.()Z", this, null);
        }

        /// <summary>
        /// Delegate cache for shouldShowContactUsOnFaqScreens.
        /// </summary>
        static Delegate cb_shouldShowContactUsOnFaqScreens;
        static Delegate GetShouldShowContactUsOnFaqScreensHandler()
        {
            if (cb_shouldShowContactUsOnFaqScreens == null)
                cb_shouldShowContactUsOnFaqScreens = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_ShouldShowContactUsOnFaqScreens));
            return cb_shouldShowContactUsOnFaqScreens;
        }

        /// <summary>
        /// Java entry point for an overridden ShouldShowContactUsOnFaqScreens.
        /// </summary>
        static bool n_ShouldShowContactUsOnFaqScreens(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.ShouldShowContactUsOnFaqScreens();
        }

        /// <summary>
        /// Reads the boolean from shouldShowContactUsOnFaqScreens.
        /// </summary>
        [Register("shouldShowContactUsOnFaqScreens", "()Z", "GetShouldShowContactUsOnFaqScreensHandler")]
        public virtual unsafe bool ShouldShowContactUsOnFaqScreens()
        {
            return _members.InstanceMethods.InvokeVirtualBooleanMethod("shouldShowContactUsOnFaqScreens.()Z", this, null);
        }

        /// <summary>
        /// Delegate cache for shouldShowFaqCategoriesAsGrid.
        /// </summary>
        static Delegate cb_shouldShowFaqCategoriesAsGrid;
        static Delegate GetShouldShowFaqCategoriesAsGridHandler()
        {
            if (cb_shouldShowFaqCategoriesAsGrid == null)
                cb_shouldShowFaqCategoriesAsGrid = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PP_Z(n_ShouldShowFaqCategoriesAsGrid));
            return cb_shouldShowFaqCategoriesAsGrid;
        }

        /// <summary>
        /// Java entry point for an overridden ShouldShowFaqCategoriesAsGrid.
        /// </summary>
        static bool n_ShouldShowFaqCategoriesAsGrid(IntPtr jnienv, IntPtr native__this)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.ShouldShowFaqCategoriesAsGrid();
        }

        /// <summary>
        /// Reads the boolean from shouldShowFaqCategoriesAsGrid.
        /// </summary>
        [Register("shouldShowFaqCategoriesAsGrid", "()Z", "GetShouldShowFaqCategoriesAsGridHandler")]
        public virtual unsafe bool ShouldShowFaqCategoriesAsGrid()
        {
            return _members.InstanceMethods.InvokeVirtualBooleanMethod("shouldShowFaqCategoriesAsGrid.()Z", this, null);
        }

        /// <summary>
        /// Delegate cache for showContactUsOnAppBar. The _Z suffix mirrors its single boolean
        /// parameter.
        /// </summary>
        static Delegate cb_showContactUsOnAppBar_Z;
        static Delegate GetShowContactUsOnAppBar_ZHandler()
        {
            if (cb_showContactUsOnAppBar_Z == null)
                cb_showContactUsOnAppBar_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_L(n_ShowContactUsOnAppBar_Z));
            return cb_showContactUsOnAppBar_Z;
        }

        /// <summary>
        /// showOnAppBar arrives as a plain bool, so only the target object needs wrapping.
        /// </summary>
        static IntPtr n_ShowContactUsOnAppBar_Z(IntPtr jnienv, IntPtr native__this, bool showOnAppBar)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.ShowContactUsOnAppBar(showOnAppBar));
        }

        /// <summary>
        /// Signature "(Z)Lcom/freshchat/consumer/sdk/FaqOptions;" means one boolean in and a
        /// FaqOptions out.
        /// </summary>
        [Register("showContactUsOnAppBar", "(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetShowContactUsOnAppBar_ZHandler")]
        public virtual unsafe FaqOptions ShowContactUsOnAppBar(bool showOnAppBar)
        {
            // A bool argument needs no local reference, so unlike FilterByTags this method has no
            // try/finally for cleanup.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(showOnAppBar);
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("showContactUsOnAppBar.(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
            // Wraps whatever FaqOptions reference Java returns, which lets calls be chained.
            return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for showContactUsOnFaqNotHelpful.
        /// </summary>
        static Delegate cb_showContactUsOnFaqNotHelpful_Z;
        static Delegate GetShowContactUsOnFaqNotHelpful_ZHandler()
        {
            if (cb_showContactUsOnFaqNotHelpful_Z == null)
                cb_showContactUsOnFaqNotHelpful_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_L(n_ShowContactUsOnFaqNotHelpful_Z));
            return cb_showContactUsOnFaqNotHelpful_Z;
        }

        /// <summary>
        /// Java entry point for an overridden ShowContactUsOnFaqNotHelpful. It returns the
        /// resulting FaqOptions as a local reference.
        /// </summary>
        static IntPtr n_ShowContactUsOnFaqNotHelpful_Z(IntPtr jnienv, IntPtr native__this, bool show)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.ShowContactUsOnFaqNotHelpful(show));
        }

        /// <summary>
        /// Passes show to showContactUsOnFaqNotHelpful and wraps the FaqOptions returned.
        /// </summary>
        [Register("showContactUsOnFaqNotHelpful", "(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetShowContactUsOnFaqNotHelpful_ZHandler")]
        public virtual unsafe FaqOptions ShowContactUsOnFaqNotHelpful(bool show)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(show);
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("showContactUsOnFaqNotHelpful.(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
            return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for showContactUsOnFaqScreens.
        /// </summary>
        static Delegate cb_showContactUsOnFaqScreens_Z;
        static Delegate GetShowContactUsOnFaqScreens_ZHandler()
        {
            if (cb_showContactUsOnFaqScreens_Z == null)
                cb_showContactUsOnFaqScreens_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_L(n_ShowContactUsOnFaqScreens_Z));
            return cb_showContactUsOnFaqScreens_Z;
        }

        /// <summary>
        /// Java entry point for an overridden ShowContactUsOnFaqScreens.
        /// </summary>
        static IntPtr n_ShowContactUsOnFaqScreens_Z(IntPtr jnienv, IntPtr native__this, bool show)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.ShowContactUsOnFaqScreens(show));
        }

        /// <summary>
        /// Passes show to showContactUsOnFaqScreens and wraps the result, like the other boolean
        /// setters.
        /// </summary>
        [Register("showContactUsOnFaqScreens", "(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetShowContactUsOnFaqScreens_ZHandler")]
        public virtual unsafe FaqOptions ShowContactUsOnFaqScreens(bool show)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(show);
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("showContactUsOnFaqScreens.(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
            return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for showFaqCategoriesAsGrid.
        /// </summary>
        static Delegate cb_showFaqCategoriesAsGrid_Z;
        static Delegate GetShowFaqCategoriesAsGrid_ZHandler()
        {
            if (cb_showFaqCategoriesAsGrid_Z == null)
                cb_showFaqCategoriesAsGrid_Z = JNINativeWrapper.CreateDelegate((Delegate)new _JniMarshal_PPZ_L(n_ShowFaqCategoriesAsGrid_Z));
            return cb_showFaqCategoriesAsGrid_Z;
        }

        /// <summary>
        /// Java entry point for an overridden ShowFaqCategoriesAsGrid. Its flag arrives as
        /// displayFaqCategoryAsGrid.
        /// </summary>
        static IntPtr n_ShowFaqCategoriesAsGrid_Z(IntPtr jnienv, IntPtr native__this, bool displayFaqCategoryAsGrid)
        {
            var self = Java.Lang.Object.GetObject<FaqOptions>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(self.ShowFaqCategoriesAsGrid(displayFaqCategoryAsGrid));
        }

        /// <summary>
        /// Passes the grid flag to showFaqCategoriesAsGrid and wraps the returned FaqOptions.
        /// </summary>
        [Register("showFaqCategoriesAsGrid", "(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", "GetShowFaqCategoriesAsGrid_ZHandler")]
        public virtual unsafe FaqOptions ShowFaqCategoriesAsGrid(bool displayFaqCategoryAsGrid)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(displayFaqCategoryAsGrid);
            var result = _members.InstanceMethods.InvokeVirtualObjectMethod("showFaqCategoriesAsGrid.(Z)Lcom/freshchat/consumer/sdk/FaqOptions;", this, __args);
            return Java.Lang.Object.GetObject<FaqOptions>(result.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Wraps the nested Java enum FaqOptions$FilterType. It has no handler trios, so Java never
        /// calls back into it, and it is sealed, so it cannot be subclassed.
        /// </summary>
        [Register("com/freshchat/consumer/sdk/FaqOptions$FilterType", DoNotGenerateAcw = true)]
        public sealed class FilterType : Java.Lang.Enum
        {
            /// <summary>
            /// Its own lookup table, keyed by the nested class name. Inside FilterType it hides the
            /// outer FaqOptions table of the same name.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/FaqOptions$FilterType", typeof(FilterType));

            /// <summary>
            /// Each access reads the static Java field ARTICLE again through JNI and wraps the
            /// local reference it returns.
            /// </summary>
            [Register("ARTICLE")]
            public static FaqOptions.FilterType Article
            {
                get
                {
                    var value = _members.StaticFields.GetObjectValue("ARTICLE.Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;");
                    return Java.Lang.Object.GetObject<FaqOptions.FilterType>(value.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// Reads the static CATEGORY field the same way Article reads ARTICLE.
            /// </summary>
            [Register("CATEGORY")]
            public static FaqOptions.FilterType Category
            {
                get
                {
                    var value = _members.StaticFields.GetObjectValue("CATEGORY.Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;");
                    return Java.Lang.Object.GetObject<FaqOptions.FilterType>(value.Handle, JniHandleOwnership.TransferLocalRef);
                }
            }

            /// <summary>
            /// JNI handle of the nested enum class.
            /// </summary>
            internal static IntPtr class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            /// <summary>
            /// Gives the enum's own table to the Java.Lang.Enum base.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            /// <summary>
            /// Java class half of the threshold pair for the enum.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            /// <summary>
            /// Managed type half of the threshold pair for the enum.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// The only constructor, and it is internal. FilterType values come solely from
            /// existing Java constants, wrapped through it.
            /// </summary>
            internal FilterType(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Calls Java's static valueOf, which matches a constant's exact name; for example,
            /// "ARTICLE" yields the same constant as Article. Java throws IllegalArgumentException
            /// for an unknown name and NullPointerException for null.
            /// </summary>
            [Register("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", "")]
            public static unsafe FaqOptions.FilterType ValueOf(string name)
            {
                // The name becomes a local reference, which the finally block releases even if
                // valueOf throws.
                IntPtr native_name = JNIEnv.NewString(name);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_name);
                    // StaticMethods, because valueOf takes no instance. The single argument is the
                    // name string.
                    var result = _members.StaticMethods.InvokeObjectMethod("valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", __args);
                    return Java.Lang.Object.GetObject<FaqOptions.FilterType>(result.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(native_name);
                }
            }

            /// <summary>
            /// Calls Java's static values(), which returns a new array of every constant in
            /// declaration order.
            /// </summary>
            [Register("values", "()[Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", "")]
            public static unsafe FaqOptions.FilterType[] Values()
            {
                var result = _members.StaticMethods.InvokeObjectMethod("values.()[Lcom/freshchat/consumer/sdk/FaqOptions$FilterType;", null);
                // GetArray copies each element into a managed FilterType array and, with
                // TransferLocalRef, releases the Java array reference. The cast is needed because
                // GetArray returns a plain Array.
                return (FaqOptions.FilterType[])JNIEnv.GetArray(result.Handle, JniHandleOwnership.TransferLocalRef, typeof(FaqOptions.FilterType));
            }
        }
    }
}
