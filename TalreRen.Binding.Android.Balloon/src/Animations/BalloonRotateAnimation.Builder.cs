/*
 * Managed peer for a Java builder object nested in BalloonRotateAnimation, used to configure a
 * rotation animation and then create it. Each property reads or writes a Java instance field
 * directly by name and JNI type. Each SetX method calls the matching Java setter and wraps the
 * returned builder reference as a managed Builder, so calls can be chained. Build calls the Java
 * build method and wraps the result. All members resolve through the one static _members table,
 * and the parameterless constructor must attach a Java object before any member is used.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Animations {
	public partial class BalloonRotateAnimation {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']"
		[Register ("com/telmelor/balloon/animations/BalloonRotateAnimation$Builder", DoNotGenerateAcw=true)]
		public sealed class Builder : global::Java.Lang.Object {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='degreeX']"
			[Register ("degreeX")]
			public int DegreeX {
				get {
					// The key joins the Java field name and its JNI type code, "I" for int. The
					// read goes straight to the Java field and skips any Java getter.
					return _members.InstanceFields.GetInt32Value ("degreeX.I", this);
				}
				set {
					// A direct field write skips the Java setDegreeX method, whereas SetDegreeX
					// below goes through it.
					_members.InstanceFields.SetValue ("degreeX.I", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='degreeZ']"
			[Register ("degreeZ")]
			public int DegreeZ {
				get {
					// Same direct field access as DegreeX, keyed "degreeZ.I".
					return _members.InstanceFields.GetInt32Value ("degreeZ.I", this);
				}
				set {
					_members.InstanceFields.SetValue ("degreeZ.I", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='direction']"
			[Register ("direction")]
			public global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection Direction {
				get {
					// GetObjectValue returns a new local reference, and TransferLocalRef hands it
					// to GetObject, which wraps it as the managed enum peer. The trailing ! only
					// suppresses the nullable warning, so a null Java field still yields null.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection> (_members.InstanceFields.GetObjectValue ("direction.Lcom/telmelor/balloon/animations/BalloonRotateDirection;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
				}
				set {
					// ToLocalJniHandle creates a new local reference for value, or a zero handle
					// for null. The finally block deletes it, so repeated sets do not pile up
					// local references.
					var __id = JNIEnv.ToLocalJniHandle (value);
					try {
						// JniObjectReference only wraps the handle for the call. The Java field
						// keeps its own reference to the enum constant after the local one is
						// deleted.
						_members.InstanceFields.SetValue ("direction.Lcom/telmelor/balloon/animations/BalloonRotateDirection;", this, new JniObjectReference (__id));
					} finally {
						JNIEnv.DeleteLocalRef (__id);
					}
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='loops']"
			[Register ("loops")]
			public int Loops {
				get {
					// Reads the Java loops field directly; the meaning of the count is set by the
					// Java animation.
					return _members.InstanceFields.GetInt32Value ("loops.I", this);
				}
				set {
					_members.InstanceFields.SetValue ("loops.I", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='speeds']"
			[Register ("speeds")]
			public int Speeds {
				get {
					// Direct int field access keyed "speeds.I", bypassing setSpeeds.
					return _members.InstanceFields.GetInt32Value ("speeds.I", this);
				}
				set {
					_members.InstanceFields.SetValue ("speeds.I", this, value);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/field[@name='turns']"
			[Register ("turns")]
			public int Turns {
				get {
					// Direct int field access keyed "turns.I", bypassing setTurns.
					return _members.InstanceFields.GetInt32Value ("turns.I", this);
				}
				set {
					_members.InstanceFields.SetValue ("turns.I", this, value);
				}
			}
			/// <summary>
			/// One static table per class caches the JNI field and method IDs behind keys such as
			/// "turns.I" or "setTurns.(I)…". The class-name string must match the registered Java
			/// class exactly, or every member lookup fails.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/animations/BalloonRotateAnimation$Builder", typeof (Builder));

			/// <summary>
			/// Hides the base class_ref and returns this Java class's JNI handle from the shared
			/// table.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the runtime the member table for this exact Java class rather than the base
			/// Object table.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members; }
			}

			/// <summary>
			/// Reports this class's JNI handle as the peer's threshold class, the Java-side
			/// boundary used by the runtime's peer machinery.
			/// </summary>
			protected override IntPtr ThresholdClass {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Reports this managed type as the threshold, pairing with ThresholdClass above.
			/// </summary>
			protected override global::System.Type ThresholdType {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Used when the runtime wraps an existing Java builder, for instance the reference a
			/// setter returns. transfer decides whether this peer takes over that reference.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/constructor[@name='BalloonRotateAnimation.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder ()
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero Handle means a Java object is already attached, so a second one must
				// not be created.
				if (Handle != IntPtr.Zero)
					return;

				// The handle from StartCreateInstance must be attached with SetHandle before
				// FinishCreateInstance receives this, because the finish step works on this peer's
				// handle. SetHandle also takes over the local reference.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/telmelor/balloon/animations/BalloonRotateAnimation;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation? Build ()
			{
				// Builds from whatever the Java builder holds at call time, whether it was set
				// through the properties or the SetX methods. A null Java result comes back as
				// null despite the !.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("build.()Lcom/telmelor/balloon/animations/BalloonRotateAnimation;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setDegreeX' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setDegreeX", "(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetDegreeX (int degreeX)
			{
				// stackalloc holds the single int argument on the stack for the duration of the
				// JNI call, so no heap allocation is made.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (degreeX);
				// Calls setDegreeX nonvirtually and wraps the returned builder reference, taking
				// over its local reference, so the result can be used for the next chained call.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setDegreeX.(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setDegreeZ' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setDegreeZ", "(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetDegreeZ (int degreeZ)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (degreeZ);
				// Same call pattern as SetDegreeX, targeting setDegreeZ.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setDegreeZ.(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setDirection' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.animations.BalloonRotateDirection']]"
			[Register ("setDirection", "(Lcom/telmelor/balloon/animations/BalloonRotateDirection;)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetDirection (global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection? rotateDirection)
			{
				// Unlike the int setters, this one passes an object, so the try/finally keeps
				// rotateDirection reachable until the JNI call has used its handle.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The argument carries the peer's Java handle, and a null rotateDirection is
					// sent as a Java null.
					__args [0] = new JniArgumentValue (rotateDirection);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod ("setDirection.(Lcom/telmelor/balloon/animations/BalloonRotateDirection;)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args);
					// There is no trailing ! here, so a null Java result stays a C# null.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the managed enum peer alive, so it cannot be finalized and its Java
					// reference released while the raw handle is still in flight.
					GC.KeepAlive (rotateDirection);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setLoops' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setLoops", "(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetLoops (int loop)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (loop);
				// Calls setLoops with the given count and wraps the returned builder.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setLoops.(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setSpeeds' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setSpeeds", "(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetSpeeds (int speed)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (speed);
				// Calls setSpeeds with the given value and wraps the returned builder.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setSpeeds.(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation.Builder']/method[@name='setTurns' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setTurns", "(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? SetTurns (int turn)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (turn);
				// Calls setTurns with the given count and wraps the returned builder.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod ("setTurns.(I)Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;", this, __args).Handle, JniHandleOwnership.TransferLocalRef)!;
			}

		}
	}
}
