/*
 * Wraps two Java enums so managed code can hold their constants as typed objects. Both read their
 * JNI data from one static members instance per class. FreshchatCallbackStatus exposes its
 * STATUS_SUCCESS constant by reading the Java static field on every access. JwtTokenStatus has no
 * constants of its own here, so its values come only from Java calls that return one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk
{
    /// <summary>
    /// The result of an asynchronous Freshchat call (the unread count callback's first argument).
    /// </summary>
    [Register("com/freshchat/consumer/sdk/FreshchatCallbackStatus", DoNotGenerateAcw = true)]
    public sealed class FreshchatCallbackStatus : Java.Lang.Enum
    {
        /// <summary>
        /// Bound to the Java enum class by this path; GetField and the overrides all read from it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/FreshchatCallbackStatus", typeof(FreshchatCallbackStatus));

        [Register("STATUS_SUCCESS")]
        public static FreshchatCallbackStatus StatusSuccess
        {
            // No value is cached, so each access is a fresh JNI static field read. The id takes
            // the form "name.type signature".
            get { return GetField("STATUS_SUCCESS.Lcom/freshchat/consumer/sdk/FreshchatCallbackStatus;"); }
        }

        private static FreshchatCallbackStatus GetField(string fieldId)
        {
            // The JNI call hands back a local reference to the Java enum constant.
            var value = _members.StaticFields.GetObjectValue(fieldId);
            // TransferLocalRef gives the local reference to the wrapper, which then releases it;
            // the caller must not delete it as well.
            return GetObject<FreshchatCallbackStatus>(value.Handle, JniHandleOwnership.TransferLocalRef);
        }

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        internal FreshchatCallbackStatus(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    /// <summary>
    /// The state of the user's JWT id token (Freshchat.UserIdTokenStatus).
    /// </summary>
    [Register("com/freshchat/consumer/sdk/JwtTokenStatus", DoNotGenerateAcw = true)]
    public sealed class JwtTokenStatus : Java.Lang.Enum
    {
        /// <summary>
        /// Used only by the overrides below; this class reads no fields through it.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/freshchat/consumer/sdk/JwtTokenStatus", typeof(JwtTokenStatus));

        public override JniPeerMembers JniPeerMembers => _members;

        protected override IntPtr ThresholdClass => _members.JniPeerType.PeerReference.Handle;

        protected override Type ThresholdType => _members.ManagedPeerType;

        internal JwtTokenStatus(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
