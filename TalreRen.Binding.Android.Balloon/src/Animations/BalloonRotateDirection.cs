/*
 * Managed peer for a Java enum that exposes two constants, LEFT and RIGHT, as static properties.
 * Each property access reads the Java static field and wraps it. Value calls the Java getValue on
 * a constant, while ValueOf, Values and Entries call the enum's static methods. Builder.Direction
 * and Builder.SetDirection take and return these peers.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Animations {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']"
	[Register ("com/telmelor/balloon/animations/BalloonRotateDirection", DoNotGenerateAcw=true)]
	public sealed class BalloonRotateDirection : global::Java.Lang.Enum {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/field[@name='LEFT']"
		[Register ("LEFT")]
		public static global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection Left {
			get {
				// Every access reads the static field as a new local reference handed to
				// GetObject; no managed copy is cached in this class.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection> (_members.StaticFields.GetObjectValue ("LEFT.Lcom/telmelor/balloon/animations/BalloonRotateDirection;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/field[@name='RIGHT']"
		[Register ("RIGHT")]
		public static global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection Right {
			get {
				// Same pattern as Left, reading the RIGHT field.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection> (_members.StaticFields.GetObjectValue ("RIGHT.Lcom/telmelor/balloon/animations/BalloonRotateDirection;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// Static member table bound to the enum's Java class name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/animations/BalloonRotateDirection", typeof (BalloonRotateDirection));

		internal static IntPtr class_ref {
			get {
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
		/// Used when the runtime wraps an enum reference coming from Java, such as a Builder field
		/// or an element of Values.
		/// </summary>
		internal BalloonRotateDirection (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/method[@name='getEntries' and count(parameter)=0]"
		public static unsafe global::Kotlin.Enums.IEnumEntries? Entries {
			[Register ("getEntries", "()Lkotlin/enums/EnumEntries;", "")]
			get {
				// Calls the static getEntries method and wraps the result as IEnumEntries, whose
				// elements are the enum constants in declaration order.
				return global::Java.Lang.Object.GetObject<global::Kotlin.Enums.IEnumEntries> (_members.StaticMethods.InvokeObjectMethod ("getEntries.()Lkotlin/enums/EnumEntries;", null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/method[@name='getValue' and count(parameter)=0]"
		public unsafe int Value {
			[Register ("getValue", "()I", "")] get {
				// Calls getValue nonvirtually on this constant. What the integer means is decided
				// on the Java side.
				return _members.InstanceMethods.InvokeNonvirtualInt32Method ("getValue.()I", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/telmelor/balloon/animations/BalloonRotateDirection;", "")]
		public static unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection ValueOf (string value)
		{
			// NewString creates a local Java string, or a zero handle for null. The finally block
			// deletes it whether valueOf returns or throws.
			var jnistr = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (jnistr);
				// As with Java enums in general, an unknown name makes valueOf throw, and the
				// exception reaches the caller after the finally block runs.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/telmelor/balloon/animations/BalloonRotateDirection;", __args);
				var __r = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				return __r;
			} finally {
				JNIEnv.DeleteLocalRef (jnistr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.animations']/class[@name='BalloonRotateDirection']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/telmelor/balloon/animations/BalloonRotateDirection;", "")]
		public static unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection[] Values ()
		{
			// GetArray builds a new managed array of enum peers from the returned Java array and
			// takes over its local reference, so each call yields a separate array.
			return (global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/telmelor/balloon/animations/BalloonRotateDirection;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telmelor.Balloon.Animations.BalloonRotateDirection));
		}

	}
}
