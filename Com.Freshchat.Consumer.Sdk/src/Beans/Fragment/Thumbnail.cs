/*
 * Gives managed code a typed wrapper for Java objects of the class
 * com/freshchat/consumer/sdk/beans/fragment/Thumbnail. It declares no members, only the JNI lookup
 * data the runtime needs to wrap such objects.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment {

	/// <summary>
	/// The thumbnail of an image fragment (ImageFragment.Thumbnail).
	/// </summary>
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/Thumbnail", DoNotGenerateAcw=true)]
	public partial class Thumbnail : global::Java.Lang.Object {
		/// <summary>
		/// The JNI path must match the Java class exactly; every override below reads from this
		/// instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/Thumbnail", typeof (Thumbnail));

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
		/// Used by the runtime to wrap an existing Java reference under the given ownership.
		/// </summary>
		protected Thumbnail (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
