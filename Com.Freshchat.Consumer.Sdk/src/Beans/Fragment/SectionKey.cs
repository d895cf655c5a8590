/*
 * Exposes the constants of a Java enum to C# as a sealed wrapper class. Each constant property
 * reads its Java static field through the shared `_members` table and wraps the returned reference
 * as a managed `SectionKey`. `ValueOf` and `Values` forward to the Java enum's static `valueOf`
 * and `values` methods. The override members at the end hand that same `_members` table to the
 * base `Java.Lang.Object` machinery. That lets inherited calls resolve against this Java class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment {
    /// <summary>
    /// Binds the C# type to the Java class at this JNI path. `DoNotGenerateAcw` means no Java
    /// wrapper class is generated, because the Java class already exists.
    /// </summary>
    [Register("com/freshchat/consumer/sdk/beans/fragment/SectionKey", DoNotGenerateAcw = true)]
    public sealed class SectionKey : Java.Lang.Enum
    {
        /// <summary>
        /// The getter does a JNI static field read on every access rather than caching. The lookup
        /// key is the Java field name, a dot, then the field's type descriptor. `TransferLocalRef`
        /// hands the local reference returned by JNI to the wrapper, so it is released there and
        /// not leaked.
        /// </summary>
        [Register ("BUTTON_CALLBACK")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey ButtonCallback {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("BUTTON_CALLBACK.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Same pattern as above. The text before the dot must match the Java field name exactly. A
        /// misspelt name or descriptor is only detected at runtime, when the lookup fails.
        /// </summary>
        [Register ("CAROUSEL_CARDS")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCards {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARDS.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("CAROUSEL_CARD_DESCRIPTION")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCardDescription {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARD_DESCRIPTION.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("CAROUSEL_CARD_HERO_IMAGE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCardHeroImage {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARD_HERO_IMAGE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("CAROUSEL_CARD_SUBTITLE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCardSubtitle {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARD_SUBTITLE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("CAROUSEL_CARD_TITLE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCardTitle {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARD_TITLE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("CAROUSEL_CARD_VIEW")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey CarouselCardView {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("CAROUSEL_CARD_VIEW.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// These two date picker keys are separate Java constants, so each one is looked up under
        /// its own field name.
        /// </summary>
        [Register ("DATE_PICKER_FROM_DATE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey DatePickerFromDate {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("DATE_PICKER_FROM_DATE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("DATE_PICKER_TO_DATE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey DatePickerToDate {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("DATE_PICKER_TO_DATE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("DISPLAY_ORDER")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey DisplayOrder {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("DISPLAY_ORDER.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("DROP_DOWN_OPTIONS")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey DropDownOptions {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("DROP_DOWN_OPTIONS.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("MULTI_SELECT_BUTTONS")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey MultiSelectButtons {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("MULTI_SELECT_BUTTONS.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("MULTI_SELECT_BUTTON_LABEL")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey MultiSelectButtonLabel {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("MULTI_SELECT_BUTTON_LABEL.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        [Register ("QUICK_ACTIONS_BUTTON")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey QuickActionsButton {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("QUICK_ACTIONS_BUTTON.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// This is the last constant. Adding a constant on the Java side needs a matching property
        /// here, or it is reachable only through `Values` or `ValueOf`.
        /// </summary>
        [Register ("SELECTION_TYPE")]
        public static global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey SelectionType {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (_members.StaticFields.GetObjectValue ("SELECTION_TYPE.Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Raw JNI handle of the Java class, taken from the same peer-member table as everything
        /// else in this type.
        /// </summary>
        internal static IntPtr class_ref { get { return _members.JniPeerType.PeerReference.Handle; } }

        /// <summary>
        /// The Register attribute records the Java method name and JNI signature this wrapper binds
        /// to.
        /// </summary>
        [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;", "")]
        public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey ValueOf (string name)
        {
            // Creates a Java string from the managed name so it can be passed over JNI. For
            // example, `ValueOf("DISPLAY_ORDER")` asks Java for the constant that the
            // `DisplayOrder` property also reads.
            IntPtr native_name = JNIEnv.NewString (name);
            try {
                // One argument slot is allocated on the stack, matching the single String
                // parameter in the signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_name);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;", __args);
                // The returned local reference is given to the wrapper. A name that matches no
                // constant is rejected by Java's enum `valueOf`.
                return global::Java.Lang.Object.GetObject<global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // The temporary Java string is deleted here even if the call throws, so repeated
                // lookups do not build up local references.
                JNIEnv.DeleteLocalRef (native_name);
            }
        }

        [global::Android.Runtime.Register ("values", "()[Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;", "")]
        public static unsafe global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey[] Values ()
        {
            // Calls the static `values()` method with no arguments. `JNIEnv.GetArray` then
            // converts the returned Java array into a managed `SectionKey[]` and releases the
            // array's local reference. Each call builds a new managed array.
            return (global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/freshchat/consumer/sdk/beans/fragment/SectionKey;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.SectionKey));
        }

        /// <summary>
        /// This is the single lookup table for every field and method call in this class, keyed by
        /// the JNI class path. Every member above depends on it.
        /// </summary>
        static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/SectionKey", typeof (SectionKey));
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

        /// <summary>
        /// Used when wrapping an existing Java reference. `transfer` says whether the wrapper takes
        /// ownership of that reference. There is no public constructor, so instances only come from
        /// the Java side, through the properties, `ValueOf` or `Values`.
        /// </summary>
        internal SectionKey (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
    }
}
