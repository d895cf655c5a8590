/*
 * Wraps the Java ArrowOrientationRules enum as a managed type. It declares no constants of its
 * own, so instances arrive only by wrapping Java handles through the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// How the arrow orientation is chosen: as set, or by the anchor.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/ArrowOrientationRules", DoNotGenerateAcw=true)]
	public sealed class ArrowOrientationRules : global::Java.Lang.Enum {

		/// <summary>
		/// Every JNI lookup for this type goes through this one peer-members object for the named
		/// Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/ArrowOrientationRules", typeof (ArrowOrientationRules));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal ArrowOrientationRules (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
