/*
 * Binds the Java class BalloonSizeSpec, exposing its WRAP constant as a C# const and its INSTANCE
 * static field as a property. No public constructor is offered, so managed code reaches the Java
 * object only through Instance, which reads the field anew on each access.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {
	[global::Android.Runtime.Register ("com/telmelor/balloon/BalloonSizeSpec", DoNotGenerateAcw=true)]
	public sealed partial class BalloonSizeSpec : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Java class; Instance looks up the INSTANCE field through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/BalloonSizeSpec", typeof (BalloonSizeSpec));

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use 'ArgumentNullException.ThrowIfNull'", Justification = "Android constant preprocessor does not suport ThrowIfNull.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "Non-public constructor must accept junk parameters.")]
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use 'ArgumentNullException.ThrowIfNull'", Justification = "Android constant preprocessor does not suport ThrowIfNull.")]
		internal BalloonSizeSpec (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Equal to int.MinValue. As a C# const it is copied into callers when they compile, so it
		/// must be kept in step with the Java field by hand, and callers must be rebuilt if it
		/// changes.
		/// </summary>
		[global::Android.Runtime.Register ("WRAP")]
		public const int Wrap = (int)-2147483648;

		[global::Android.Runtime.Register ("INSTANCE")]
		public static global::Com.Telmelor.Balloon.BalloonSizeSpec? Instance {
			get {
				const string __id = "INSTANCE.Lcom/telmelor/balloon/BalloonSizeSpec;";
				// Reads the static field through JNI on every access; nothing is cached on the
				// managed side.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef hands the local reference to GetObject, which wraps it and
				// takes over releasing it. A null field gives a null result.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonSizeSpec> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
