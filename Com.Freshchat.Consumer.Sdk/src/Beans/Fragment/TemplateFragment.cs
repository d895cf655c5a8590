/*
 * Exposes a Java message-fragment class, its sections, and a nested section class to .NET by
 * forwarding each managed member to the matching Java method through JNI. Calls flow two ways.
 * Managed getters and methods look up a Java method by its name-and-signature string and invoke it
 * on the wrapped Java object. Static n_ callbacks, handed out by the cached connectors named in
 * each Register attribute, let Java reach overrides in managed subclasses. Each of the three
 * classes keeps one static JniPeerMembers table that caches lookups for its Java type, and Java
 * references that cross the boundary are either handed to a wrapper or deleted in a finally block.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment
{
    /// <summary>
    /// <para>TemplateFragment</para>
    /// </summary>
    /// <java-name>com/freshchat/consumer/sdk/beans/fragment/TemplateFragment</java-name>
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment", DoNotGenerateAcw = true)]
    public abstract class TemplateFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment
    {
        /// <summary>
        /// Resolves the Java class by its JNI name and caches method lookups by signature string.
        /// Every __id constant below is a key into this table, so a mistyped name or signature
        /// surfaces only when that member is first called.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment", typeof(TemplateFragment));

        /// <summary>
        /// Raw JNI class handle for this Java type. The handle is held by _members, so callers must
        /// not delete it.
        /// </summary>
        internal static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Base-class plumbing reads this table to dispatch calls for this type. Managed subclasses
        /// inherit this override unless they declare their own, as the invoker at the end of the
        /// file does.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// Java class handle paired with ThresholdType. The runtime can compare the object's
        /// managed type against ThresholdType and, when they differ, call non-virtually on this
        /// class, so an override that calls its base does not loop back into itself.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Here this is TemplateFragment itself, because _members was built with
        /// typeof(TemplateFragment).
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java object. The transfer argument says whether this wrapper takes
        /// over the given reference or leaves it with the caller.
        /// </summary>
        protected TemplateFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java object through its one-String constructor, passing templateType
        /// through unchanged.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "(Ljava/lang/String;)V", "")]
        public unsafe TemplateFragment(string? templateType) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "(Ljava/lang/String;)V";

            // A handle is already set when the Java side created the object first and the runtime
            // is only attaching this managed peer. Creating a second Java instance here would
            // leave one of the two unattached.
            if (Handle != IntPtr.Zero)
                return;

            // A JNI local reference to a new Java string. It is owned by this constructor and
            // released in the finally block, even if construction throws.
            IntPtr native_templateType = JNIEnv.NewString(templateType);
            try {
                // One argument slot on the stack, matching the single String parameter in the
                // signature. The slot count must change together with the signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue(native_templateType);
                // Passing the runtime type rather than TemplateFragment lets a managed subclass be
                // built through its own Java class instead of this abstract one.
                var __ret = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
                // TransferLocalRef makes the wrapper take over the returned local reference, so it
                // is not deleted here.
                SetHandle(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction begun by StartCreateInstance. It receives this wrapper,
                // which must already hold the handle set just above.
                _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            } finally {
                // Only the string reference is released. The object reference now belongs to this
                // wrapper.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_templateType);
            }
        }

        /// <summary>
        /// Callback delegate built on first request and reused after that.
        /// </summary>
        static Delegate? cb_getSections;
#pragma warning disable 0169
        /// <summary>
        /// Connector named in the getSections Register attribute. It gives the runtime a delegate
        /// to n_GetSections, so a Java call on a managed subclass reaches that subclass's Sections
        /// override.
        /// </summary>
        static Delegate GetGetSectionsHandler()
        {
            if (cb_getSections == null)
                cb_getSections = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSections);
            return cb_getSections;
        }

        /// <summary>
        /// Java-to-managed entry for getSections. It finds the managed peer for the Java object,
        /// reads Sections, and returns the list as a new local reference for Java.
        /// </summary>
        static IntPtr n_GetSections(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because the incoming reference belongs to the JNI call frame,
            // not to the wrapper.
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>.ToLocalJniHandle (__this.Sections);
        }

        static Delegate? cb_setSections_Ljava_util_List_;
        static Delegate GetSetSections_Ljava_util_List_Handler()
        {
            if (cb_setSections_Ljava_util_List_ == null)
                cb_setSections_Ljava_util_List_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetSections_Ljava_util_List_);
            return cb_setSections_Ljava_util_List_;
        }

        /// <summary>
        /// Java-to-managed entry for setSections. It wraps the incoming list without taking
        /// ownership of its reference, then assigns it through Sections so a managed override runs.
        /// </summary>
        static void n_SetSections_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_sections)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var sections = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>.FromJniHandle(native_sections, JniHandleOwnership.DoNotTransfer)!;
            __this.Sections = sections;
        }
#pragma warning restore 0169

        /// <summary>
        /// List of nested Section objects held by the Java object. Reads and writes go to the Java
        /// getter and setter rather than a managed field, so there is no managed copy to fall out
        /// of step.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>? Sections
        {
            [global::Android.Runtime.Register("getSections", "()Ljava/util/List;", "GetGetSectionsHandler")]
            get
            {
                const string __id = "getSections.()Ljava/util/List;";

                // There are no arguments, so the argument pointer is null.
                // InvokeVirtualObjectMethod resolves getSections through _members on each call.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // TransferLocalRef hands the returned local reference to the list wrapper, which
                // is then responsible for releasing it.
                return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>.FromJniHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [global::Android.Runtime.Register("setSections", "(Ljava/util/List;)V", "GetSetSections_Ljava_util_List_Handler")]
            set
            {
                const string __id = "setSections.(Ljava/util/List;)V";
                // Converts the managed list into a Java list reference owned by this setter. It is
                // deleted in the finally block once the Java call is done.
                IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>.ToLocalJniHandle (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue(native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                } finally {
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                    // Keeps value reachable until the Java call has returned, so no finalizer can
                    // release a backing Java object while Java is still using it.
                    GC.KeepAlive (value);
                }
            }
        }

        static Delegate? cb_getTemplateType;
#pragma warning disable 0169
        static Delegate GetGetTemplateTypeHandler()
        {
            if (cb_getTemplateType == null)
                cb_getTemplateType = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetTemplateType);
            return cb_getTemplateType;
        }

        /// <summary>
        /// Java-to-managed entry for getTemplateType. It returns the managed string as a new Java
        /// string reference.
        /// </summary>
        static IntPtr n_GetTemplateType(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.TemplateType);
        }
#pragma warning restore 0169

        /// <summary>
        /// No setter is bound here, so the value is read from the Java object on each access.
        /// </summary>
        public virtual unsafe string? TemplateType
        {
            [global::Android.Runtime.Register("getTemplateType", "()Ljava/lang/String;", "GetGetTemplateTypeHandler")]
            get
            {
                const string __id = "getTemplateType.()Ljava/lang/String;";

                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                // GetString builds a managed string from the Java string and, because of
                // TransferLocalRef, deletes the Java reference.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate? cb_getFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
#pragma warning disable 0169
        static Delegate GetGetFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler()
        {
            if (cb_getFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ == null)
                cb_getFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_GetFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_);
            return cb_getFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
        }

        /// <summary>
        /// Java-to-managed entry for getFragmentsForSection. It wraps the object and key references
        /// without owning them, calls the managed method (which may be overridden), and returns its
        /// list as a new local reference.
        /// </summary>
        static IntPtr n_GetFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_(IntPtr jnienv, IntPtr native__this, IntPtr native_sectionKey)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var sectionKey = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey>(native_sectionKey, JniHandleOwnership.DoNotTransfer)!;
            return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.ToLocalJniHandle (__this.GetFragmentsForSection (sectionKey));
        }
#pragma warning restore 0169

        /// <summary>
        /// Asks the Java object for the fragments filed under one section key. The key is passed as
        /// its existing Java handle, so it must be a Java-backed SectionKey whose handle is still
        /// valid.
        /// </summary>
        [global::Android.Runtime.Register("getFragmentsForSection", "(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)Ljava/util/List;", "GetGetFragmentsForSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler")]
        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>? GetFragmentsForSection(global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey? sectionKey)
        {
            const string __id = "getFragmentsForSection.(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)Ljava/util/List;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null key is sent to Java as a null reference instead of failing here. What
                // comes back in that case is decided by the Java method.
                __args [0] = new JniArgumentValue((sectionKey == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sectionKey).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // The wrapper takes over the returned list reference.
                return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the key's wrapper alive until Java returns, since only its raw handle was
                // passed.
                GC.KeepAlive (sectionKey);
            }
        }

        static Delegate? cb_getSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
#pragma warning disable 0169
        static Delegate GetGetSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler()
        {
            if (cb_getSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ == null)
                cb_getSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_GetSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_);
            return cb_getSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
        }

        /// <summary>
        /// Java-to-managed entry for getSingleFragmentFromSection. JNIEnv.ToLocalJniHandle gives
        /// Java a new local reference to the Java object behind the managed result.
        /// </summary>
        static IntPtr n_GetSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_(IntPtr jnienv, IntPtr native__this, IntPtr native_sectionKey)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var sectionKey = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey>(native_sectionKey, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.GetSingleFragmentFromSection(sectionKey));
        }
#pragma warning restore 0169

        /// <summary>
        /// Same key-based lookup as GetFragmentsForSection, but it returns one fragment. Which
        /// fragment is chosen is up to the Java method.
        /// </summary>
        [global::Android.Runtime.Register("getSingleFragmentFromSection", "(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;", "GetGetSingleFragmentFromSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler")]
        public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment? GetSingleFragmentFromSection(global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey? sectionKey)
        {
            const string __id = "getSingleFragmentFromSection.(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)Lcom/freshchat/consumer/sdk/beans/fragment/MessageFragment;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue((sectionKey == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sectionKey).Handle);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // GetObject reuses or creates a MessageFragment wrapper for the returned object
                // and takes over its local reference.
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                GC.KeepAlive (sectionKey);
            }
        }

        static Delegate? cb_replaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetReplaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_Handler()
        {
            if (cb_replaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_ == null)
                cb_replaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPLL_V)n_ReplaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_);
            return cb_replaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_;
        }

        /// <summary>
        /// Java-to-managed entry for replaceSection. It converts the key and the list without
        /// owning either, then calls the managed method.
        /// </summary>
        static void n_ReplaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_sectionKey, IntPtr native_messageFragments)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var sectionKey = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey>(native_sectionKey, JniHandleOwnership.DoNotTransfer)!;
            var messageFragments = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.FromJniHandle(native_messageFragments, JniHandleOwnership.DoNotTransfer)!;
            __this.ReplaceSection(sectionKey, messageFragments);
        }
#pragma warning restore 0169

        /// <summary>
        /// Sends a key and a fragment list to the Java replaceSection method.
        /// </summary>
        [global::Android.Runtime.Register("replaceSection", "(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;Ljava/util/List;)V", "GetReplaceSection_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Ljava_util_List_Handler")]
        public virtual unsafe void ReplaceSection(global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey? sectionKey, global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>? messageFragments)
        {
            const string __id = "replaceSection.(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;Ljava/util/List;)V";
            // The list is converted before the try block. If conversion throws, no reference
            // exists yet that would need releasing.
            IntPtr native_messageFragments = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.ToLocalJniHandle (messageFragments);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                // Argument order follows the JNI signature: the key first, then the list.
                __args [0] = new JniArgumentValue((sectionKey == null) ? IntPtr.Zero : ((global::Java.Lang.Object) sectionKey).Handle);
                __args [1] = new JniArgumentValue(native_messageFragments);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            } finally {
                // Only the list reference was created here. The key's handle belongs to its
                // wrapper and must not be deleted.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_messageFragments);
                GC.KeepAlive (sectionKey);
                // Both arguments are kept alive until after the call, because only their handles
                // crossed into Java.
                GC.KeepAlive (messageFragments);
            }
        }

        static Delegate? cb_setSectionMap_Ljava_util_HashMap_;
#pragma warning disable 0169
        static Delegate GetSetSectionMap_Ljava_util_HashMap_Handler()
        {
            if (cb_setSectionMap_Ljava_util_HashMap_ == null)
                cb_setSectionMap_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetSectionMap_Ljava_util_HashMap_);
            return cb_setSectionMap_Ljava_util_HashMap_;
        }

        /// <summary>
        /// Java-to-managed entry for setSectionMap. It wraps the incoming map as a dictionary from
        /// SectionKey to fragment lists and forwards it to the managed method.
        /// </summary>
        static void n_SetSectionMap_Ljava_util_HashMap_(IntPtr jnienv, IntPtr native__this, IntPtr native_sectionMap)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var sectionMap = global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey, global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>>.FromJniHandle(native_sectionMap, JniHandleOwnership.DoNotTransfer)!;
            __this.SetSectionMap(sectionMap);
        }
#pragma warning restore 0169

        /// <summary>
        /// Passes a whole map of section keys to fragment lists to Java. The JNI signature names
        /// java.util.HashMap, while the managed parameter accepts any IDictionary.
        /// </summary>
        [global::Android.Runtime.Register("setSectionMap", "(Ljava/util/HashMap;)V", "GetSetSectionMap_Ljava_util_HashMap_Handler")]
        public virtual unsafe void SetSectionMap(global::System.Collections.Generic.IDictionary<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey, global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>>? sectionMap)
        {
            const string __id = "setSectionMap.(Ljava/util/HashMap;)V";
            // The map reference created here is owned by this method until the finally block
            // deletes it.
            IntPtr native_sectionMap = global::Android.Runtime.JavaDictionary<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey, global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>>.ToLocalJniHandle (sectionMap);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue(native_sectionMap);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_sectionMap);
                // Keeps the dictionary alive until the Java call has finished with the converted
                // map.
                GC.KeepAlive (sectionMap);
            }
        }

        /// <summary>
        /// Managed wrapper for the nested Java Section class, which pairs one SectionKey with a
        /// list of message fragments. It follows the same forwarding pattern as the outer class,
        /// with its own peer table.
        /// </summary>
        [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment$Section", DoNotGenerateAcw = true)]
        public class Section : global::Java.Lang.Object
        {
            /// <summary>
            /// Separate table keyed to the nested class's JNI name, where $ marks a Java inner
            /// class. Using the outer table would look these methods up on the wrong class.
            /// </summary>
            static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment$Section", typeof(Section));

            internal static IntPtr class_ref
            {
                get
                {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public override global::Java.Interop.JniPeerMembers JniPeerMembers
            {
                get
                {
                    return _members;
                }
            }

            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                get
                {
                    return _members.JniPeerType.PeerReference.Handle;
                }
            }

            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            protected override global::System.Type ThresholdType
            {
                get
                {
                    return _members.ManagedPeerType;
                }
            }

            /// <summary>
            /// Wraps an existing Java Section object, with transfer deciding whether this wrapper
            /// takes over the reference.
            /// </summary>
            protected Section(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            /// <summary>
            /// Builds a new Java Section through its no-argument constructor. No arguments are
            /// passed, so null is used and nothing needs freeing.
            /// </summary>
            [global::Android.Runtime.Register(".ctor", "()V", "")]
            public unsafe Section() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
                // Skips creation when the runtime has already bound this peer to a Java object.
                if (Handle != IntPtr.Zero)
                    return;

                // The bare signature "()V" is the same constructor key form that the outer class
                // stores in its __id constant.
                var __ret = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
                SetHandle(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }

            static Delegate? cb_getFragments;
#pragma warning disable 0169
            static Delegate GetGetFragmentsHandler()
            {
                if (cb_getFragments == null)
                    cb_getFragments = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetFragments);
                return cb_getFragments;
            }

            /// <summary>
            /// Java-to-managed entry for getFragments. It returns the managed Fragments value as a
            /// new local list reference.
            /// </summary>
            static IntPtr n_GetFragments(IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.ToLocalJniHandle (__this.Fragments);
            }

            static Delegate? cb_setFragments_Ljava_util_List_;
            static Delegate GetSetFragments_Ljava_util_List_Handler()
            {
                if (cb_setFragments_Ljava_util_List_ == null)
                    cb_setFragments_Ljava_util_List_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetFragments_Ljava_util_List_);
                return cb_setFragments_Ljava_util_List_;
            }

            /// <summary>
            /// Java-to-managed entry for setFragments. It wraps the incoming list without owning it
            /// and assigns it through Fragments.
            /// </summary>
            static void n_SetFragments_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_fragments)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var fragments = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.FromJniHandle(native_fragments, JniHandleOwnership.DoNotTransfer)!;
                __this.Fragments = fragments;
            }
#pragma warning restore 0169

            /// <summary>
            /// Fragments in this section, read and written through the Java getter and setter with
            /// the same reference handling as the outer Sections property.
            /// </summary>
            public virtual unsafe global::System.Collections.Generic.IList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>? Fragments
            {
                [global::Android.Runtime.Register("getFragments", "()Ljava/util/List;", "GetGetFragmentsHandler")]
                get
                {
                    const string __id = "getFragments.()Ljava/util/List;";

                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    // The list wrapper takes over the returned local reference.
                    return global::Android.Runtime.JavaList<Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.FromJniHandle(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                [global::Android.Runtime.Register("setFragments", "(Ljava/util/List;)V", "GetSetFragments_Ljava_util_List_Handler")]
                set
                {
                    const string __id = "setFragments.(Ljava/util/List;)V";
                    // List reference owned by this setter until the finally block deletes it.
                    IntPtr native_value = global::Android.Runtime.JavaList<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.MessageFragment>.ToLocalJniHandle (value);
                    try {
                        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                        __args [0] = new JniArgumentValue(native_value);
                        _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                    } finally {
                        global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
                        GC.KeepAlive (value);
                    }
                }
            }

            static Delegate? cb_getSectionKey;
#pragma warning disable 0169
            static Delegate GetGetSectionKeyHandler()
            {
                if (cb_getSectionKey == null)
                    cb_getSectionKey = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetSectionKey);
                return cb_getSectionKey;
            }

            /// <summary>
            /// Java-to-managed entry for getSectionKey. It returns a new local reference to the
            /// key's Java object.
            /// </summary>
            static IntPtr n_GetSectionKey(IntPtr jnienv, IntPtr native__this)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                return JNIEnv.ToLocalJniHandle(__this.SectionKey);
            }

            static Delegate? cb_setSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
            static Delegate GetSetSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler()
            {
                if (cb_setSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ == null)
                    cb_setSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_);
                return cb_setSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_;
            }

            /// <summary>
            /// Java-to-managed entry for setSectionKey. It assigns the wrapped key through the
            /// SectionKey property so a managed override runs.
            /// </summary>
            static void n_SetSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_(IntPtr jnienv, IntPtr native__this, IntPtr native_sectionKey)
            {
                var __this = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment.Section>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
                var sectionKey = global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey>(native_sectionKey, JniHandleOwnership.DoNotTransfer)!;
                __this.SectionKey = sectionKey;
            }
#pragma warning restore 0169

            /// <summary>
            /// Key naming this section. Unlike the list properties, the setter passes an existing
            /// Java object, so it creates no reference that would need deleting.
            /// </summary>
            public virtual unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey? SectionKey
            {
                [global::Android.Runtime.Register("getSectionKey", "()Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;", "GetGetSectionKeyHandler")]
                get
                {
                    const string __id = "getSectionKey.()Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;";

                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    // Reuses or creates the SectionKey wrapper and takes over the returned local
                    // reference.
                    return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                [global::Android.Runtime.Register("setSectionKey", "(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)V", "GetSetSectionKey_Lcom_freshchat_consumer_sdk_beans_fragment_SectionKey_Handler")]
                set
                {
                    const string __id = "setSectionKey.(Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;)V";
                    try {
                        JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                        // Null becomes a Java null. Otherwise the key's own handle is sent without
                        // creating a new reference.
                        __args [0] = new JniArgumentValue((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                        _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
                    } finally {
                        // Keeps the key alive until Java returns, matching the outer class's
                        // key-taking methods.
                        GC.KeepAlive (value);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Concrete wrapper for the abstract class. When Java returns a TemplateFragment whose concrete
    /// class has no managed counterpart, the runtime can wrap it in this type so the inherited
    /// members can still be called.
    /// </summary>
    [global::Android.Runtime.Register("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment", DoNotGenerateAcw = true)]
    internal class TemplateFragmentInvoker : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
    {
        /// <summary>
        /// Built with typeof(TemplateFragmentInvoker), so ManagedPeerType and ThresholdType report
        /// the invoker while the JNI class name stays that of TemplateFragment.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/beans/fragment/TemplateFragment", typeof(TemplateFragmentInvoker));

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass is not overridden. The inherited property returns the handle for the same
        /// Java class named in this table.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// The only constructor. It adopts an existing Java object and has no path that creates a
        /// new one.
        /// </summary>
        public TemplateFragmentInvoker(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }
}
