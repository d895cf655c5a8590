/*
 * Gives managed code a typed wrapper for Java objects of the class
 * com/freshchat/consumer/sdk/beans/config/LiveTranslationConfig. It declares no members of its
 * own, only the JNI lookup data the runtime needs to wrap such objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Config {

	/// <summary>
	/// The live translation part of the remote configuration (RemoteConfig.LiveTranslationConfig).
	/// </summary>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/config/LiveTranslationConfig", DoNotGenerateAcw=true)]
	public partial class LiveTranslationConfig : global::Java.Lang.Object {
		/// <summary>
		/// Found by its JNI path, so the string must match the Java class exactly. The three
		/// overrides below all read from this one shared instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/config/LiveTranslationConfig", typeof (LiveTranslationConfig));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Called by the runtime to wrap an existing Java object; transfer says whether the wrapper
		/// takes over the JNI reference.
		/// </summary>
		protected LiveTranslationConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
