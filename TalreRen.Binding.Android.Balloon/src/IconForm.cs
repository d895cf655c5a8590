/*
 * Wraps the Java IconForm object as a managed peer. Only the handle-wrapping plumbing is declared,
 * so an IconForm is obtained from Java and not constructed in .NET.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// The icon of a balloon: its drawable, size, colour and gravity.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/IconForm", DoNotGenerateAcw=true)]
	public sealed partial class IconForm : global::Java.Lang.Object {
		/// <summary>
		/// This single peer-members object resolves the Java class for all member access of this
		/// type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/IconForm", typeof (IconForm));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		internal IconForm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
