/*
 * Lets managed code drive a Java object implementing com/telmelor/balloon/AwaitBalloonsDsl through
 * JNI, and lets Java call back into a managed implementation of the same interface. An outbound
 * call looks up a Java method ID by name and descriptor against the object's runtime class, caches
 * it in a per-instance field, packs the arguments into a stack-allocated JValue array and calls
 * through JNIEnv. An inbound call goes the other way: a lazily built static delegate points at an
 * n_ method, which turns raw handles back into managed objects and calls the interface member. The
 * runtime class reference is created in the constructor and is needed by every outbound lookup,
 * and Dispose releases it.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

	namespace Com.Telmelor.Balloon {
		/// <summary>
		/// Binds this invoker to the Java interface name com/telmelor/balloon/AwaitBalloonsDsl.
		/// DoNotGenerateAcw=true stops the build from emitting a Java callable wrapper class for
		/// the type; an instance wraps a Java object that already exists, handed to the constructor
		/// as a handle.
		/// </summary>
		[global::Android.Runtime.Register ("com/telmelor/balloon/AwaitBalloonsDsl", DoNotGenerateAcw=true)]
		internal class IAwaitBalloonsDslInvoker : global::Java.Lang.Object, global::Com.Telmelor.Balloon.IAwaitBalloonsDsl {
			/// <summary>
			/// Shared by all instances: the peer-member table keyed by the Java interface name and
			/// this invoker type. Its JniPeerType is the interface class, which Validate checks
			/// against. Per-instance method lookups use class_ref instead.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/AwaitBalloonsDsl", typeof (IAwaitBalloonsDslInvoker));

			/// <summary>
			/// Handle of the interface class itself, not of whatever class implements it.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Exposes the shared member table to the Java.Lang.Object base class. The two
			/// attributes keep it out of the debugger view and editor completion.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Reports class_ref, the concrete class of the wrapped object, to the base class.
			/// After Dispose it reads as zero.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Reports the managed peer type recorded in _members, which is this invoker type.
			/// </summary>
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Global reference to the runtime class of the wrapped Java object, set once in the
			/// constructor and released in Dispose. Every GetMethodID call in this class resolves
			/// names against it, so an interface method is found on whichever class implements it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Hides the base GetObject with a version typed to the interface. transfer states
			/// whether the caller's JNI reference is taken over or left with the caller.
			/// </summary>
			public static new global::Com.Telmelor.Balloon.IAwaitBalloonsDsl GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (handle, transfer);
			}

			/// <summary>
			/// Runs as the argument to the base constructor call, so the type check happens before
			/// the base class stores the handle. A handle to an object that is not an
			/// AwaitBalloonsDsl throws InvalidCastException naming the object's actual Java class.
			/// A matching handle is returned unchanged.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.telmelor.balloon.AwaitBalloonsDsl"));
				return handle;
			}

			/// <summary>
			/// Releases the class reference before the base class tears down the object handle.
			/// Zeroing the field afterwards makes a second Dispose skip DeleteGlobalRef rather than
			/// release the same reference twice.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate has already run by the time the body executes, so Handle holds a checked
			/// object reference.
			/// </summary>
			public IAwaitBalloonsDslInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass yields a local reference, which JNI keeps valid only for the
				// current native frame. It is promoted to a global reference so that later calls
				// on other frames and threads can use it.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is deleted at once so it does not keep holding a
				// local-reference slot.
				JNIEnv.DeleteLocalRef (local_ref);
			}
			/// <summary>
			/// Cached inbound delegates for the property getter and setter. Each is built on first
			/// request by its handler method below.
			/// </summary>
			static Delegate cb_getDismissSequentially;
			static Delegate cb_setDismissSequentially_Z;
#pragma warning disable 0169
			/// <summary>
			/// Builds the delegate that lets Java invoke n_GetDismissSequentially, then returns the
			/// cached one on later calls. No lock is held, so two threads may each build one; the
			/// later assignment wins, and both wrap the same method.
			/// </summary>
			static Delegate GetGetDismissSequentiallyHandler ()
			{
				if (cb_getDismissSequentially == null)
					cb_getDismissSequentially = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetDismissSequentially);
				return cb_getDismissSequentially;
			}

			/// <summary>
			/// Java-to-managed entry for the getter. DoNotTransfer leaves the caller's JNI
			/// reference owned by Java. The ! asserts that a managed object was found, and the
			/// property value goes back to Java as a boolean.
			/// </summary>
			static bool n_GetDismissSequentially (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.DismissSequentially;
			}

			/// <summary>
			/// Same lazy pattern for the setter, using a delegate type that takes one boolean and
			/// returns nothing.
			/// </summary>
			static Delegate GetSetDismissSequentially_ZHandler ()
			{
				if (cb_setDismissSequentially_Z == null)
					cb_setDismissSequentially_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetDismissSequentially_Z);
				return cb_setDismissSequentially_Z;
			}

			/// <summary>
			/// Java-to-managed entry for the setter. It resolves the managed implementation the
			/// same way as the getter and assigns value to its property.
			/// </summary>
			static void n_SetDismissSequentially_Z (IntPtr jnienv, IntPtr native__this, bool value)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.DismissSequentially = value;
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method IDs. Each stays zero until the first get or set, then is reused
			/// for the life of this wrapper.
			/// </summary>
			IntPtr id_getDismissSequentially;
			IntPtr id_setDismissSequentially_Z;
			/// <summary>
			/// Calls the Java getter and setter directly. Descriptor ()Z means no arguments and a
			/// boolean result, and (Z)V means one boolean argument and no result. A descriptor that
			/// matches no method on class_ref makes GetMethodID fail instead of returning an ID.
			/// </summary>
			public unsafe bool DismissSequentially {
				get {
					if (id_getDismissSequentially == IntPtr.Zero)
						id_getDismissSequentially = JNIEnv.GetMethodID (class_ref, "getDismissSequentially", "()Z");
					// Runs the Java getter on Handle with the cached ID, so the name lookup costs
					// only once per wrapper.
					return JNIEnv.CallBooleanMethod  (Handle, id_getDismissSequentially);
				}
				set {
					if (id_setDismissSequentially_Z == IntPtr.Zero)
						id_setDismissSequentially_Z = JNIEnv.GetMethodID (class_ref, "setDismissSequentially", "(Z)V");
					// One stack JValue slot holds the boolean. The slot lives only for this call,
					// and the pointer use is why the property is marked unsafe.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					JNIEnv.CallVoidMethod  (Handle, id_setDismissSequentially_Z, __args);
				}
			}

			/// <summary>
			/// Inbound support for the View-first alignBottom overload, built lazily like the
			/// property callbacks.
			/// </summary>
			static Delegate cb_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
#pragma warning disable 0169
			/// <summary>
			/// The delegate type _JniMarshal_PPLLII_V matches the n_ signature: environment and
			/// this pointers, two object references, two ints, and no result.
			/// </summary>
			static Delegate GetAlignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler ()
			{
				if (cb_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == null)
					cb_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II);
				return cb_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			}

			/// <summary>
			/// Rebuilds managed peers for both object arguments with DoNotTransfer, so Java keeps
			/// ownership of its references, then forwards the offsets unchanged.
			/// </summary>
			static void n_AlignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				__this.AlignBottom (p0, balloon, xOff, yOff);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached method ID for the View-first overload. It is kept apart from the
			/// Balloon-first overload's ID because the two are distinct Java methods.
			/// </summary>
			IntPtr id_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			/// <summary>
			/// The order of __args must follow the descriptor exactly: View, then Balloon, then
			/// xOff and yOff as Java ints. The argument array carries no type information, so a
			/// swapped slot would hand Java an object of the wrong type.
			/// </summary>
			public unsafe void AlignBottom (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
			{
				if (id_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == IntPtr.Zero)
					id_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNIEnv.GetMethodID (class_ref, "alignBottom", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignBottom_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II, __args);
			}

			/// <summary>
			/// Callback for the Balloon-first alignBottom. It shares the View-first delegate type
			/// because both pass two references and two ints; only the conversions inside n_
			/// differ.
			/// </summary>
			static Delegate cb_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
#pragma warning disable 0169
			static Delegate GetAlignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler ()
			{
				if (cb_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == null)
					cb_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II);
				return cb_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			}

			/// <summary>
			/// Here native_p0 is read as a Balloon and native_anchor as a View, the reverse of the
			/// View-first callback. Swapping the two GetObject types would no longer match the Java
			/// argument order.
			/// </summary>
			static void n_AlignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				__this.AlignBottom (p0, anchor, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			/// <summary>
			/// This is the mirrored overload: the popup comes first and the anchor second. It is a
			/// separate Java method with the descriptor
			/// "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V", not an alias of the one
			/// above.
			/// </summary>
			public unsafe void AlignBottom (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff)
			{
				if (id_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == IntPtr.Zero)
					id_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNIEnv.GetMethodID (class_ref, "alignBottom", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V");
				// Slot 0 holds the Balloon and slot 1 the anchor View, matching this overload's
				// descriptor rather than the View-first one.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignBottom_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II, __args);
			}

			/// <summary>
			/// The alignEnd pair follows the alignBottom pattern: a View-first and a Balloon-first
			/// overload, each with its own callback delegate, method ID and descriptor.
			/// </summary>
			static Delegate cb_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
#pragma warning disable 0169
			static Delegate GetAlignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler ()
			{
				if (cb_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == null)
					cb_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II);
				return cb_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			}

			/// <summary>
			/// Inbound View-first alignEnd: converts the View and Balloon handles, then calls the
			/// managed AlignEnd overload with the same argument order.
			/// </summary>
			static void n_AlignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				__this.AlignEnd (p0, balloon, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			/// <summary>
			/// Example: AlignEnd(anchorView, balloon, 0, 12) fills __args as [anchorView, balloon,
			/// 0, 12] and invokes the Java alignEnd whose descriptor begins with
			/// Landroid/view/View;.
			/// </summary>
			public unsafe void AlignEnd (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
			{
				if (id_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == IntPtr.Zero)
					id_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNIEnv.GetMethodID (class_ref, "alignEnd", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignEnd_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II, __args);
			}

			static Delegate cb_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
#pragma warning disable 0169
			static Delegate GetAlignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler ()
			{
				if (cb_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == null)
					cb_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II);
				return cb_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			}

			/// <summary>
			/// Inbound Balloon-first alignEnd. The first handle becomes a Balloon and the second a
			/// View, which selects the Balloon-first managed overload.
			/// </summary>
			static void n_AlignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				__this.AlignEnd (p0, anchor, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			/// <summary>
			/// C# overload resolution picks this overload when the first argument is a Balloon, and
			/// its descriptor selects the matching Java overload.
			/// </summary>
			public unsafe void AlignEnd (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff)
			{
				if (id_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == IntPtr.Zero)
					id_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNIEnv.GetMethodID (class_ref, "alignEnd", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignEnd_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II, __args);
			}

			/// <summary>
			/// The alignStart pair uses the same two-overload shape, with separate delegates and
			/// IDs for the View-first and Balloon-first orders.
			/// </summary>
			static Delegate cb_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
#pragma warning disable 0169
			static Delegate GetAlignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler ()
			{
				if (cb_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == null)
					cb_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II);
				return cb_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			}

			/// <summary>
			/// Forwards the View-first alignStart from Java to the managed implementation, without
			/// taking ownership of either reference.
			/// </summary>
			static void n_AlignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				__this.AlignStart (p0, balloon, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			/// <summary>
			/// Looks up alignStart with the View-first descriptor on first call, then reuses the
			/// cached ID.
			/// </summary>
			public unsafe void AlignStart (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
			{
				if (id_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == IntPtr.Zero)
					id_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNIEnv.GetMethodID (class_ref, "alignStart", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignStart_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II, __args);
			}

			static Delegate cb_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
#pragma warning disable 0169
			static Delegate GetAlignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler ()
			{
				if (cb_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == null)
					cb_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II);
				return cb_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			}

			/// <summary>
			/// Reverse-order conversion for the Balloon-first alignStart callback: Balloon first,
			/// anchor View second.
			/// </summary>
			static void n_AlignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				__this.AlignStart (p0, anchor, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			/// <summary>
			/// Packs the Balloon, the anchor View and both offsets in descriptor order before
			/// calling into Java.
			/// </summary>
			public unsafe void AlignStart (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff)
			{
				if (id_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == IntPtr.Zero)
					id_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNIEnv.GetMethodID (class_ref, "alignStart", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignStart_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II, __args);
			}

			/// <summary>
			/// The alignTop pair repeats the same structure: one callback delegate and one method
			/// ID per argument order.
			/// </summary>
			static Delegate cb_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
#pragma warning disable 0169
			static Delegate GetAlignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler ()
			{
				if (cb_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == null)
					cb_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II);
				return cb_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			}

			/// <summary>
			/// Converts the View and Balloon handles and calls the managed View-first AlignTop.
			/// </summary>
			static void n_AlignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				__this.AlignTop (p0, balloon, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			/// <summary>
			/// Example: AlignTop(view, balloon, -4, 0) sends [view, balloon, -4, 0] to the Java
			/// alignTop taking View first.
			/// </summary>
			public unsafe void AlignTop (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
			{
				if (id_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == IntPtr.Zero)
					id_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNIEnv.GetMethodID (class_ref, "alignTop", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignTop_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II, __args);
			}

			static Delegate cb_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
#pragma warning disable 0169
			static Delegate GetAlignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler ()
			{
				if (cb_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == null)
					cb_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AlignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II);
				return cb_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			}

			/// <summary>
			/// Balloon-first alignTop callback. The roles of the two handles are swapped relative
			/// to the View-first version.
			/// </summary>
			static void n_AlignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				__this.AlignTop (p0, anchor, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			/// <summary>
			/// Uses the descriptor with Balloon first, so it cannot resolve to the View-first
			/// alignTop even though both share the name.
			/// </summary>
			public unsafe void AlignTop (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff)
			{
				if (id_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == IntPtr.Zero)
					id_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNIEnv.GetMethodID (class_ref, "alignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_alignTop_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II, __args);
			}

			/// <summary>
			/// The asDropDown pair follows the same pattern as the align methods: two reference
			/// arguments and two int offsets per overload.
			/// </summary>
			static Delegate cb_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
#pragma warning disable 0169
			static Delegate GetAsDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IIHandler ()
			{
				if (cb_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == null)
					cb_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AsDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II);
				return cb_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			}

			/// <summary>
			/// Forwards Java's View-first asDropDown call to the managed implementation, with
			/// DoNotTransfer on both references.
			/// </summary>
			static void n_AsDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				__this.AsDropDown (p0, balloon, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II;
			/// <summary>
			/// Caches the asDropDown ID on first use. The four JValue slots are filled View,
			/// Balloon, xOff, yOff.
			/// </summary>
			public unsafe void AsDropDown (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff)
			{
				if (id_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II == IntPtr.Zero)
					id_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II = JNIEnv.GetMethodID (class_ref, "asDropDown", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_asDropDown_Landroid_view_View_Lcom_telmelor_balloon_Balloon_II, __args);
			}

			static Delegate cb_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
#pragma warning disable 0169
			static Delegate GetAsDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IIHandler ()
			{
				if (cb_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == null)
					cb_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLII_V) n_AsDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II);
				return cb_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			}

			/// <summary>
			/// Balloon-first asDropDown callback: the first handle becomes a Balloon and the second
			/// a View.
			/// </summary>
			static void n_AsDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				__this.AsDropDown (p0, anchor, xOff, yOff);
			}
#pragma warning restore 0169

			IntPtr id_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II;
			/// <summary>
			/// Slot order Balloon, anchor View, then offsets, matching the Balloon-first
			/// descriptor.
			/// </summary>
			public unsafe void AsDropDown (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff)
			{
				if (id_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II == IntPtr.Zero)
					id_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II = JNIEnv.GetMethodID (class_ref, "asDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)V");
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				JNIEnv.CallVoidMethod  (Handle, id_asDropDown_Lcom_telmelor_balloon_Balloon_Landroid_view_View_II, __args);
			}

			/// <summary>
			/// The atCenter callbacks take one more reference after the two ints, so they use
			/// _JniMarshal_PPLLIIL_V instead of the four-argument delegate type.
			/// </summary>
			static Delegate cb_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_;
#pragma warning disable 0169
			static Delegate GetAtCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_Handler ()
			{
				if (cb_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_ == null)
					cb_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIL_V) n_AtCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_);
				return cb_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_;
			}

			/// <summary>
			/// Converts three handles, the View, the Balloon and the BalloonCenterAlign, each with
			/// DoNotTransfer, and passes the ints between them unchanged.
			/// </summary>
			static void n_AtCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_balloon, int xOff, int yOff, IntPtr native_centerAlign)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View? p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.Balloon? balloon = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_balloon, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign> (native_centerAlign, JniHandleOwnership.DoNotTransfer);
				__this.AtCenter (p0, balloon, xOff, yOff, centerAlign);
			}
#pragma warning restore 0169

			IntPtr id_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_;
			/// <summary>
			/// Five JValue slots are used, and the BalloonCenterAlign goes last because the
			/// descriptor lists it after the two ints. Example: AtCenter(view, balloon, 4, -8,
			/// align) sends [view, balloon, 4, -8, align].
			/// </summary>
			public unsafe void AtCenter (global::Android.Views.View? p0, global::Com.Telmelor.Balloon.Balloon? balloon, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign)
			{
				if (id_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_ == IntPtr.Zero)
					id_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_ = JNIEnv.GetMethodID (class_ref, "atCenter", "(Landroid/view/View;Lcom/telmelor/balloon/Balloon;IILcom/telmelor/balloon/BalloonCenterAlign;)V");
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (balloon);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				__args [4] = new JValue (centerAlign);
				JNIEnv.CallVoidMethod  (Handle, id_atCenter_Landroid_view_View_Lcom_telmelor_balloon_Balloon_IILcom_telmelor_balloon_BalloonCenterAlign_, __args);
			}

			static Delegate cb_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_;
#pragma warning disable 0169
			static Delegate GetAtCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_Handler ()
			{
				if (cb_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_ == null)
					cb_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIIL_V) n_AtCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_);
				return cb_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_;
			}

			/// <summary>
			/// Balloon-first atCenter callback. Balloon and View swap places, and the alignment
			/// handle stays in the final position.
			/// </summary>
			static void n_AtCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_anchor, int xOff, int yOff, IntPtr native_centerAlign)
			{
				global::Com.Telmelor.Balloon.IAwaitBalloonsDsl __this = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IAwaitBalloonsDsl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Com.Telmelor.Balloon.Balloon? p0 = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon> (native_p0, JniHandleOwnership.DoNotTransfer);
				global::Android.Views.View? anchor = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_anchor, JniHandleOwnership.DoNotTransfer);
				global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign = global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonCenterAlign> (native_centerAlign, JniHandleOwnership.DoNotTransfer);
				__this.AtCenter (p0, anchor, xOff, yOff, centerAlign);
			}
#pragma warning restore 0169

			IntPtr id_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_;
			/// <summary>
			/// Packs Balloon, anchor View, both offsets and the alignment in the order this
			/// descriptor requires, then calls the Java atCenter.
			/// </summary>
			public unsafe void AtCenter (global::Com.Telmelor.Balloon.Balloon? p0, global::Android.Views.View? anchor, int xOff, int yOff, global::Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign)
			{
				if (id_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_ == IntPtr.Zero)
					id_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_ = JNIEnv.GetMethodID (class_ref, "atCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)V");
				JValue* __args = stackalloc JValue [5];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (anchor);
				__args [2] = new JValue (xOff);
				__args [3] = new JValue (yOff);
				__args [4] = new JValue (centerAlign);
				JNIEnv.CallVoidMethod  (Handle, id_atCenter_Lcom_telmelor_balloon_Balloon_Landroid_view_View_IILcom_telmelor_balloon_BalloonCenterAlign_, __args);
			}

		}
	}

#pragma warning restore 1591
