/*
 * Wraps the Java BalloonAlign enum as a managed type. It declares no constants, so values come
 * only from Java handles through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// The side of the anchor a balloon is shown on.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonAlign", DoNotGenerateAcw=true)]
	public sealed class BalloonAlign : global::Java.Lang.Enum {

		/// <summary>
		/// All JNI access for this type runs through this peer-members object for the named Java
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonAlign", typeof (BalloonAlign));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal BalloonAlign (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
