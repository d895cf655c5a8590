/*
 * Wraps the Java BalloonOverlayAnimation enum as a managed type. It declares no constants, so a
 * value is obtained only by wrapping a Java handle through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Overlay {

	/// <summary>
	/// The animation of the overlay behind a balloon.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayAnimation", DoNotGenerateAcw=true)]
	public sealed class BalloonOverlayAnimation : global::Java.Lang.Enum {

		/// <summary>
		/// This one peer-members object ties every JNI lookup of this type to the named Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayAnimation", typeof (BalloonOverlayAnimation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal BalloonOverlayAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
