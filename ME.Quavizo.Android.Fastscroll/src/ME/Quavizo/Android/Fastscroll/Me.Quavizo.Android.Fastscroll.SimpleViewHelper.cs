/*
 * Lets managed code call the Java class me/quavizo/android/fastscroll/SimpleViewHelper and
 * subclass it as a FastScroller.IViewHelper. Calls from C# go through the shared _members table,
 * which invokes the Java method keyed by a "name.(signature)" string, with arguments in a
 * stack-allocated JNI array. Calls from Java arrive at the static n_ methods, which find the
 * managed object behind the JNI handle and forward to the matching virtual or abstract member.
 * Each n_ method is reached through a delegate that its Get...Handler builds on first request and
 * caches in a cb_ field.
 */
using System;
using Android.Runtime;

namespace ME.Quavizo.Android.Fastscroll {
	/// <summary>
	/// DoNotGenerateAcw = true means no Java wrapper class is emitted for this type, because the
	/// Java class named in Register already exists. The Register name ties this managed type to
	/// that Java class.
	/// </summary>
	[Register ("me/quavizo/android/fastscroll/SimpleViewHelper", DoNotGenerateAcw = true)]
	public abstract class SimpleViewHelper : Java.Lang.Object, FastScroller.IViewHelper {
		/// <summary>
		/// Peer-member table shared by every instance. It resolves the Java class and its methods,
		/// and each Invoke... call below looks up its method here by a "name.(signature)" key.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new XAPeerMembers ("me/quavizo/android/fastscroll/SimpleViewHelper", typeof (SimpleViewHelper));

		/// <summary>
		/// Cached callback delegates, one for each Java method that can call into managed code.
		/// Each stays null until its Get...Handler first runs and is then reused for later lookups.
		/// </summary>
		static Delegate cb_getScrollOffset;
		static Delegate cb_getScrollRange;
		static Delegate cb_getScrollX;
		static Delegate cb_addOnPreDrawListener_Ljava_lang_Runnable_;
		static Delegate cb_addOnScrollChangedListener_Ljava_lang_Runnable_;
		static Delegate cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_;
		static Delegate cb_computeVerticalScrollOffset;
		static Delegate cb_computeVerticalScrollRange;
		static Delegate cb_draw_Landroid_graphics_Canvas_;
		static Delegate cb_onInterceptTouchEvent_Landroid_view_MotionEvent_;
		static Delegate cb_onScrollChanged_IIII;
		static Delegate cb_onTouchEvent_Landroid_view_MotionEvent_;
		static Delegate cb_scrollTo_I;
		static Delegate cb_scrollTo_II;
		static Delegate cb_superDraw_Landroid_graphics_Canvas_;
		static Delegate cb_superOnInterceptTouchEvent_Landroid_view_MotionEvent_;
		static Delegate cb_superOnScrollChanged_IIII;
		static Delegate cb_superOnTouchEvent_Landroid_view_MotionEvent_;

		/// <summary>
		/// JNI handle of the Java class, read from the shared peer table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hidden from the debugger and from IntelliSense. It returns the shared table, so the base
		/// Java.Lang.Object uses the same class and method lookups as the members below.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this Java class and this managed type to
		/// Java.Lang.Object, marking where this wrapper sits in the hierarchy.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java instance that already exists instead of creating one; transfer says whether
		/// the new wrapper takes over the JNI reference it is given.
		/// </summary>
		protected SimpleViewHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java object through the no-argument Java constructor, signature "()V", and
		/// binds it to this managed object.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe SimpleViewHelper () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this instance, so the
			// constructor returns without creating another.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than the fixed class lets a managed subclass be created
			// with its own Java type instead of SimpleViewHelper itself.
			var reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// TransferLocalRef hands the local JNI reference to this wrapper, which takes
			// ownership of it.
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes creation for the same "()V" constructor once the handle is bound to this
			// object.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Returns the delegate that Java uses to reach n_GetScrollOffset, creating it only on the
		/// first call. The Register attribute on ScrollOffset names this method as its handler.
		/// </summary>
		static Delegate GetGetScrollOffsetHandler ()
		{
			if (cb_getScrollOffset == null)
				cb_getScrollOffset = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetScrollOffset));
			return cb_getScrollOffset;
		}

		/// <summary>
		/// Entry point from Java. It maps the JNI this-handle to its managed wrapper without taking
		/// ownership of the reference, then returns ScrollOffset, so a managed override answers
		/// Java's call.
		/// </summary>
		static int n_GetScrollOffset (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScrollOffset;
		}

		/// <summary>
		/// Reads Java's getScrollOffset(). If a subclass overrides this property, Java reaches that
		/// override through n_GetScrollOffset.
		/// </summary>
		public virtual unsafe int ScrollOffset {
			[Register ("getScrollOffset", "()I", "GetGetScrollOffsetHandler")]
			get {
				// The key is the Java name, a dot, then the JNI signature: no arguments and an int
				// result. A null argument pointer means no arguments are passed.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getScrollOffset.()I", this, null);
			}
		}

		static Delegate GetGetScrollRangeHandler ()
		{
			if (cb_getScrollRange == null)
				cb_getScrollRange = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetScrollRange));
			return cb_getScrollRange;
		}

		static int n_GetScrollRange (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScrollRange;
		}

		/// <summary>
		/// Same pattern as ScrollOffset, applied to Java's getScrollRange().
		/// </summary>
		public virtual unsafe int ScrollRange {
			[Register ("getScrollRange", "()I", "GetGetScrollRangeHandler")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getScrollRange.()I", this, null);
			}
		}

		static Delegate GetGetScrollXHandler ()
		{
			if (cb_getScrollX == null)
				cb_getScrollX = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_GetScrollX));
			return cb_getScrollX;
		}

		/// <summary>
		/// Forwards Java's getScrollX call to the abstract ScrollX that the subclass implements.
		/// </summary>
		static int n_GetScrollX (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ScrollX;
		}

		/// <summary>
		/// Abstract, so each concrete subclass must supply the horizontal scroll value; Java reads
		/// it through n_GetScrollX.
		/// </summary>
		protected abstract int ScrollX { [Register ("getScrollX", "()I", "GetGetScrollXHandler")] get; }

		static Delegate GetAddOnPreDrawListener_Ljava_lang_Runnable_Handler ()
		{
			if (cb_addOnPreDrawListener_Ljava_lang_Runnable_ == null)
				cb_addOnPreDrawListener_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_AddOnPreDrawListener_Ljava_lang_Runnable_));
			return cb_addOnPreDrawListener_Ljava_lang_Runnable_;
		}

		/// <summary>
		/// Java passes the listener as a raw reference. It is wrapped as an IRunnable without
		/// taking ownership before the managed method runs.
		/// </summary>
		static void n_AddOnPreDrawListener_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddOnPreDrawListener (listener);
		}

		/// <summary>
		/// Passes a Runnable to the Java addOnPreDrawListener. A null listener reaches Java as a
		/// null reference (IntPtr.Zero).
		/// </summary>
		[Register ("addOnPreDrawListener", "(Ljava/lang/Runnable;)V", "GetAddOnPreDrawListener_Ljava_lang_Runnable_Handler")]
		public virtual unsafe void AddOnPreDrawListener (global::Java.Lang.IRunnable listener)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addOnPreDrawListener.(Ljava/lang/Runnable;)V", this, __args);
			} finally {
				// Keeps the listener's managed wrapper alive until the Java call returns, because
				// the argument array holds only its raw handle.
				global::System.GC.KeepAlive (listener);
			}
		}

		static Delegate GetAddOnScrollChangedListener_Ljava_lang_Runnable_Handler ()
		{
			if (cb_addOnScrollChangedListener_Ljava_lang_Runnable_ == null)
				cb_addOnScrollChangedListener_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_AddOnScrollChangedListener_Ljava_lang_Runnable_));
			return cb_addOnScrollChangedListener_Ljava_lang_Runnable_;
		}

		static void n_AddOnScrollChangedListener_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var listener = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddOnScrollChangedListener (listener);
		}

		/// <summary>
		/// Works like AddOnPreDrawListener, but passes the Runnable to Java's
		/// addOnScrollChangedListener.
		/// </summary>
		[Register ("addOnScrollChangedListener", "(Ljava/lang/Runnable;)V", "GetAddOnScrollChangedListener_Ljava_lang_Runnable_Handler")]
		public virtual unsafe void AddOnScrollChangedListener (global::Java.Lang.IRunnable listener)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addOnScrollChangedListener.(Ljava/lang/Runnable;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		static Delegate GetAddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_Handler ()
		{
			if (cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ == null)
				cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_AddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_));
			return cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_;
		}

		static void n_AddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_listener)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener is wrapped as the managed IPredicate interface before it is handed to
			// the managed method.
			var listener = global::Java.Lang.Object.GetObject<IPredicate> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.AddOnTouchEventListener (listener);
		}

		/// <summary>
		/// Passes an IPredicate to Java's addOnTouchEventListener by handle, the same way the
		/// Runnable listeners are passed.
		/// </summary>
		[Register ("addOnTouchEventListener", "(Lme/quavizo/android/fastscroll/Predicate;)V", "GetAddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_Handler")]
		public virtual unsafe void AddOnTouchEventListener (IPredicate listener)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((listener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("addOnTouchEventListener.(Lme/quavizo/android/fastscroll/Predicate;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (listener);
			}
		}

		static Delegate GetComputeVerticalScrollOffsetHandler ()
		{
			if (cb_computeVerticalScrollOffset == null)
				cb_computeVerticalScrollOffset = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_ComputeVerticalScrollOffset));
			return cb_computeVerticalScrollOffset;
		}

		/// <summary>
		/// Java's computeVerticalScrollOffset call arrives here and is answered by the subclass's
		/// ComputeVerticalScrollOffset.
		/// </summary>
		static int n_ComputeVerticalScrollOffset (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ComputeVerticalScrollOffset ();
		}

		/// <summary>
		/// Abstract, so every concrete subclass must provide it; Java reads it through
		/// n_ComputeVerticalScrollOffset.
		/// </summary>
		[Register ("computeVerticalScrollOffset", "()I", "GetComputeVerticalScrollOffsetHandler")] protected abstract global::System.Int32 ComputeVerticalScrollOffset ();

		static Delegate GetComputeVerticalScrollRangeHandler ()
		{
			if (cb_computeVerticalScrollRange == null)
				cb_computeVerticalScrollRange = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_I (n_ComputeVerticalScrollRange));
			return cb_computeVerticalScrollRange;
		}

		/// <summary>
		/// Java's computeVerticalScrollRange call arrives here and returns the subclass's answer as
		/// a JNI int.
		/// </summary>
		static int n_ComputeVerticalScrollRange (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ComputeVerticalScrollRange ();
		}

		/// <summary>
		/// Abstract vertical range that every concrete subclass must provide for Java to read.
		/// </summary>
		[Register ("computeVerticalScrollRange", "()I", "GetComputeVerticalScrollRangeHandler")] protected abstract global::System.Int32 ComputeVerticalScrollRange ();

		static Delegate GetDraw_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_draw_Landroid_graphics_Canvas_ == null)
				cb_draw_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_Draw_Landroid_graphics_Canvas_));
			return cb_draw_Landroid_graphics_Canvas_;
		}

		/// <summary>
		/// Wraps the incoming canvas without taking its reference, then calls Draw, so a managed
		/// override handles Java's draw call.
		/// </summary>
		static void n_Draw_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_canvas)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, JniHandleOwnership.DoNotTransfer);
			__this.Draw (canvas);
		}

		/// <summary>
		/// Calls Java's draw(Canvas). The canvas handle goes in a one-slot argument array, and the
		/// managed canvas is kept alive until the call returns.
		/// </summary>
		[Register ("draw", "(Landroid/graphics/Canvas;)V", "GetDraw_Landroid_graphics_Canvas_Handler")]
		public virtual unsafe void Draw (global::Android.Graphics.Canvas canvas)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((canvas == null) ? IntPtr.Zero : ((global::Java.Lang.Object) canvas).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("draw.(Landroid/graphics/Canvas;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (canvas);
			}
		}

		static Delegate GetOnInterceptTouchEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_onInterceptTouchEvent_Landroid_view_MotionEvent_ == null)
				cb_onInterceptTouchEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_OnInterceptTouchEvent_Landroid_view_MotionEvent_));
			return cb_onInterceptTouchEvent_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// The managed handler's bool becomes the JNI boolean that Java's onInterceptTouchEvent
		/// returns.
		/// </summary>
		static bool n_OnInterceptTouchEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
			return __this.OnInterceptTouchEvent (e);
		}

		/// <summary>
		/// Forwards the event to Java's onInterceptTouchEvent and returns its boolean result. A
		/// null event reaches Java as null.
		/// </summary>
		[Register ("onInterceptTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetOnInterceptTouchEvent_Landroid_view_MotionEvent_Handler")]
		public virtual unsafe bool OnInterceptTouchEvent (global::Android.Views.MotionEvent e)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("onInterceptTouchEvent.(Landroid/view/MotionEvent;)Z", this, __args);
			} finally {
				global::System.GC.KeepAlive (e);
			}
		}

		static Delegate GetOnScrollChanged_IIIIHandler ()
		{
			if (cb_onScrollChanged_IIII == null)
				cb_onScrollChanged_IIII = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPIIII_V (n_OnScrollChanged_IIII));
			return cb_onScrollChanged_IIII;
		}

		/// <summary>
		/// The four ints arrive by value in Java's order (left, top, oldLeft, oldTop) and are
		/// passed on unchanged.
		/// </summary>
		static void n_OnScrollChanged_IIII (IntPtr jnienv, IntPtr native__this, int left, int top, int oldLeft, int oldTop)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnScrollChanged (left, top, oldLeft, oldTop);
		}

		/// <summary>
		/// Fills the four slots in Java's order: left, top, oldLeft, oldTop. No KeepAlive is needed
		/// here because no object handles are passed.
		/// </summary>
		[Register ("onScrollChanged", "(IIII)V", "GetOnScrollChanged_IIIIHandler")]
		public virtual unsafe void OnScrollChanged (int left, int top, int oldLeft, int oldTop)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [4];
			__args [0] = new global::Java.Interop.JniArgumentValue (left);
			__args [1] = new global::Java.Interop.JniArgumentValue (top);
			__args [2] = new global::Java.Interop.JniArgumentValue (oldLeft);
			__args [3] = new global::Java.Interop.JniArgumentValue (oldTop);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("onScrollChanged.(IIII)V", this, __args);
		}

		static Delegate GetOnTouchEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_onTouchEvent_Landroid_view_MotionEvent_ == null)
				cb_onTouchEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_OnTouchEvent_Landroid_view_MotionEvent_));
			return cb_onTouchEvent_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// Same route as n_OnInterceptTouchEvent, but ends in the managed OnTouchEvent.
		/// </summary>
		static bool n_OnTouchEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_e)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var e = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_e, JniHandleOwnership.DoNotTransfer);
			return __this.OnTouchEvent (e);
		}

		/// <summary>
		/// Forwards the event to Java's onTouchEvent and returns its boolean result, keeping the
		/// event wrapper alive during the call.
		/// </summary>
		[Register ("onTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetOnTouchEvent_Landroid_view_MotionEvent_Handler")]
		public virtual unsafe bool OnTouchEvent (global::Android.Views.MotionEvent e)
		{
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new global::Java.Interop.JniArgumentValue ((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("onTouchEvent.(Landroid/view/MotionEvent;)Z", this, __args);
			} finally {
				global::System.GC.KeepAlive (e);
			}
		}

		static Delegate GetScrollTo_IHandler ()
		{
			if (cb_scrollTo_I == null)
				cb_scrollTo_I = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPI_V (n_ScrollTo_I));
			return cb_scrollTo_I;
		}

		/// <summary>
		/// Java's one-argument scrollTo arrives here with a plain int offset and goes to the
		/// managed ScrollTo(int).
		/// </summary>
		static void n_ScrollTo_I (IntPtr jnienv, IntPtr native__this, int offset)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollTo (offset);
		}

		/// <summary>
		/// One-argument scrollTo, signature "(I)V". It shares its Java name with the two-argument
		/// overload, and only the JNI signature tells the two apart.
		/// </summary>
		[Register ("scrollTo", "(I)V", "GetScrollTo_IHandler")]
		public virtual unsafe void ScrollTo (int offset)
		{
			global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (offset);
			_members.InstanceMethods.InvokeVirtualVoidMethod ("scrollTo.(I)V", this, __args);
		}

		static Delegate GetScrollTo_IIHandler ()
		{
			if (cb_scrollTo_II == null)
				cb_scrollTo_II = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPII_V (n_ScrollTo_II));
			return cb_scrollTo_II;
		}

		/// <summary>
		/// p0 and p1 arrive as plain ints and go straight to the subclass's two-argument ScrollTo.
		/// </summary>
		static void n_ScrollTo_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ScrollTo (p0, p1);
		}

		/// <summary>
		/// Abstract two-argument scrollTo, signature "(II)V", which every concrete subclass must
		/// implement.
		/// </summary>
		[Register ("scrollTo", "(II)V", "GetScrollTo_IIHandler")] protected abstract void ScrollTo (int p0, int p1);

		static Delegate GetSuperDraw_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_superDraw_Landroid_graphics_Canvas_ == null)
				cb_superDraw_Landroid_graphics_Canvas_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SuperDraw_Landroid_graphics_Canvas_));
			return cb_superDraw_Landroid_graphics_Canvas_;
		}

		/// <summary>
		/// Java's superDraw reaches the subclass's SuperDraw here; the canvas is wrapped without
		/// taking over its reference.
		/// </summary>
		static void n_SuperDraw_Landroid_graphics_Canvas_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SuperDraw (p0);
		}

		/// <summary>
		/// Abstract hook called from Java with a canvas; the subclass decides what it draws.
		/// </summary>
		[Register ("superDraw", "(Landroid/graphics/Canvas;)V", "GetSuperDraw_Landroid_graphics_Canvas_Handler")] protected abstract void SuperDraw (global::Android.Graphics.Canvas p0);

		static Delegate GetSuperOnInterceptTouchEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_superOnInterceptTouchEvent_Landroid_view_MotionEvent_ == null)
				cb_superOnInterceptTouchEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_SuperOnInterceptTouchEvent_Landroid_view_MotionEvent_));
			return cb_superOnInterceptTouchEvent_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// The subclass's SuperOnInterceptTouchEvent result is returned to Java as the JNI boolean.
		/// </summary>
		static bool n_SuperOnInterceptTouchEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.SuperOnInterceptTouchEvent (p0);
		}

		/// <summary>
		/// Abstract, so the subclass must answer Java's superOnInterceptTouchEvent with true or
		/// false.
		/// </summary>
		[Register ("superOnInterceptTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetSuperOnInterceptTouchEvent_Landroid_view_MotionEvent_Handler")] protected abstract bool SuperOnInterceptTouchEvent (global::Android.Views.MotionEvent p0);

		static Delegate GetSuperOnScrollChanged_IIIIHandler ()
		{
			if (cb_superOnScrollChanged_IIII == null)
				cb_superOnScrollChanged_IIII = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPIIII_V (n_SuperOnScrollChanged_IIII));
			return cb_superOnScrollChanged_IIII;
		}

		/// <summary>
		/// The four ints go to SuperOnScrollChanged in the order Java sends them.
		/// </summary>
		static void n_SuperOnScrollChanged_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SuperOnScrollChanged (p0, p1, p2, p3);
		}

		/// <summary>
		/// Abstract four-int hook, signature "(IIII)V", which the subclass implements for Java's
		/// superOnScrollChanged.
		/// </summary>
		[Register ("superOnScrollChanged", "(IIII)V", "GetSuperOnScrollChanged_IIIIHandler")] protected abstract void SuperOnScrollChanged (int p0, int p1, int p2, int p3);

		static Delegate GetSuperOnTouchEvent_Landroid_view_MotionEvent_Handler ()
		{
			if (cb_superOnTouchEvent_Landroid_view_MotionEvent_ == null)
				cb_superOnTouchEvent_Landroid_view_MotionEvent_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_Z (n_SuperOnTouchEvent_Landroid_view_MotionEvent_));
			return cb_superOnTouchEvent_Landroid_view_MotionEvent_;
		}

		/// <summary>
		/// The subclass's SuperOnTouchEvent result is returned to Java as the JNI boolean.
		/// </summary>
		static bool n_SuperOnTouchEvent_Landroid_view_MotionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<SimpleViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var p0 = global::Java.Lang.Object.GetObject<global::Android.Views.MotionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			return __this.SuperOnTouchEvent (p0);
		}

		/// <summary>
		/// Abstract touch hook that Java calls through n_SuperOnTouchEvent; every concrete subclass
		/// must implement it.
		/// </summary>
		[Register ("superOnTouchEvent", "(Landroid/view/MotionEvent;)Z", "GetSuperOnTouchEvent_Landroid_view_MotionEvent_Handler")] protected abstract bool SuperOnTouchEvent (global::Android.Views.MotionEvent p0);
	}
}
