/*
 * Wraps the Java BalloonPlacement object as a managed peer. Only the plumbing for wrapping an
 * existing Java handle is declared here, so instances come from Java rather than being created in
 * .NET.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// Where a deferred balloon is shown: its anchor, alignment and offsets.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonPlacement", DoNotGenerateAcw=true)]
	public sealed partial class BalloonPlacement : global::Java.Lang.Object {
		/// <summary>
		/// Every JNI lookup for this type goes through this peer-members object for the named Java
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonPlacement", typeof (BalloonPlacement));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal BalloonPlacement (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
