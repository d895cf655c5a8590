/*
 * Managed peer for a Java Animation subclass that performs a balloon rotation, so it can be used
 * anywhere Android expects an Animation. Instances come either from Builder.Build, through the
 * internal handle constructor, or from the public constructor, which forwards a Builder and a
 * Kotlin constructor marker to the matching Java constructor. Member lookups go through the static
 * table keyed by the Java class name.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Animations {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation']"
	[Register ("com/telmelor/balloon/animations/BalloonRotateAnimation", DoNotGenerateAcw=true)]
	public sealed partial class BalloonRotateAnimation : global::Android.Views.Animations.Animation {
		/// <summary>
		/// Static member table bound to this Java class name, shared by all instances.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/animations/BalloonRotateAnimation", typeof (BalloonRotateAnimation));

		internal static new IntPtr class_ref {
			get {
				// Returns this class's JNI handle and hides the base class_ref.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java animation, for example the one Builder.Build returns.
		/// </summary>
		internal BalloonRotateAnimation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateAnimation']/constructor[@name='BalloonRotateAnimation' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.animations.BalloonRotateAnimation.Builder'] and parameter[2][@type='kotlin.jvm.internal.DefaultConstructorMarker']]"
		[Register (".ctor", "(Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
		public unsafe BalloonRotateAnimation (global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation.Builder? builder, global::Kotlin.Jvm.Internal.DefaultConstructorMarker? _constructor_marker)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already attached to this peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The builder is passed as its Java handle, and null becomes a Java null.
				__args [0] = new JniArgumentValue (builder);
				// The marker is part of the Java constructor's signature and is forwarded as
				// given, including null.
				__args [1] = new JniArgumentValue (_constructor_marker);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args);
				// Binds the new Java object to this peer before FinishCreateInstance is called
				// with this.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/telmelor/balloon/animations/BalloonRotateAnimation$Builder;Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
			} finally {
				// Keeps both argument peers alive until the JNI calls that use their handles have
				// returned.
				GC.KeepAlive (builder);
				GC.KeepAlive (_constructor_marker);
			}
		}

	}
}
