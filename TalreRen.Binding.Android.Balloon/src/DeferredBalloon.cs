/*
 * Wraps the Java DeferredBalloon, which pairs a Balloon with a BalloonPlacement. The public
 * constructor creates the Java object from those two values and binds it to this wrapper. After
 * that, every property and method is a non-virtual JNI call on that object, and each returned Java
 * object comes back as a managed wrapper. No state is kept in C#, so reading Balloon or Placement
 * twice asks Java twice.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {
	[global::Android.Runtime.Register ("com/telmelor/balloon/DeferredBalloon", DoNotGenerateAcw=true)]
	public sealed partial class DeferredBalloon : global::Java.Lang.Object {

		/// <summary>
		/// Member table for the Java class; the constructor and all instance calls below resolve
		/// their IDs through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/DeferredBalloon", typeof (DeferredBalloon));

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

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. The runtime uses it
		/// when it needs a managed wrapper for a Java reference it already holds.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use 'ArgumentNullException.ThrowIfNull'", Justification = "Android constant preprocessor does not suport ThrowIfNull.")]
		internal DeferredBalloon (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The parameters are declared non-nullable, but a null is still passed on as a Java null
		/// rather than rejected here.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonPlacement;)V", "")]
		public unsafe DeferredBalloon (global::Com.Telmelor.Balloon.Balloon balloon, global::Com.Telmelor.Balloon.BalloonPlacement placement) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given no handle, so a non-zero handle here means a Java
			// object is already attached. Creating another would replace it, so the constructor
			// stops.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((placement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) placement).Handle);
				// Creation happens in three steps that must stay in this order.
				// StartCreateInstance makes the Java object for this wrapper's runtime type.
				// SetHandle binds the returned local reference to this wrapper and takes ownership
				// of it. FinishCreateInstance then completes construction with the same arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonPlacement;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonPlacement;)V", this, __args);
			} finally {
				// Keeps both argument wrappers alive until the Java constructor has finished using
				// their handles.
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (placement);
			}
		}

		public unsafe global::Com.Telmelor.Balloon.Balloon? Balloon {
			[global::Android.Runtime.Register ("getBalloon", "()Lcom/telmelor/balloon/Balloon;", "")]
			get {
				const string __id = "getBalloon.()Lcom/telmelor/balloon/Balloon;";
				// Non-virtual call: the getBalloon defined on this Java class runs even if the
				// object's class overrides it. A null result from Java gives null.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Telmelor.Balloon.BalloonPlacement? Placement {
			[global::Android.Runtime.Register ("getPlacement", "()Lcom/telmelor/balloon/BalloonPlacement;", "")]
			get {
				const string __id = "getPlacement.()Lcom/telmelor/balloon/BalloonPlacement;";
				// Same non-virtual getter pattern as Balloon, applied to the placement.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonPlacement> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Calls the Java component1 method. It has the same return type as getBalloon but goes
		/// through its own method ID.
		/// </summary>
		[global::Android.Runtime.Register ("component1", "()Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe global::Com.Telmelor.Balloon.Balloon? Component1 ()
		{
			const string __id = "component1.()Lcom/telmelor/balloon/Balloon;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Calls the Java component2 method, whose return type matches getPlacement.
		/// </summary>
		[global::Android.Runtime.Register ("component2", "()Lcom/telmelor/balloon/BalloonPlacement;", "")]
		public unsafe global::Com.Telmelor.Balloon.BalloonPlacement? Component2 ()
		{
			const string __id = "component2.()Lcom/telmelor/balloon/BalloonPlacement;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonPlacement> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Returns the DeferredBalloon that the Java copy method produces from the two arguments,
		/// wrapped for C#. This instance serves only as the receiver, and null arguments are sent
		/// as Java nulls.
		/// </summary>
		[global::Android.Runtime.Register ("copy", "(Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonPlacement;)Lcom/telmelor/balloon/DeferredBalloon;", "")]
		public unsafe global::Com.Telmelor.Balloon.DeferredBalloon? Copy (global::Com.Telmelor.Balloon.Balloon? balloon, global::Com.Telmelor.Balloon.BalloonPlacement? placement)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				__args [0] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((placement == null) ? IntPtr.Zero : ((global::Java.Lang.Object) placement).Handle);
				const string __id = "copy.(Lcom/telmelor/balloon/Balloon;Lcom/telmelor/balloon/BalloonPlacement;)Lcom/telmelor/balloon/DeferredBalloon;";
				// Java returns the result as a local reference, which GetObject takes over with
				// TransferLocalRef below.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.DeferredBalloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (placement);
			}
		}
	}
}
