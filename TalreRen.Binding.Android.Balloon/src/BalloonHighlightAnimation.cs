/*
 * Wraps the Java BalloonHighlightAnimation enum as a managed type. No constants are declared, so a
 * value is obtained only by wrapping a Java handle with the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// The animation that highlights a shown balloon.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonHighlightAnimation", DoNotGenerateAcw=true)]
	public sealed class BalloonHighlightAnimation : global::Java.Lang.Enum {

		/// <summary>
		/// This one peer-members object ties every JNI lookup of this type to the named Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonHighlightAnimation", typeof (BalloonHighlightAnimation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal BalloonHighlightAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
