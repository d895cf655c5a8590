/*
 * Exposes a Java balloon popup class and its builder to C# by forwarding each call over JNI to the
 * Java method named in a name-plus-descriptor string. Each instance method fills a stack-allocated
 * JniArgumentValue array in descriptor order, then invokes the Java method non-virtually through a
 * static member table. Object arguments are kept alive until the call returns. Events wrap Java
 * listener interfaces: an implementor object is created and passed to the matching Java setter
 * when the event's weak reference holds none, handlers are chained onto it, and the Java listener
 * is cleared with null once it is empty. The nested Builder class creates its own Java object and
 * reads settings back from it through getters.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon
{
	public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver
	{

		/// <summary>
		/// Method lookups for the Java class "com/telmelor/balloon/Balloon" go through this table.
		/// Every Balloon method below resolves its Java method by the exact name-plus-descriptor
		/// string it passes, so a string that differs from the Java signature fails only when that
		/// method is called.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon", typeof (Balloon));

		[global::Android.Runtime.Register ("showAtCenter", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAtCenter (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// The id joins the Java method name and its JNI descriptor: "(Landroid/view/View;II)V"
			// means a View followed by two ints, returning void.
			const string __id = "showAtCenter.(Landroid/view/View;II)V";
			try {
				// The slot count must equal the parameter count in the descriptor, and slots must
				// be filled in descriptor order. The array lives on the stack only for this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				// A non-virtual invoke runs exactly the Java Balloon implementation named by the
				// id, with no dispatch to a Java subclass override.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// A JniArgumentValue holds only the Java handle, so anchor is kept reachable until
				// the Java call has returned. Without this, the collector could release the
				// managed wrapper and its Java reference in the middle of the call. The two ints
				// are copied by value and need no such step.
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("showAtCenter", "(Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)V", "")]
		public unsafe void ShowAtCenter (global::Android.Views.View anchor, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign centerAlign)
		{
			// This overload differs only by the trailing BalloonCenterAlign in the descriptor.
			// That descriptor alone selects which Java overload runs.
			const string __id = "showAtCenter.(Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)V";
			try {
				// Four slots: anchor, xOff, yOff, then centerAlign, matching the descriptor order.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				__args [3] = new JniArgumentValue (centerAlign);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
				// centerAlign is a Java-backed object like anchor, so it is kept alive for the
				// same reason.
				GC.KeepAlive (centerAlign);
			}
		}

		[global::Android.Runtime.Register ("update", "(Landroid/view/View;II)V", "")]
		public unsafe void Update (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// This has the same descriptor as the three-argument ShowAtCenter. Only the method
			// name in the id tells the two Java methods apart.
			const string __id = "update.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;)V", "")]
		public unsafe void UpdateAlign (global::Com.Telmelor.Balloon.BalloonAlign align, global::Android.Views.View anchor)
		{
			// Unlike the other update methods, align comes before anchor in this descriptor. Slot
			// 0 must therefore hold align and slot 1 anchor.
			const string __id = "updateAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (align);
				__args [1] = new JniArgumentValue (anchor);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (align);
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;I)V", "")]
		public unsafe void UpdateAlign (global::Com.Telmelor.Balloon.BalloonAlign align, global::Android.Views.View anchor, int xOff)
		{
			// This adds one int to the two-argument UpdateAlign. xOff goes in slot 2, after both
			// object arguments.
			const string __id = "updateAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (align);
				__args [1] = new JniArgumentValue (anchor);
				__args [2] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the two object arguments need keeping alive; xOff was copied into its slot.
				GC.KeepAlive (align);
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;II)V", "")]
		public unsafe void UpdateAlign (global::Com.Telmelor.Balloon.BalloonAlign align, global::Android.Views.View anchor, int xOff, int yOff)
		{
			// This is the four-argument form. For example, UpdateAlign(a, v, 10, 20) fills slots
			// 0..3 with a, v, 10, 20 in that order.
			const string __id = "updateAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (align);
				__args [1] = new JniArgumentValue (anchor);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (align);
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignBottom", "(Landroid/view/View;)V", "")]
		public unsafe void UpdateAlignBottom (global::Android.Views.View anchor)
		{
			// The bottom-alignment family has three overloads taking a View plus zero, one or two
			// int offsets. Each is chosen by its descriptor.
			const string __id = "updateAlignBottom.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (anchor);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignBottom", "(Landroid/view/View;I)V", "")]
		public unsafe void UpdateAlignBottom (global::Android.Views.View anchor, int xOff)
		{
			// "(Landroid/view/View;I)V" means one int after the View, so two slots are needed.
			const string __id = "updateAlignBottom.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignBottom", "(Landroid/view/View;II)V", "")]
		public unsafe void UpdateAlignBottom (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// This three-slot form passes both offsets, in the same order as the descriptor.
			const string __id = "updateAlignBottom.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignEnd", "(Landroid/view/View;)V", "")]
		public unsafe void UpdateAlignEnd (global::Android.Views.View anchor)
		{
			// The end-alignment overloads have the same shape as the bottom ones; only the Java
			// method name in the id differs.
			const string __id = "updateAlignEnd.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (anchor);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignEnd", "(Landroid/view/View;I)V", "")]
		public unsafe void UpdateAlignEnd (global::Android.Views.View anchor, int xOff)
		{
			// With one offset, only xOff is passed; the Java side decides what happens to the
			// vertical offset.
			const string __id = "updateAlignEnd.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignEnd", "(Landroid/view/View;II)V", "")]
		public unsafe void UpdateAlignEnd (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// This passes both offsets, with anchor in slot 0.
			const string __id = "updateAlignEnd.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignStart", "(Landroid/view/View;)V", "")]
		public unsafe void UpdateAlignStart (global::Android.Views.View anchor)
		{
			// The start-alignment overloads follow the same pattern, again keyed only by method
			// name and descriptor.
			const string __id = "updateAlignStart.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (anchor);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignStart", "(Landroid/view/View;I)V", "")]
		public unsafe void UpdateAlignStart (global::Android.Views.View anchor, int xOff)
		{
			// This variant takes two slots: the View and xOff.
			const string __id = "updateAlignStart.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignStart", "(Landroid/view/View;II)V", "")]
		public unsafe void UpdateAlignStart (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// This variant takes three slots: the View, xOff and yOff.
			const string __id = "updateAlignStart.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignTop", "(Landroid/view/View;)V", "")]
		public unsafe void UpdateAlignTop (global::Android.Views.View anchor)
		{
			// The top-alignment overloads are the last of the four directional families, each with
			// a View plus zero to two offsets.
			const string __id = "updateAlignTop.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (anchor);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignTop", "(Landroid/view/View;I)V", "")]
		public unsafe void UpdateAlignTop (global::Android.Views.View anchor, int xOff)
		{
			// As with the other one-offset forms, slot 1 holds xOff.
			const string __id = "updateAlignTop.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateAlignTop", "(Landroid/view/View;II)V", "")]
		public unsafe void UpdateAlignTop (global::Android.Views.View anchor, int xOff, int yOff)
		{
			// The View and both offsets are passed in descriptor order.
			const string __id = "updateAlignTop.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (anchor);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				GC.KeepAlive (anchor);
			}
		}

		[global::Android.Runtime.Register ("updateSizeOfBalloonCard", "(II)V", "")]
		public unsafe void UpdateSizeOfBalloonCard (int width, int height)
		{
			// There is no try/finally here because both arguments are ints copied into the slots.
			// No managed object's lifetime matters during the call.
			const string __id = "updateSizeOfBalloonCard.(II)V";
			// For example, UpdateSizeOfBalloonCard(200, 100) fills slot 0 with 200 and slot 1 with
			// 100.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (width);
			__args [1] = new JniArgumentValue (height);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Subscribing to this event registers a Java click listener; the Java callback then
		/// reaches the C# handlers through the implementor.
		/// </summary>
		public event EventHandler<global::Com.Telmelor.Balloon.BalloonClickEventArgs>? BalloonClick {
			add {
				// If the weak reference holds no live implementor, the helper calls the factory
				// and passes the new implementor to SetOnBalloonClickListener. The lambda then
				// adds value to that implementor's Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Telmelor.Balloon.IOnBalloonClickListener, global::Com.Telmelor.Balloon.IOnBalloonClickListenerImplementor> (
						ref weak_implementor_SetOnBalloonClickListener,
						__CreateIOnBalloonClickListenerImplementor,
						SetOnBalloonClickListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// This removes value from the implementor's Handler. When __IsEmpty reports no
				// handlers left, the lambda passes null to the Java setter so the Java side drops
				// its listener.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Telmelor.Balloon.IOnBalloonClickListener, global::Com.Telmelor.Balloon.IOnBalloonClickListenerImplementor> (
						ref weak_implementor_SetOnBalloonClickListener,
						global::Com.Telmelor.Balloon.IOnBalloonClickListenerImplementor.__IsEmpty,
						(__v) => SetOnBalloonClickListener (null!),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// This factory is handed to the event helper and passes this Balloon to the new
		/// implementor.
		/// </summary>
		global::Com.Telmelor.Balloon.IOnBalloonClickListenerImplementor __CreateIOnBalloonClickListenerImplementor ()
		{
			return new global::Com.Telmelor.Balloon.IOnBalloonClickListenerImplementor (this);
		}

		/// <summary>
		/// Dismiss uses plain EventHandler, with no custom event args type. Its add and remove
		/// follow the same helper pattern as BalloonClick.
		/// </summary>
		public event EventHandler? BalloonDismiss {
			add {
				// A dismiss implementor is created and registered only when none is held in its
				// weak reference. Further handlers are chained onto the same one.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Telmelor.Balloon.IOnBalloonDismissListener, global::Com.Telmelor.Balloon.IOnBalloonDismissListenerImplementor> (
						ref weak_implementor_SetOnBalloonDismissListener,
						__CreateIOnBalloonDismissListenerImplementor,
						SetOnBalloonDismissListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// Once its last handler is removed, the dismiss listener is cleared on the Java
				// side with null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Telmelor.Balloon.IOnBalloonDismissListener, global::Com.Telmelor.Balloon.IOnBalloonDismissListenerImplementor> (
						ref weak_implementor_SetOnBalloonDismissListener,
						global::Com.Telmelor.Balloon.IOnBalloonDismissListenerImplementor.__IsEmpty,
						(__v) => SetOnBalloonDismissListener (null!),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// This factory is used only by the BalloonDismiss add path.
		/// </summary>
		global::Com.Telmelor.Balloon.IOnBalloonDismissListenerImplementor __CreateIOnBalloonDismissListenerImplementor ()
		{
			return new global::Com.Telmelor.Balloon.IOnBalloonDismissListenerImplementor (this);
		}

		/// <summary>
		/// Initialization notifications follow the same add-and-remove pattern, with
		/// BalloonInitializedEventArgs for the handler data.
		/// </summary>
		public event EventHandler<global::Com.Telmelor.Balloon.BalloonInitializedEventArgs>? BalloonInitialized {
			add {
				// This event has its own weak reference and setter, so its listener is registered
				// independently of the other events.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Telmelor.Balloon.IOnBalloonInitializedListener, global::Com.Telmelor.Balloon.IOnBalloonInitializedListenerImplementor> (
						ref weak_implementor_SetOnBalloonInitializedListener,
						__CreateIOnBalloonInitializedListenerImplementor,
						SetOnBalloonInitializedListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// Clearing this event's listener leaves the listeners of the other events
				// unchanged.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Telmelor.Balloon.IOnBalloonInitializedListener, global::Com.Telmelor.Balloon.IOnBalloonInitializedListenerImplementor> (
						ref weak_implementor_SetOnBalloonInitializedListener,
						global::Com.Telmelor.Balloon.IOnBalloonInitializedListenerImplementor.__IsEmpty,
						(__v) => SetOnBalloonInitializedListener (null!),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// This factory is used only by the BalloonInitialized add path.
		/// </summary>
		global::Com.Telmelor.Balloon.IOnBalloonInitializedListenerImplementor __CreateIOnBalloonInitializedListenerImplementor ()
		{
			return new global::Com.Telmelor.Balloon.IOnBalloonInitializedListenerImplementor (this);
		}

		/// <summary>
		/// Touches outside the balloon arrive through their own listener interface and reach
		/// handlers as BalloonOutsideTouchEventArgs.
		/// </summary>
		public event EventHandler<global::Com.Telmelor.Balloon.BalloonOutsideTouchEventArgs>? BalloonOutsideTouch {
			add {
				// The first handler triggers SetOnBalloonOutsideTouchListener with a new
				// implementor. Later handlers are only appended.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener, global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerImplementor> (
						ref weak_implementor_SetOnBalloonOutsideTouchListener,
						__CreateIOnBalloonOutsideTouchListenerImplementor,
						SetOnBalloonOutsideTouchListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// When the implementor is empty after removal, the Java listener is set to null.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener, global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerImplementor> (
						ref weak_implementor_SetOnBalloonOutsideTouchListener,
						global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerImplementor.__IsEmpty,
						(__v) => SetOnBalloonOutsideTouchListener (null!),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// This factory is used only by the BalloonOutsideTouch add path.
		/// </summary>
		global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerImplementor __CreateIOnBalloonOutsideTouchListenerImplementor ()
		{
			return new global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListenerImplementor (this);
		}

		/// <summary>
		/// Overlay clicks use plain EventHandler and their own weak reference and setter.
		/// </summary>
		public event EventHandler? BalloonOverlayClick {
			add {
				// The overlay-click listener is registered on the Java object only when no live
				// implementor exists yet.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener, global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerImplementor> (
						ref weak_implementor_SetOnBalloonOverlayClickListener,
						__CreateIOnBalloonOverlayClickListenerImplementor,
						SetOnBalloonOverlayClickListener,
						(__h) => __h.Handler += value);
			}
			remove {
				// Removing the last overlay-click handler clears that Java listener.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener, global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerImplementor> (
						ref weak_implementor_SetOnBalloonOverlayClickListener,
						global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerImplementor.__IsEmpty,
						(__v) => SetOnBalloonOverlayClickListener (null!),
						(__h) => __h.Handler -= value);
			}
		}

		/// <summary>
		/// This factory is used only by the BalloonOverlayClick add path.
		/// </summary>
		global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerImplementor __CreateIOnBalloonOverlayClickListenerImplementor ()
		{
			return new global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListenerImplementor (this);
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']"
		[global::Android.Runtime.Register ("com/telmelor/balloon/Balloon$Builder", DoNotGenerateAcw=true)]
		public sealed partial class Builder : global::Java.Lang.Object
		{
			/// <summary>
			/// The class reference is read from the builder's own member table, which all of its
			/// calls use.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Inside Builder, this table hides the outer Balloon table. Every Builder call
			/// therefore resolves against "com/telmelor/balloon/Balloon$Builder", not Balloon.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/Balloon$Builder", typeof (Builder));

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// The base Java.Lang.Object receives the builder's table, so its own operations
				// target the builder's Java class.
				get {
					return _members;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get {
					// This reports the builder's Java class handle to the base class, taken from
					// the same table as class_ref.
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get {
					// This is the managed type registered with the member table, reported
					// alongside ThresholdClass.
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// This wraps an existing Java builder reference; transfer states who owns the handle.
			/// </summary>
			internal Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe Builder (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero handle means a Java peer already exists for this object, so returning
				// here avoids creating a second Java builder.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (context);
					// StartCreateInstance uses GetType(), the runtime type of this object,
					// together with the Context constructor descriptor.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
					// The handle must be set before FinishCreateInstance, which runs the Java
					// constructor on this object. TransferLocalRef hands ownership of the returned
					// local reference to this wrapper.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
				} finally {
					// context is passed as a Java handle, so it stays reachable until construction
					// finishes.
					GC.KeepAlive (context);
				}
			}

			public unsafe float Alpha {
				[global::Android.Runtime.Register ("getAlpha", "()F", "")]
				get {
					const string __id = "getAlpha.()F";
					// A null argument pointer is passed because "()F" takes no parameters; F is a
					// Java float.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			public unsafe int ArrowAlignAnchorPadding {
				[global::Android.Runtime.Register ("getArrowAlignAnchorPadding", "()I", "")]
				get {
					const string __id = "getArrowAlignAnchorPadding.()I";
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			public unsafe float ArrowAlignAnchorPaddingRatio {
				[global::Android.Runtime.Register ("getArrowAlignAnchorPaddingRatio", "()F", "")]
				get {
					const string __id = "getArrowAlignAnchorPaddingRatio.()F";
					// This is another float getter, distinct from the int ArrowAlignAnchorPadding
					// by both name and descriptor.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			public unsafe int ArrowBottomPadding {
				[global::Android.Runtime.Register ("getArrowBottomPadding", "()I", "")]
				get {
					const string __id = "getArrowBottomPadding.()I";
					// This reads back the builder's current bottom padding for the arrow as an
					// int.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			public unsafe int ArrowColor {
				[global::Android.Runtime.Register ("getArrowColor", "()I", "")]
				get {
					const string __id = "getArrowColor.()I";
					// The return type is int; the Java side returns it unchanged.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			public unsafe bool ArrowColorMatchBalloon {
				[global::Android.Runtime.Register ("getArrowColorMatchBalloon", "()Z", "")]
				get {
					const string __id = "getArrowColorMatchBalloon.()Z";
					// Z in the descriptor is a Java boolean, read with the Boolean invoke variant.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			public unsafe global::Android.Graphics.Drawables.Drawable? ArrowDrawable {
				[global::Android.Runtime.Register ("getArrowDrawable", "()Landroid/graphics/drawable/Drawable;", "")]
				get {
					const string __id = "getArrowDrawable.()Landroid/graphics/drawable/Drawable;";
					// GetObject wraps the returned handle and takes over the local reference. A
					// null Java result gives a null handle and a null Drawable, hence the nullable
					// type.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			public unsafe float ArrowElevation {
				[global::Android.Runtime.Register ("getArrowElevation", "()F", "")]
				get {
					const string __id = "getArrowElevation.()F";
					// This is a float getter with no arguments, like Alpha.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			public unsafe int ArrowLeftPadding {
				[global::Android.Runtime.Register ("getArrowLeftPadding", "()I", "")]
				get {
					const string __id = "getArrowLeftPadding.()I";
					// This is an int getter, read the same way as ArrowBottomPadding.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			public unsafe global::Com.Telmelor.Balloon.ArrowOrientation? ArrowOrientation {
				[global::Android.Runtime.Register ("getArrowOrientation", "()Lcom/telmelor/balloon/ArrowOrientation;", "")]
				get {
					const string __id = "getArrowOrientation.()Lcom/telmelor/balloon/ArrowOrientation;";
					// The Java enum-like object is wrapped with the same GetObject step as
					// ArrowDrawable, so a null Java value becomes null here.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientation> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			public unsafe global::Com.Telmelor.Balloon.ArrowOrientationRules ArrowOrientationRules {
				[global::Android.Runtime.Register ("getArrowOrientationRules", "()Lcom/telmelor/balloon/ArrowOrientationRules;", "")]
				get {
					const string __id = "getArrowOrientationRules.()Lcom/telmelor/balloon/ArrowOrientationRules;";
					// The descriptor's return type must name the Java class exactly for the method
					// lookup to succeed.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowOrientationRules> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			public unsafe float ArrowPosition {
				[global::Android.Runtime.Register ("getArrowPosition", "()F", "")]
				get {
					const string __id = "getArrowPosition.()F";
					// This is the last getter shown; it reads the arrow position as a Java float
					// with no arguments.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}
		}
	}
}
