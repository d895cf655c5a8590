/*
 * Exposes six static Java methods of the nested class AwaitBalloonsDsl$DefaultImpls to C#. Each
 * takes a DSL instance, an anchor View, a Balloon and two int offsets, and AtCenter adds a
 * BalloonCenterAlign. Every wrapper packs its arguments into a stack-allocated JNI argument array,
 * turning managed wrappers into their Java handles and null into a Java null. It then calls the
 * Java method through the shared _members table, using a key made of the method name and its
 * descriptor. The class holds no instance state, and the internal constructor only lets the
 * runtime wrap an existing Java object.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {
	[global::Android.Runtime.Register ("com/telmelor/balloon/AwaitBalloonsDsl$DefaultImpls", DoNotGenerateAcw=true)]
	public sealed partial class AwaitBalloonsDslDefaultImpls : global::Java.Lang.Object {

		/// <summary>
		/// Resolves and caches the Java class and its member IDs by JNI name. Every call below
		/// looks its method up through this table, so the class path string must match the Java
		/// class exactly or lookups fail at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/AwaitBalloonsDsl$DefaultImpls", typeof (AwaitBalloonsDslDefaultImpls));

		/// <summary>
		/// Raw JNI handle of the Java class, read from the cached peer type rather than looked up
		/// again on each access.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use 'ArgumentNullException.ThrowIfNull'", Justification = "Android constant preprocessor does not suport ThrowIfNull.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Style", "IDE0060:Remove unused parameter", Justification = "Non-public constructor must accept junk parameters.")]
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Reports the shared member table to the Java.Lang.Object base, so inherited operations
		/// resolve against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base class this binding's Java class handle. ThresholdType below gives the
		/// matching managed type, and the two must describe the same class.
		/// </summary>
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
		/// Used when the runtime wraps a Java object that already exists. The transfer value says
		/// whether this wrapper takes over the given reference, and no Java constructor runs.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1510:Use 'ArgumentNullException.ThrowIfNull'", Justification = "Android constant preprocessor does not suport ThrowIfNull.")]
		internal AwaitBalloonsDslDefaultImpls (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The descriptor in this attribute and the __id key below must match the Java signature
		/// character for character: three object parameters, two ints (I) and a void (V) return.
		/// </summary>
		[global::Android.Runtime.Register ("alignBottom", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void AlignBottom (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
		{
			try {
				// Five slots, one per Java parameter in descriptor order. The array lives on the
				// stack only for this call, so it must not be kept past the method.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				// _this is typed as the interface but is cast to Java.Lang.Object to read its
				// handle, so an implementation that is not a Java.Lang.Object throws
				// InvalidCastException here. Null becomes IntPtr.Zero, which Java sees as null.
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				// Offsets pass through as plain jint values with no range check, so any int,
				// negative values included, reaches Java unchanged.
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				const string __id = "alignBottom.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// These calls sit in finally so the wrappers, and the Java references they hold,
				// stay alive until the call returns, even if it throws. Without them the collector
				// could release the wrappers while JNI is still using the raw handles read above.
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
			}
		}

		/// <summary>
		/// Same marshalling as AlignBottom; only the Java method name in the attribute and in __id
		/// differs.
		/// </summary>
		[global::Android.Runtime.Register ("alignEnd", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void AlignEnd (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				const string __id = "alignEnd.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
			}
		}

		/// <summary>
		/// Same five-argument pattern, bound to the Java alignStart method.
		/// </summary>
		[global::Android.Runtime.Register ("alignStart", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void AlignStart (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				const string __id = "alignStart.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
			}
		}

		/// <summary>
		/// Same pattern again for alignTop. If the Java signature changes, the attribute, the __id
		/// key and the argument count must all change together.
		/// </summary>
		[global::Android.Runtime.Register ("alignTop", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void AlignTop (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				const string __id = "alignTop.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
			}
		}

		/// <summary>
		/// Same five-argument pattern, bound to asDropDown.
		/// </summary>
		[global::Android.Runtime.Register ("asDropDown", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V", "")]
		public static unsafe void AsDropDown (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [5];
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				const string __id = "asDropDown.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
			}
		}

		/// <summary>
		/// Differs from the other five methods by a trailing BalloonCenterAlign object, which
		/// appears as the extra L…; entry after II in the descriptor.
		/// </summary>
		[global::Android.Runtime.Register ("atCenter", "(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;)V", "")]
		public static unsafe void AtCenter (global::Com.Telmelor.Balloon.IAwaitBalloonsDsl? _this, global::Android.Views.View? _receiver, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign)
		{
			try {
				// Six slots: the alignment is the last Java parameter, after the two ints, so its
				// index must stay 5.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [6];
				__args [0] = new global::Java.Interop.JniArgumentValue ((_this == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _this).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((_receiver == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _receiver).Handle);
				__args [2] = new global::Java.Interop.JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [3] = new global::Java.Interop.JniArgumentValue (xOff);
				__args [4] = new global::Java.Interop.JniArgumentValue (yOff);
				// A null alignment is sent as a Java null, the same as the other object arguments.
				__args [5] = new global::Java.Interop.JniArgumentValue ((centerAlign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centerAlign).Handle);
				const string __id = "atCenter.(Lcom/telmelor/balloon/AwaitBalloonsDsl;Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (_this);
				global::System.GC.KeepAlive (_receiver);
				global::System.GC.KeepAlive (balloon);
				// centerAlign is the fourth object handle read above, so it needs its own
				// KeepAlive as well.
				global::System.GC.KeepAlive (centerAlign);
			}
		}
	}
}
