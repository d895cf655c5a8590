/*
 * Exposes a Java Android activity class to .NET: one static string field, the class handle and two
 * constructors, all resolved through the shared _members table. The public constructor creates a
 * Java object only when no handle is set yet, and the protected one wraps a Java object that
 * already exists.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Interop;
using Java.Lang;

namespace Com.Freshchat.Consumer.Sdk.Activity
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.activity']/class[@name='DeeplinkInterstitialActivity']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/activity/DeeplinkInterstitialActivity", DoNotGenerateAcw=true)]
	public partial class DeeplinkInterstitialActivity : global::Android.App.Activity {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.freshchat.consumer.sdk.activity']/class[@name='DeeplinkInterstitialActivity']/field[@name='a']"
		[Register ("a")]
		public static string A {
			// Reads the Java static field a on every access, with no caching; TransferLocalRef
			// lets GetString release the local reference once the text has been copied into a .NET
			// string.
			get { return global::Android.Runtime.JNIEnv.GetString (_members.StaticFields.GetObjectValue ("a.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef)!; }
		}

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:'type' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in call to target method. The parameter of method has the following annotations: 'DynamicallyAccessedMemberTypes.All'", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, names the Java class and managed type this binding
			// stands for, so the runtime can tell this exact type apart from a managed subclass of
			// it.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:'target' argument does not satisfy 'DynamicallyAccessedMemberTypes.All' in call to target method. The return value of method 'Com.Freshchat.Consumer.Sdk.Activity.DeeplinkInterstitialActivity.ThresholdType.get' does not have matching annotations. The source value must declare at least the same requirements as those declared on the target location it is assigned to.", Justification="TypeManager Registrations should be present for all reachable JNI types")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists; transfer says whether
		/// this wrapper takes over that reference.
		/// </summary>
		protected DeeplinkInterstitialActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DeeplinkInterstitialActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The handle is nonzero when the Java side built the object first and is now creating
			// its managed peer, so no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				// StartCreateInstance gets the Java object for the runtime type, SetHandle binds
				// it to this wrapper and takes over the local reference, and then
				// FinishCreateInstance runs the ()V constructor.
				o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/activity/DeeplinkInterstitialActivity", typeof (DeeplinkInterstitialActivity));
	}
}
