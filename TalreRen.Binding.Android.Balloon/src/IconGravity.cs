/*
 * Wraps the Java IconGravity enum as a managed type. No constants are declared, so values arrive
 * only as wrapped Java handles through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// The side of the text the balloon icon sits on.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/IconGravity", DoNotGenerateAcw=true)]
	public sealed class IconGravity : global::Java.Lang.Enum {

		/// <summary>
		/// All JNI access for this type goes through this peer-members object for the named class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/IconGravity", typeof (IconGravity));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal IconGravity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
