/*
 * Wraps the Java DeferredBalloonGroup, which holds a list of DeferredBalloon objects and a
 * dismissSequentially flag. The constructor copies the managed list into a temporary Java list,
 * creates the Java object from it and then releases the temporary reference. The two properties
 * read the values back through non-virtual JNI calls on each access.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {
	[global::Android.Runtime.Register ("com/telmelor/balloon/DeferredBalloonGroup", DoNotGenerateAcw=true)]
	public sealed partial class DeferredBalloonGroup : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Java class, shared by the constructor and both getters.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/DeferredBalloonGroup", typeof (DeferredBalloonGroup));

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
		internal DeferredBalloonGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Ljava/util/List;Z)V", "")]
		public unsafe DeferredBalloonGroup (global::System.Collections.Generic.IList<global::Com.Telmelor.Balloon.DeferredBalloon?>? balloons, bool dismissSequentially) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached, so no second one is
			// created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Builds a JNI local reference to a java.util.List holding the items' Java handles.
			// The reference is owned here and must be deleted once the constructor call is done.
			var native_balloons = global::Android.Runtime.JavaList<global::Com.Telmelor.Balloon.DeferredBalloon>.ToLocalJniHandle (balloons);
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue (native_balloons);
				// A C# bool maps to the Java Z in the descriptor.
				__args [1] = new global::Java.Interop.JniArgumentValue (dismissSequentially);
				// Same three-step creation as DeferredBalloon: allocate the object, bind the
				// handle, then finish construction, in that order.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/List;Z)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/util/List;Z)V", this, __args);
			} finally {
				// Runs even if construction throws, so the temporary list reference is never
				// leaked. It cannot be deleted earlier, because FinishCreateInstance still passes
				// it to Java.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_balloons);
				global::System.GC.KeepAlive (balloons);
			}
		}

		public unsafe global::System.Collections.Generic.IList<global::Com.Telmelor.Balloon.DeferredBalloon?>? Balloons {
			[global::Android.Runtime.Register ("getBalloons", "()Ljava/util/List;", "")]
			get {
				const string __id = "getBalloons.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// FromJniHandle takes ownership of the returned local reference and presents the
				// Java list as an IList.
				return global::Android.Runtime.JavaList<global::Com.Telmelor.Balloon.DeferredBalloon>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe bool DismissSequentially {
			[global::Android.Runtime.Register ("getDismissSequentially", "()Z", "")]
			get {
				const string __id = "getDismissSequentially.()Z";
				// The Java boolean comes back as a C# bool and is returned as is; nothing is
				// cached.
				var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				return __rm;
			}
		}
	}
}
