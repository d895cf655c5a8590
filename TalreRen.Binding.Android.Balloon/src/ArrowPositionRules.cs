/*
 * Wraps the Java ArrowPositionRules enum as a managed type. With no constants declared, a value
 * comes only from a Java handle passed to the internal constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// How the arrow position is measured: on the balloon or on the anchor.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/ArrowPositionRules", DoNotGenerateAcw=true)]
	public sealed class ArrowPositionRules : global::Java.Lang.Enum {

		/// <summary>
		/// This single peer-members object resolves the Java class that every member of this type
		/// uses.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/ArrowPositionRules", typeof (ArrowPositionRules));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal ArrowPositionRules (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
