/*
 * Wraps a Java parameter object over JNI so managed code can build it, read and change its icon
 * and sizing fields, read it back position by position, and copy it. Every member goes through the
 * shared static _members table, which finds the Java class and each method by a name and JNI
 * descriptor string. Data moves one way in each call: managed arguments become raw handles in a
 * stack buffer, the Java method runs, and any returned local reference is wrapped in a managed
 * peer. Each call keeps its arguments alive until the call ends and deletes any local reference it
 * made in a finally block. Constructors must attach the new Java object to this peer before they
 * finish construction.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Vectortext {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/vectortext/VectorTextViewParams", DoNotGenerateAcw=true)]
	public sealed class VectorTextViewParams : global::Java.Lang.Object {
		/// <summary>
		/// The one member table for the class, shared by every instance because it is static
		/// readonly. It ties the Java class name to this managed type, so the class is looked up
		/// once and reused. Every constructor, getter, setter, componentN method and Copy below
		/// gets its invoker from this table. ThresholdType later reads the managed type back from
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/vectortext/VectorTextViewParams", typeof (VectorTextViewParams));

		/// <summary>
		/// Raw JNI handle of the Java class object, taken from the same peer type that
		/// ThresholdClass reads. It is internal, so code elsewhere in this assembly can reach the
		/// class without a lookup of its own. The getter makes no new reference, so callers must
		/// not delete the handle it returns.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Gives the base Java.Lang.Object the same member table this class uses, so member lookups
		/// made by the base go to the same Java class. The two attributes hide the property from
		/// the debugger and from editor completion, because it is plumbing and not part of the
		/// class's surface.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The Java class handle the base type works with for this peer. It comes from the same
		/// JniPeerType as class_ref, so the two always agree. It is hidden from the debugger and
		/// editor for the same reason as JniPeerMembers.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed type registered with _members. The class is sealed, so no subclass can exist
		/// and an instance's runtime type always equals this value. The constructors' GetType()
		/// argument therefore always names this same type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The constructor used to wrap a Java object that already exists, such as the results that
		/// GetObject builds in Copy and in the getters. It creates no Java object. It only passes
		/// the reference and the ownership rule to the base, which decides whether this peer takes
		/// over or copies the reference.
		/// </summary>
		internal VectorTextViewParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Builds a new Java instance with no arguments. The base call passes IntPtr.Zero with
		/// DoNotTransfer, so the peer starts with no Java object attached and the body has to
		/// create one. The descriptor "()V" names a Java constructor that takes nothing and returns
		/// void, which is how JNI writes every constructor.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe VectorTextViewParams () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The id is the JNI descriptor alone, with no method name, because constructor lookups
			// are keyed by signature. It must match the Register attribute above, or the lookup
			// finds a different constructor or none.
			const string __id = "()V";

			// If a Java object is already attached when the body runs, the body returns at once so
			// no second Java instance is created and left without an owner. Every public
			// constructor in this class starts with the same guard.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Creates the Java object for this peer's runtime type and returns a local JNI
			// reference in __r. A null argument array matches the empty descriptor. Passing
			// GetType() lets the helper choose the Java class. Because the class is sealed, that
			// is always the class registered in _members.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Hands the local reference to the peer. TransferLocalRef means the peer takes it
			// over, so nothing here may delete __r afterwards. After this line Handle is non-zero,
			// which the guard at the top of each constructor checks for.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Finishes construction with the same id and arguments used to start it. It must come
			// after SetHandle, because it receives `this` and needs a valid Handle. Swapping the
			// two lines would finish construction on a peer that has no Java object yet.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Builds a Java instance from a single boxed Integer. The boxed type, not int, lets a
		/// caller pass null, and the descriptor "(Ljava/lang/Integer;)V" tells JNI to expect an
		/// object reference in the one slot. The base call and guard work as in the parameterless
		/// constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Everything after the argument conversion sits in try so the finally block runs even
			// when the Java constructor throws. That keeps the GC.KeepAlive calls at the end of
			// the call in every case.
			try {
				// One slot per parameter in the descriptor. The buffer is stack memory from
				// stackalloc, which is why the constructor is marked unsafe. It lives only until
				// this constructor returns, so neither Start nor Finish may keep the pointer.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument becomes IntPtr.Zero, which JNI receives as a Java null.
				// Otherwise the slot holds the handle the peer already owns, with no new reference
				// made, so there is nothing to delete for this slot in finally.
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The buffer holds only the raw handle, not the managed object. Without this call
				// the garbage collector could treat drawableStartRes as unreachable once its
				// Handle was read, and finalize it while the Java call still uses the reference.
				// Placing it in finally keeps the object alive to the very end, even on an
				// exception.
				global::System.GC.KeepAlive (drawableStartRes);
			}
		}

		/// <summary>
		/// Two boxed Integers, in descriptor order. A caller passing (a, b) sends a in slot 0 as
		/// drawableStartRes and b in slot 1 as drawableEndRes. The two parameters share a type, so
		/// the compiler cannot catch a swapped pair.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The descriptor lists two Integer objects. It has to stay in step with the Register
			// attribute, the slot count and the order of the slots below.
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Two slots, one for each Integer in the descriptor. Writing past index 1 would
				// overrun this stack buffer, so any parameter added here needs a larger count as
				// well.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// There is one KeepAlive for each reference argument. Each one keeps that
				// argument's handle valid until both Start and Finish have returned.
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
			}
		}

		/// <summary>
		/// Three boxed Integers. The third parameter is drawableBottomRes, not drawableTopRes.
		/// Calling with (a, b, c) passes c as the bottom argument, so a caller who wants a top
		/// value has to use the four-argument constructor or a longer one.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Three slots. Index 2 is the bottom value, following the descriptor's third
				// Integer.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				// Slot 2 is bottom. The same start, end, bottom, top order appears for the
				// Integers here and for the Drawables in the longer overloads.
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
			}
		}

		/// <summary>
		/// Four boxed Integers in start, end, bottom, top order, so top comes last. Calling with
		/// (1, 2, 3, 4) sends 4 as drawableTopRes in slot 3. Every longer constructor, and Copy,
		/// keeps these four in the first four slots.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Four slots, indices 0 to 3, one for each Integer in the descriptor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				// Top takes the last Integer slot. This position is fixed by the descriptor, not
				// by the parameter name.
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
			}
		}

		/// <summary>
		/// Adds the first Drawable after the four Integers. The descriptor entry
		/// "Landroid/graphics/drawable/Drawable;" makes slot 4 an object reference of that class. A
		/// null Drawable goes across as a Java null, like the Integers.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Five slots: four Integers and one Drawable.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				// A Drawable is a Java.Lang.Object peer, so the cast reads the handle it already
				// holds. Passing a disposed Drawable would send a handle of zero, the same as
				// passing null.
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				// The Drawable is kept alive like the Integers, because its handle is as raw in
				// the buffer as theirs.
				global::System.GC.KeepAlive (drawableStart);
			}
		}

		/// <summary>
		/// Six arguments: the four Integers, then drawableStart and drawableEnd. The Drawables
		/// follow the same start, end, bottom, top order as the Integers.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Six slots. Index 5 is the second Drawable.
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				// drawableEnd goes in slot 5, right after drawableStart in slot 4.
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
			}
		}

		/// <summary>
		/// Seven arguments. The added drawableBottom is the third Drawable and comes before
		/// drawableTop, as drawableBottomRes does among the Integers.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Seven slots. Index 6 is the bottom Drawable.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				// Slot 6 holds drawableBottom. A caller who wants only a top Drawable still has to
				// fill this slot, with null if needed.
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
			}
		}

		/// <summary>
		/// Eight arguments: all four Integers in slots 0 to 3, then all four Drawables in slots 4
		/// to 7. Each group runs start, end, bottom, top.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Eight slots, every one an object reference or a zero handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [8];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				// The last Drawable, top, goes in slot 7. This completes the eight reference
				// arguments that every longer overload starts with.
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Eight KeepAlive calls, one for each reference slot. Each is needed for the
				// reason given on the one-argument constructor.
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
			}
		}

		/// <summary>
		/// Adds a plain bool. The descriptor letter "Z" is the JNI code for a Java boolean
		/// primitive, so slot 8 holds a value, not a reference, and the argument can never be null.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Z)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Z)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				// Nine slots. The first eight are references and the ninth is a primitive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				// The bool is stored by value in the argument struct. It has no Java handle and no
				// managed peer that could be collected.
				__args [8] = new JniArgumentValue (isRtlLayout);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// The finally lists only the eight reference arguments. isRtlLayout is a value
				// already copied into the buffer, so there is nothing to keep alive.
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
			}
		}

		/// <summary>
		/// Adds a CharSequence content description in slot 9. Unlike the other references, it is
		/// passed as an interface, so it is first turned into a local JNI reference instead of
		/// being read from a peer's Handle.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The conversion runs before try, so if it throws, the finally that deletes the
			// reference does not run on a value that was never made. From here on, the local
			// reference belongs to this constructor until the finally deletes it.
			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Ten slots: eight references, the bool and the description.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				// Slot 9 holds the converted local reference, not contentDescription's Handle.
				// That is why this slot, unlike the others, needs an explicit delete.
				__args [9] = new JniArgumentValue (native_contentDescription);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Deletes the local reference made above. JNI local references live in a table of
				// limited size for the current native frame, so each call frees its own instead of
				// leaving it for the frame to drop. The delete comes first so it happens even if a
				// KeepAlive below were ever to throw.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				// The managed description object stays reachable until after the call, in line
				// with the other reference arguments.
				global::System.GC.KeepAlive (contentDescription);
			}
		}

		/// <summary>
		/// A string twin of the previous constructor. The Register attribute and descriptor are
		/// identical, so both C# overloads reach the same Java constructor, and only the way
		/// contentDescription is converted differs. The rest of the body matches its twin slot for
		/// slot.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Here the converter gets a .NET string and returns a local reference to a Java string
			// made from it. Like the CharSequence case, it is deleted in finally.
			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Ten slots, the same layout as the CharSequence twin.
				JniArgumentValue* __args = stackalloc JniArgumentValue [10];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Deletes the Java string's local reference once the constructor has used it.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				// The string is a .NET object with no Java handle. Keeping it alive only keeps the
				// pattern uniform, since slot 9 holds its own local reference.
				global::System.GC.KeepAlive (contentDescription);
			}
		}

		/// <summary>
		/// Adds compoundDrawablePadding as an eleventh argument in slot 10. It is a boxed Integer,
		/// so null is allowed and goes across as a Java null.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Eleven slots. Indices 0 to 9 keep the layout of the ten-argument constructor.
				JniArgumentValue* __args = stackalloc JniArgumentValue [11];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				// Slot 10 is the padding value. Its name lacks the Res suffix, which is what tells
				// it apart from the compoundDrawablePaddingRes argument added later in slot 13.
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				// The padding Integer's handle is in the buffer, so it is kept alive with the
				// rest.
				global::System.GC.KeepAlive (compoundDrawablePadding);
			}
		}

		/// <summary>
		/// A string twin of the eleven-argument constructor, with the same descriptor and Java
		/// target. Only slot 9 is built from a .NET string.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// This id must stay identical to the CharSequence twin's id, because the two overloads
			// are meant to bind the same Java constructor.
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [11];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				// Slot 10 again holds compoundDrawablePadding, in the same place as in its twin.
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
			}
		}

		/// <summary>
		/// Adds iconWidth in slot 11. Each constructor in this run appends exactly one argument to
		/// the end of the one before it, so earlier positions never move.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Twelve slots: the eleven-argument layout plus iconWidth.
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				// iconWidth goes in slot 11, the twelfth Integer-or-reference position counted
				// from zero.
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
			}
		}

		/// <summary>
		/// A string twin of the twelve-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [12];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				// Slot 11, the same as in the CharSequence twin.
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
			}
		}

		/// <summary>
		/// Adds iconHeight in slot 12, right after iconWidth. Width and height are both Integers,
		/// so swapping them compiles silently and must be checked by hand.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Thirteen slots.
				JniArgumentValue* __args = stackalloc JniArgumentValue [13];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				// iconHeight goes in slot 12.
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
			}
		}

		/// <summary>
		/// A string twin of the thirteen-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [13];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				// Slot 12 is iconHeight, as in its twin.
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
			}
		}

		/// <summary>
		/// Adds compoundDrawablePaddingRes in slot 13, apart from compoundDrawablePadding in slot
		/// 10. Both are Integers, so passing the values in the wrong positions still compiles.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Fourteen slots.
				JniArgumentValue* __args = stackalloc JniArgumentValue [14];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				// Slot 13 is the Res form of the padding, three places after the plain padding in
				// slot 10.
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
			}
		}

		/// <summary>
		/// A string twin of the fourteen-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [14];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				// The same slot 13 as its twin.
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
			}
		}

		/// <summary>
		/// Adds tintColor in slot 14. It is a boxed Integer, so a color passed here has to be boxed
		/// as a Java.Lang.Integer, and null sends a Java null.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Fifteen slots.
				JniArgumentValue* __args = stackalloc JniArgumentValue [15];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				// tintColor goes in slot 14.
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
			}
		}

		/// <summary>
		/// A string twin of the fifteen-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [15];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				// Slot 14, the same as its twin.
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
			}
		}

		/// <summary>
		/// Adds widthRes in slot 15. This is a different value from iconWidth in slot 11: different
		/// name, different slot, same type.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Sixteen slots.
				JniArgumentValue* __args = stackalloc JniArgumentValue [16];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				// widthRes goes in slot 15.
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
			}
		}

		/// <summary>
		/// A string twin of the sixteen-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [16];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				// Slot 15, as in its twin.
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
			}
		}

		/// <summary>
		/// Adds heightRes in slot 16, right after widthRes.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Seventeen slots.
				JniArgumentValue* __args = stackalloc JniArgumentValue [17];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				// heightRes goes in slot 16.
				__args [16] = new JniArgumentValue ((heightRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) heightRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
				global::System.GC.KeepAlive (heightRes);
			}
		}

		/// <summary>
		/// A string twin of the seventeen-argument constructor.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [17];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				// Slot 16, the same as its twin.
				__args [16] = new JniArgumentValue ((heightRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) heightRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
				global::System.GC.KeepAlive (heightRes);
			}
		}

		/// <summary>
		/// The full eighteen-argument form with squareSizeRes last, in slot 17. Its parameter order
		/// and types match Copy's exactly, and slot by slot they match the return types of
		/// Component1 through Component18. Example: slot 8 is the bool, and Component9 returns
		/// bool. Slot 9 is the CharSequence, and Component10Formatted returns one.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes, global::Java.Lang.Integer squareSizeRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				// Eighteen slots, the most any call in this class uses.
				JniArgumentValue* __args = stackalloc JniArgumentValue [18];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				__args [16] = new JniArgumentValue ((heightRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) heightRes).Handle);
				// squareSizeRes goes in slot 17, the last slot.
				__args [17] = new JniArgumentValue ((squareSizeRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) squareSizeRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
				global::System.GC.KeepAlive (heightRes);
				// Eighteen arguments but only seventeen KeepAlive calls, because the bool in slot
				// 8 has no handle to protect.
				global::System.GC.KeepAlive (squareSizeRes);
			}
		}

		/// <summary>
		/// A string twin of the full constructor. It and the CharSequence form share one descriptor
		/// and one Java target.
		/// </summary>
		[Register (".ctor", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V", "")]
		public unsafe VectorTextViewParams (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes, global::Java.Lang.Integer squareSizeRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)V";

			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [18];
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				__args [15] = new JniArgumentValue ((widthRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				__args [16] = new JniArgumentValue ((heightRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) heightRes).Handle);
				// Slot 17, the same as its twin.
				__args [17] = new JniArgumentValue ((squareSizeRes == null) ? IntPtr.Zero : ((global::Java.Lang.Object) squareSizeRes).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
				global::System.GC.KeepAlive (heightRes);
				global::System.GC.KeepAlive (squareSizeRes);
			}
		}

		/// <summary>
		/// Read-only on the managed side. There is no setter here, so this value is set only
		/// through slot 10 of a constructor or of Copy.
		/// </summary>
		public unsafe global::Java.Lang.Integer CompoundDrawablePadding {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getCompoundDrawablePadding' and count(parameter)=0]"
			[Register ("getCompoundDrawablePadding", "()Ljava/lang/Integer;", "")]
			get {
				// A method id is the Java method name, a dot, then its descriptor.
				// "()Ljava/lang/Integer;" means no parameters and a boxed Integer result.
				const string __id = "getCompoundDrawablePadding.()Ljava/lang/Integer;";
				// Calls the named Java method on this object without virtual dispatch and gets
				// back a local reference to the result. A null argument array matches the empty
				// parameter list.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned reference in a managed Integer peer. TransferLocalRef hands
				// the local reference to the wrapper, so this getter must not delete it.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// A read-write property. The getter and setter call two separate Java methods,
		/// getCompoundDrawablePaddingRes and setCompoundDrawablePaddingRes, and its name matches
		/// constructor slot 13.
		/// </summary>
		public unsafe global::Java.Lang.Integer CompoundDrawablePaddingRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getCompoundDrawablePaddingRes' and count(parameter)=0]"
			[Register ("getCompoundDrawablePaddingRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getCompoundDrawablePaddingRes.()Ljava/lang/Integer;";
				// The getter works like CompoundDrawablePadding's: call the method, then wrap the
				// returned reference with TransferLocalRef.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setCompoundDrawablePaddingRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setCompoundDrawablePaddingRes", "(Ljava/lang/Integer;)V", "")]
			set {
				// The setter's id pairs the method name with "(Ljava/lang/Integer;)V", one Integer
				// in and no result.
				const string __id = "setCompoundDrawablePaddingRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null value goes across as a Java null. A non-null value passes the handle
					// its peer already holds, so the setter makes no reference of its own and
					// needs no delete.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// Keeps the value peer alive until the Java setter has returned, for the same
					// reason the constructors keep their arguments alive.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// The CharSequence form of the content description. The Formatted suffix sets it apart
		/// from the string property below, which reads and writes through it.
		/// </summary>
		public unsafe global::Java.Lang.ICharSequence ContentDescriptionFormatted {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getContentDescription' and count(parameter)=0]"
			[Register ("getContentDescription", "()Ljava/lang/CharSequence;", "")]
			get {
				const string __id = "getContentDescription.()Ljava/lang/CharSequence;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The result is wrapped as the ICharSequence interface, so the peer may be any
				// Java CharSequence, not only a string.
				return global::Java.Lang.Object.GetObject<Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.CharSequence']]"
			[Register ("setContentDescription", "(Ljava/lang/CharSequence;)V", "")]
			set {
				const string __id = "setContentDescription.(Ljava/lang/CharSequence;)V";
				// The setter has to turn the interface value into a local reference first, like
				// the constructors do for slot 9.
				IntPtr native_value = global::Android.Runtime.CharSequence.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					// The local reference is deleted after the call, and the managed value is kept
					// alive until then.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A .NET string view of ContentDescriptionFormatted. It has no JNI call of its own, and
		/// both accessors go through the Formatted property.
		/// </summary>
		public string ContentDescription {
			// When the Java getter yields no object, the null-conditional returns null instead of
			// throwing. Otherwise the text comes from the CharSequence's ToString.
			get { return ContentDescriptionFormatted?.ToString (); }
			set {
				// A null string is passed on as null without making a Java object. Otherwise a
				// temporary Java.Lang.String is made, and the using block disposes that managed
				// wrapper as soon as the setter returns.
				using (var valueJavaString = value == null ? null : new Java.Lang.String (value)) {
					// Java.Lang.String implements ICharSequence, so this assignment goes through
					// the Formatted setter, which converts it to a local reference and deletes
					// that reference after the Java call.
					ContentDescriptionFormatted = valueJavaString;
				}
			}
		}

		/// <summary>
		/// A Drawable property with both accessors. Its name matches constructor slot 6, the bottom
		/// Drawable, and the getter and setter call getDrawableBottom and setDrawableBottom.
		/// </summary>
		public unsafe global::Android.Graphics.Drawables.Drawable DrawableBottom {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableBottom' and count(parameter)=0]"
			[Register ("getDrawableBottom", "()Landroid/graphics/drawable/Drawable;", "")]
			get {
				const string __id = "getDrawableBottom.()Landroid/graphics/drawable/Drawable;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The result is wrapped as a Drawable peer that takes over the returned local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableBottom' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("setDrawableBottom", "(Landroid/graphics/drawable/Drawable;)V", "")]
			set {
				const string __id = "setDrawableBottom.(Landroid/graphics/drawable/Drawable;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Drawable goes across as a Java null. Otherwise the peer's own handle
					// is passed without a new reference.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A boxed Integer property whose name matches constructor slot 2. Like the other Res
		/// properties, it is read and written through its own Java getter and setter.
		/// </summary>
		public unsafe global::Java.Lang.Integer DrawableBottomRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableBottomRes' and count(parameter)=0]"
			[Register ("getDrawableBottomRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getDrawableBottomRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableBottomRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setDrawableBottomRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setDrawableBottomRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Integer is passed as a Java null and a non-null one by its existing
					// handle, so the finally only needs the KeepAlive.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A Drawable property whose name matches slot 5. It follows the same get and set pattern
		/// as DrawableBottom.
		/// </summary>
		public unsafe global::Android.Graphics.Drawables.Drawable DrawableEnd {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableEnd' and count(parameter)=0]"
			[Register ("getDrawableEnd", "()Landroid/graphics/drawable/Drawable;", "")]
			get {
				const string __id = "getDrawableEnd.()Landroid/graphics/drawable/Drawable;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableEnd' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("setDrawableEnd", "(Landroid/graphics/drawable/Drawable;)V", "")]
			set {
				const string __id = "setDrawableEnd.(Landroid/graphics/drawable/Drawable;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same null rule and handle reuse as the other Drawable setters.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 1.
		/// </summary>
		public unsafe global::Java.Lang.Integer DrawableEndRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableEndRes' and count(parameter)=0]"
			[Register ("getDrawableEndRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getDrawableEndRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableEndRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setDrawableEndRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setDrawableEndRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Integer is sent as a Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A Drawable property whose name matches slot 4, the first Drawable position.
		/// </summary>
		public unsafe global::Android.Graphics.Drawables.Drawable DrawableStart {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableStart' and count(parameter)=0]"
			[Register ("getDrawableStart", "()Landroid/graphics/drawable/Drawable;", "")]
			get {
				const string __id = "getDrawableStart.()Landroid/graphics/drawable/Drawable;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableStart' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("setDrawableStart", "(Landroid/graphics/drawable/Drawable;)V", "")]
			set {
				const string __id = "setDrawableStart.(Landroid/graphics/drawable/Drawable;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The Drawable's existing handle goes in the one slot, or zero for null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 0, the first position in every constructor
		/// and in Copy.
		/// </summary>
		public unsafe global::Java.Lang.Integer DrawableStartRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableStartRes' and count(parameter)=0]"
			[Register ("getDrawableStartRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getDrawableStartRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableStartRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setDrawableStartRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setDrawableStartRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same conversion as the other Integer setters.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// A Drawable property whose name matches slot 7, the last of the four Drawables.
		/// </summary>
		public unsafe global::Android.Graphics.Drawables.Drawable DrawableTop {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableTop' and count(parameter)=0]"
			[Register ("getDrawableTop", "()Landroid/graphics/drawable/Drawable;", "")]
			get {
				const string __id = "getDrawableTop.()Landroid/graphics/drawable/Drawable;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableTop' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[Register ("setDrawableTop", "(Landroid/graphics/drawable/Drawable;)V", "")]
			set {
				const string __id = "setDrawableTop.(Landroid/graphics/drawable/Drawable;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null Drawable clears nothing on the managed side; it is just sent as a
					// Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 3, the top value, which is the last of the
		/// four leading Integers.
		/// </summary>
		public unsafe global::Java.Lang.Integer DrawableTopRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getDrawableTopRes' and count(parameter)=0]"
			[Register ("getDrawableTopRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getDrawableTopRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setDrawableTopRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setDrawableTopRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setDrawableTopRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same null-to-zero rule as every other reference setter.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 16.
		/// </summary>
		public unsafe global::Java.Lang.Integer HeightRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getHeightRes' and count(parameter)=0]"
			[Register ("getHeightRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getHeightRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setHeightRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setHeightRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setHeightRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The one-slot buffer holds the value's handle or zero.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Read-only here. Only a getter exists, so the name-matched value in slot 12 can be
		/// supplied only through a constructor or Copy.
		/// </summary>
		public unsafe global::Java.Lang.Integer IconHeight {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getIconHeight' and count(parameter)=0]"
			[Register ("getIconHeight", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getIconHeight.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Wraps the returned Integer with TransferLocalRef, as the other getters do.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Read-only as well. Its name matches slot 11, which can be set only through a constructor
		/// or Copy.
		/// </summary>
		public unsafe global::Java.Lang.Integer IconWidth {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getIconWidth' and count(parameter)=0]"
			[Register ("getIconWidth", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getIconWidth.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// A bool property. The Java getter is isRtlLayout and the setter setRtlLayout, and its
		/// name matches the bool in slot 8.
		/// </summary>
		public unsafe bool RtlLayout {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='isRtlLayout' and count(parameter)=0]"
			[Register ("isRtlLayout", "()Z", "")]
			get {
				const string __id = "isRtlLayout.()Z";
				// The Boolean invoker returns the value directly. There is no reference to wrap,
				// so the result can never be null.
				return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setRtlLayout' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setRtlLayout", "(Z)V", "")]
			set {
				const string __id = "setRtlLayout.(Z)V";
				// The setter fills one slot with the bool by value. With no handle involved, it
				// needs no try/finally and no KeepAlive.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 17, the last constructor argument.
		/// </summary>
		public unsafe global::Java.Lang.Integer SquareSizeRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getSquareSizeRes' and count(parameter)=0]"
			[Register ("getSquareSizeRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getSquareSizeRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setSquareSizeRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setSquareSizeRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setSquareSizeRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same conversion as the other Integer setters.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 14. A color read from it arrives boxed and
		/// may be null.
		/// </summary>
		public unsafe global::Java.Lang.Integer TintColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getTintColor' and count(parameter)=0]"
			[Register ("getTintColor", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getTintColor.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setTintColor' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setTintColor", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setTintColor.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null color is sent as a Java null.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// An Integer property whose name matches slot 15.
		/// </summary>
		public unsafe global::Java.Lang.Integer WidthRes {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='getWidthRes' and count(parameter)=0]"
			[Register ("getWidthRes", "()Ljava/lang/Integer;", "")]
			get {
				const string __id = "getWidthRes.()Ljava/lang/Integer;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon.vectortext']/class[@name='VectorTextViewParams']/method[@name='setWidthRes' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
			[Register ("setWidthRes", "(Ljava/lang/Integer;)V", "")]
			set {
				const string __id = "setWidthRes.(Ljava/lang/Integer;)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Same null rule as the other Integer setters.
					__args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
				} finally {
					global::System.GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Calls the Java method component1, which takes no arguments and returns an Integer,
		/// matching the type of slot 0. The componentN methods are laid out in text order, 1, 10 to
		/// 18, then 2 to 9, not in number order.
		/// </summary>
		[Register ("component1", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component1 ()
		{
			const string __id = "component1.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// Same wrapping as the property getters: a new managed peer takes over the returned
			// local reference.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component10 returns a CharSequence, the type of slot 9. It is wrapped as the
		/// ICharSequence interface, so any Java CharSequence is accepted.
		/// </summary>
		[Register ("component10", "()Ljava/lang/CharSequence;", "")]
		public unsafe global::Java.Lang.ICharSequence Component10Formatted ()
		{
			const string __id = "component10.()Ljava/lang/CharSequence;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<Java.Lang.ICharSequence> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// A string form of Component10Formatted with no JNI call of its own.
		/// </summary>
		public string Component10 ()
		{
			// Returns null instead of throwing when the Java method yields no object. Otherwise it
			// returns the CharSequence's ToString.
			return Component10Formatted ()?.ToString ();
		}

		/// <summary>
		/// component11 returns an Integer, the type of slot 10.
		/// </summary>
		[Register ("component11", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component11 ()
		{
			const string __id = "component11.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component12 returns an Integer, matching slot 11.
		/// </summary>
		[Register ("component12", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component12 ()
		{
			const string __id = "component12.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component13 returns an Integer, matching slot 12.
		/// </summary>
		[Register ("component13", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component13 ()
		{
			const string __id = "component13.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component14 returns an Integer, matching slot 13.
		/// </summary>
		[Register ("component14", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component14 ()
		{
			const string __id = "component14.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component15 returns an Integer, matching slot 14.
		/// </summary>
		[Register ("component15", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component15 ()
		{
			const string __id = "component15.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component16 returns an Integer, matching slot 15.
		/// </summary>
		[Register ("component16", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component16 ()
		{
			const string __id = "component16.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component17 returns an Integer, matching slot 16.
		/// </summary>
		[Register ("component17", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component17 ()
		{
			const string __id = "component17.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component18 returns an Integer, matching slot 17, the last position.
		/// </summary>
		[Register ("component18", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component18 ()
		{
			const string __id = "component18.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component2 returns an Integer, the type of slot 1. It appears after component18 here
		/// because the file follows text order.
		/// </summary>
		[Register ("component2", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component2 ()
		{
			const string __id = "component2.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component3 returns an Integer, matching slot 2.
		/// </summary>
		[Register ("component3", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component3 ()
		{
			const string __id = "component3.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component4 returns an Integer, matching slot 3.
		/// </summary>
		[Register ("component4", "()Ljava/lang/Integer;", "")]
		public unsafe global::Java.Lang.Integer Component4 ()
		{
			const string __id = "component4.()Ljava/lang/Integer;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component5 returns a Drawable, the type of slot 4, the first Drawable position.
		/// </summary>
		[Register ("component5", "()Landroid/graphics/drawable/Drawable;", "")]
		public unsafe global::Android.Graphics.Drawables.Drawable Component5 ()
		{
			const string __id = "component5.()Landroid/graphics/drawable/Drawable;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component6 returns a Drawable, matching slot 5.
		/// </summary>
		[Register ("component6", "()Landroid/graphics/drawable/Drawable;", "")]
		public unsafe global::Android.Graphics.Drawables.Drawable Component6 ()
		{
			const string __id = "component6.()Landroid/graphics/drawable/Drawable;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component7 returns a Drawable, matching slot 6.
		/// </summary>
		[Register ("component7", "()Landroid/graphics/drawable/Drawable;", "")]
		public unsafe global::Android.Graphics.Drawables.Drawable Component7 ()
		{
			const string __id = "component7.()Landroid/graphics/drawable/Drawable;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component8 returns a Drawable, matching slot 7.
		/// </summary>
		[Register ("component8", "()Landroid/graphics/drawable/Drawable;", "")]
		public unsafe global::Android.Graphics.Drawables.Drawable Component8 ()
		{
			const string __id = "component8.()Landroid/graphics/drawable/Drawable;";
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// component9 returns a Java boolean, the "Z" of slot 8, through the Boolean invoker, so
		/// the result is a plain bool and never null.
		/// </summary>
		[Register ("component9", "()Z", "")]
		public unsafe bool Component9 ()
		{
			const string __id = "component9.()Z";
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		/// <summary>
		/// Calls the Java copy method on this instance with all eighteen arguments, in the same
		/// order as the full constructor, and returns the object Java gives back. Unlike a
		/// constructor, it has no Handle guard, because this peer already has its Java object.
		/// </summary>
		[Register ("copy", "(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)Lcom/telmelor/balloon/vectortext/VectorTextViewParams;", "")]
		public unsafe global::Com.Telmelor.Balloon.Vectortext.VectorTextViewParams Copy (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, Java.Lang.ICharSequence contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes, global::Java.Lang.Integer squareSizeRes)
		{
			// The id carries a non-void descriptor whose result is the Java class itself. That is
			// why the Object invoker is used below and the result is wrapped as this type.
			const string __id = "copy.(Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;ZLjava/lang/CharSequence;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;Ljava/lang/Integer;)Lcom/telmelor/balloon/vectortext/VectorTextViewParams;";
			// Converts the description to a local reference before try, as the constructors do, so
			// the finally only deletes a reference that was actually made.
			IntPtr native_contentDescription = CharSequence.ToLocalJniHandle (contentDescription);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [18];
				// The fully qualified global::System.IntPtr.Zero is the same zero handle the
				// constructors write as IntPtr.Zero. Null still means a Java null.
				__args [0] = new JniArgumentValue ((drawableStartRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableStartRes).Handle);
				__args [1] = new JniArgumentValue ((drawableEndRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableEndRes).Handle);
				__args [2] = new JniArgumentValue ((drawableBottomRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableBottomRes).Handle);
				__args [3] = new JniArgumentValue ((drawableTopRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableTopRes).Handle);
				__args [4] = new JniArgumentValue ((drawableStart == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableStart).Handle);
				__args [5] = new JniArgumentValue ((drawableEnd == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableEnd).Handle);
				__args [6] = new JniArgumentValue ((drawableBottom == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableBottom).Handle);
				__args [7] = new JniArgumentValue ((drawableTop == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) drawableTop).Handle);
				__args [8] = new JniArgumentValue (isRtlLayout);
				__args [9] = new JniArgumentValue (native_contentDescription);
				__args [10] = new JniArgumentValue ((compoundDrawablePadding == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePadding).Handle);
				__args [11] = new JniArgumentValue ((iconWidth == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) iconWidth).Handle);
				__args [12] = new JniArgumentValue ((iconHeight == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) iconHeight).Handle);
				__args [13] = new JniArgumentValue ((compoundDrawablePaddingRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) compoundDrawablePaddingRes).Handle);
				__args [14] = new JniArgumentValue ((tintColor == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) tintColor).Handle);
				__args [15] = new JniArgumentValue ((widthRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) widthRes).Handle);
				__args [16] = new JniArgumentValue ((heightRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) heightRes).Handle);
				__args [17] = new JniArgumentValue ((squareSizeRes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) squareSizeRes).Handle);
				// Unlike the constructors' Start and Finish pair, this is one ordinary method call
				// that returns a local reference to the result.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The return sits inside try. The wrapped result is computed first, then the
				// finally deletes the description reference and ends the KeepAlive range. All
				// arguments stay valid until GetObject has finished.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Vectortext.VectorTextViewParams> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The delete runs on every path, including a normal return, so each call frees the
				// one local reference it made.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_contentDescription);
				global::System.GC.KeepAlive (drawableStartRes);
				global::System.GC.KeepAlive (drawableEndRes);
				global::System.GC.KeepAlive (drawableBottomRes);
				global::System.GC.KeepAlive (drawableTopRes);
				global::System.GC.KeepAlive (drawableStart);
				global::System.GC.KeepAlive (drawableEnd);
				global::System.GC.KeepAlive (drawableBottom);
				global::System.GC.KeepAlive (drawableTop);
				global::System.GC.KeepAlive (contentDescription);
				global::System.GC.KeepAlive (compoundDrawablePadding);
				global::System.GC.KeepAlive (iconWidth);
				global::System.GC.KeepAlive (iconHeight);
				global::System.GC.KeepAlive (compoundDrawablePaddingRes);
				global::System.GC.KeepAlive (tintColor);
				global::System.GC.KeepAlive (widthRes);
				global::System.GC.KeepAlive (heightRes);
				global::System.GC.KeepAlive (squareSizeRes);
			}
		}

		/// <summary>
		/// A string convenience overload. It wraps the description in a temporary Java.Lang.String
		/// and hands everything to the CharSequence overload, with no JNI call of its own.
		/// </summary>
		public global::Com.Telmelor.Balloon.Vectortext.VectorTextViewParams Copy (global::Java.Lang.Integer drawableStartRes, global::Java.Lang.Integer drawableEndRes, global::Java.Lang.Integer drawableBottomRes, global::Java.Lang.Integer drawableTopRes, global::Android.Graphics.Drawables.Drawable drawableStart, global::Android.Graphics.Drawables.Drawable drawableEnd, global::Android.Graphics.Drawables.Drawable drawableBottom, global::Android.Graphics.Drawables.Drawable drawableTop, bool isRtlLayout, string contentDescription, global::Java.Lang.Integer compoundDrawablePadding, global::Java.Lang.Integer iconWidth, global::Java.Lang.Integer iconHeight, global::Java.Lang.Integer compoundDrawablePaddingRes, global::Java.Lang.Integer tintColor, global::Java.Lang.Integer widthRes, global::Java.Lang.Integer heightRes, global::Java.Lang.Integer squareSizeRes)
		{
			// A null description stays null. A non-null one gets a temporary Java string wrapper
			// that the using block disposes once the copy call returns.
			using (var contentDescriptionJavaString = contentDescription == null ? null : new Java.Lang.String (contentDescription)) {
				// The local is typed Java.Lang.String, which implements ICharSequence, so this
				// call picks the CharSequence overload instead of calling itself. __result is a
				// different peer from the temporary, so disposing the temporary does not touch it.
				var __result = Copy (drawableStartRes, drawableEndRes, drawableBottomRes, drawableTopRes, drawableStart, drawableEnd, drawableBottom, drawableTop, isRtlLayout, contentDescriptionJavaString, compoundDrawablePadding, iconWidth, iconHeight, compoundDrawablePaddingRes, tintColor, widthRes, heightRes, squareSizeRes);
				return __result;
			}
		}
	}
}
