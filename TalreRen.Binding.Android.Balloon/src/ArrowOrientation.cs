/*
 * Exposes the Java ArrowOrientation enum to .NET. Each static property fetches one Java enum
 * constant through this class's JNI peer members and wraps it in this managed type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {

	/// <summary>
	/// The side of the balloon its arrow sits on.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/ArrowOrientation", DoNotGenerateAcw=true)]
	public sealed class ArrowOrientation : global::Java.Lang.Enum {
		[global::Android.Runtime.Register ("BOTTOM")]
		public static global::Com.Telmelor.Balloon.ArrowOrientation Bottom {
			get {
				// Reads the Java static field by its name plus its type signature on every get;
				// nothing is cached in this property.
				global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("BOTTOM.Lcom/telmelor/balloon/ArrowOrientation;");
				// TransferLocalRef hands the fresh local reference over to the wrapper lookup,
				// which becomes responsible for releasing it.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientation> (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("END")]
		public static global::Com.Telmelor.Balloon.ArrowOrientation End {
			get {
				global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("END.Lcom/telmelor/balloon/ArrowOrientation;");
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientation> (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("START")]
		public static global::Com.Telmelor.Balloon.ArrowOrientation Start {
			get {
				global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("START.Lcom/telmelor/balloon/ArrowOrientation;");
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientation> (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[global::Android.Runtime.Register ("TOP")]
		public static global::Com.Telmelor.Balloon.ArrowOrientation Top {
			get {
				global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("TOP.Lcom/telmelor/balloon/ArrowOrientation;");
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientation> (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}


		/// <summary>
		/// Binds all member access of this type to the Java class named here, which is the same
		/// class name the Register attribute gives.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/ArrowOrientation", typeof (ArrowOrientation));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members come from the same peer members, so they always name this Java
		/// class and this managed type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance from its handle, as GetObject does for the constants
		/// above; transfer says who releases that handle.
		/// </summary>
		internal ArrowOrientation (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
