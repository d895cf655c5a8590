/*
 * Managed wrapper for the Java class com/telmelor/balloon/TextFormKt; it exposes no methods of its
 * own, only the plumbing the binding runtime needs to find that Java class and wrap existing Java
 * instances of it.
 */
using Android.Runtime;
using Java.Interop;
using System;


namespace Com.Telmelor.Balloon {

	/// <summary>
	/// <para>TextForm.kt, helper class.</para>
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/TextFormKt", DoNotGenerateAcw=true)]
	public sealed partial class TextFormKt : global::Java.Lang.Object {

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Created once for the type from the JNI class name; class_ref and ThresholdClass read the
		/// Java class handle from it, and JniPeerMembers returns it.
		/// </summary>
		private static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/TextFormKt", typeof (TextFormKt));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override unsafe global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference without creating a new Java object; transfer decides
		/// whether this wrapper takes over that reference.
		/// </summary>
		internal TextFormKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
