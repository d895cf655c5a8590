/*
 * Forwards the Java balloon popup's listener setters and show methods to C# by calling the Java
 * method of the same name on this object's Java peer through JNI. Each method picks a constant
 * "name.signature" id and, if it has parameters, packs them into a stack-allocated
 * JniArgumentValue array in signature order. Each managed wrapper becomes its JNI handle, or
 * IntPtr.Zero for null, and the method is then invoked nonvirtually. The methods share only the
 * class's _members lookup, which resolves each id string to a Java method. No positioning logic
 * runs in C#: offsets reach Java as plain ints, and anchors and lists reach it as JNI references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']"
	public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver {

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonClickListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonClickListener']]"
		[global::Android.Runtime.Register ("setOnBalloonClickListener", "(Lcom/telmelor/balloon/OnBalloonClickListener;)V", "")]
		public unsafe void SetOnBalloonClickListener (IOnBalloonClickListener? onBalloonClickListener)
		{
			// The id joins the Java method name and its JNI signature. "(L...;)V" means one object
			// parameter and a void return. It must match the Java declaration and the Register
			// attribute exactly, or the method lookup fails when the setter is called.
			const string __id = "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;)V";
			try {
				// stackalloc reserves one argument slot on the stack, with no heap allocation, and
				// frees it when the method returns. The slot count must equal the number of
				// parameters in the signature, here one.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null listener is sent as IntPtr.Zero, which Java receives as null. Otherwise
				// the interface value is cast to Java.Lang.Object to reach its JNI handle. An
				// implementation that does not derive from Java.Lang.Object makes this cast throw
				// InvalidCastException before Java is called.
				__args [0] = new JniArgumentValue ((onBalloonClickListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onBalloonClickListener).Handle);
				// A nonvirtual invocation runs the Balloon class's own Java implementation of the
				// method instead of dispatching to a Java override. The argument pointer is only
				// read during this call.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// KeepAlive holds the managed listener reachable until the Java call has returned,
				// so the garbage collector cannot finalize the wrapper and release its handle
				// while Java still uses it. Because it sits in finally, it also runs when the call
				// throws.
				global::System.GC.KeepAlive (onBalloonClickListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonDismissListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonDismissListener']]"
		[global::Android.Runtime.Register ("setOnBalloonDismissListener", "(Lcom/telmelor/balloon/OnBalloonDismissListener;)V", "")]
		public unsafe void SetOnBalloonDismissListener (IOnBalloonDismissListener? onBalloonDismissListener)
		{
			// This follows the same pattern as the click-listener setter; only the Java name and
			// the parameter type in the signature differ. Both this id and the Register attribute
			// above must change together if the Java method changes.
			const string __id = "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// There is no null check beyond the handle choice. What a null dismiss listener
				// means is left entirely to the Java method.
				__args [0] = new JniArgumentValue ((onBalloonDismissListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onBalloonDismissListener).Handle);
				// Void result, so the void invoke variant is used; any Java exception surfaces
				// here as a managed exception after the finally block runs.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the dismiss listener's wrapper alive across the call, exactly as in the
				// other setters.
				global::System.GC.KeepAlive (onBalloonDismissListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonInitializedListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonInitializedListener']]"
		[global::Android.Runtime.Register ("setOnBalloonInitializedListener", "(Lcom/telmelor/balloon/OnBalloonInitializedListener;)V", "")]
		public unsafe void SetOnBalloonInitializedListener (IOnBalloonInitializedListener? onBalloonInitializedListener)
		{
			// The signature names the initialized-listener Java interface. A C# caller that passes
			// some other Java.Lang.Object implementing the C# interface still passes its handle
			// unchanged.
			const string __id = "setOnBalloonInitializedListener.(Lcom/telmelor/balloon/OnBalloonInitializedListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A C# listener must be a Java-peered object, in practice a subclass of
				// Java.Lang.Object, for the cast to succeed and its Handle to exist.
				__args [0] = new JniArgumentValue ((onBalloonInitializedListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onBalloonInitializedListener).Handle);
				// Same nonvirtual void call as the other setters, with a single argument slot.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The finally block runs even when InvokeNonvirtualVoidMethod throws, so the
				// keep-alive is never skipped.
				global::System.GC.KeepAlive (onBalloonInitializedListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonOutsideTouchListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonOutsideTouchListener']]"
		[global::Android.Runtime.Register ("setOnBalloonOutsideTouchListener", "(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)V", "")]
		public unsafe void SetOnBalloonOutsideTouchListener (IOnBalloonOutsideTouchListener? onBalloonOutsideTouchListener)
		{
			// This is the outside-touch setter: one object argument and a void result.
			const string __id = "setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// One slot is filled, either the listener's handle or zero for null.
				__args [0] = new JniArgumentValue ((onBalloonOutsideTouchListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onBalloonOutsideTouchListener).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The wrapper must stay reachable until Java has taken its own reference to the
				// handle during the call.
				global::System.GC.KeepAlive (onBalloonOutsideTouchListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonOverlayClickListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonOverlayClickListener']]"
		[global::Android.Runtime.Register ("setOnBalloonOverlayClickListener", "(Lcom/telmelor/balloon/OnBalloonOverlayClickListener;)V", "")]
		public unsafe void SetOnBalloonOverlayClickListener (IOnBalloonOverlayClickListener? onBalloonOverlayClickListener)
		{
			// This is the overlay-click setter. The overlay listener type appears only in the
			// signature text; C# adds no behaviour of its own.
			const string __id = "setOnBalloonOverlayClickListener.(Lcom/telmelor/balloon/OnBalloonOverlayClickListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast is on the interface value, so the object's runtime type decides whether
				// a handle can be read.
				__args [0] = new JniArgumentValue ((onBalloonOverlayClickListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onBalloonOverlayClickListener).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Same lifetime rule as the other setters: the wrapper is kept alive until after
				// the Java call.
				global::System.GC.KeepAlive (onBalloonOverlayClickListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonOverlayTouchListener' and count(parameter)=1 and parameter[1][@type='android.view.View.OnTouchListener']]"
		[global::Android.Runtime.Register ("setOnBalloonOverlayTouchListener", "(Landroid/view/View$OnTouchListener;)V", "")]
		public unsafe void SetOnBalloonOverlayTouchListener (global::Android.Views.View.IOnTouchListener? onTouchListener)
		{
			// This overload and the next share the Java name setOnBalloonOverlayTouchListener, and
			// only the signature part of the id chooses between them. The $ is JNI notation for
			// the nested Java interface View.OnTouchListener.
			const string __id = "setOnBalloonOverlayTouchListener.(Landroid/view/View$OnTouchListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// An Android View.IOnTouchListener must also be a Java.Lang.Object for the cast to
				// work, the same precondition as the balloon listeners.
				__args [0] = new JniArgumentValue ((onTouchListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onTouchListener).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the touch listener alive across the call.
				global::System.GC.KeepAlive (onTouchListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonOverlayTouchListener' and count(parameter)=1 and parameter[1][@type='kotlin.jvm.functions.Function2<? super android.view.View, ? super android.view.MotionEvent, kotlin.Unit>']]"
		[global::Android.Runtime.Register ("setOnBalloonOverlayTouchListener", "(Lkotlin/jvm/functions/Function2;)V", "")]
		public unsafe void SetOnBalloonOverlayTouchListener (global::Kotlin.Jvm.Functions.IFunction2? block)
		{
			// The Kotlin overload takes a Function2. JNI signatures carry no generic arguments, so
			// the View and MotionEvent types in the Java declaration do not appear in the id.
			const string __id = "setOnBalloonOverlayTouchListener.(Lkotlin/jvm/functions/Function2;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// No delegate is converted here. Callers must already hold an IFunction2 that is a
				// Java.Lang.Object, and a null block goes to Java as null.
				__args [0] = new JniArgumentValue ((block == null) ? IntPtr.Zero : ((global::Java.Lang.Object) block).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The block's wrapper is kept alive until the Java call returns.
				global::System.GC.KeepAlive (block);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setOnBalloonTouchListener' and count(parameter)=1 and parameter[1][@type='android.view.View.OnTouchListener']]"
		[global::Android.Runtime.Register ("setOnBalloonTouchListener", "(Landroid/view/View$OnTouchListener;)V", "")]
		public unsafe void SetOnBalloonTouchListener (global::Android.Views.View.IOnTouchListener? onTouchListener)
		{
			// This is the touch listener for the balloon itself, unlike the overlay setter above.
			// Its signature has the same View$OnTouchListener form, so only the method-name part
			// of the id differs.
			const string __id = "setOnBalloonTouchListener.(Landroid/view/View$OnTouchListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The handle is chosen the same way as in the overlay touch setter.
				__args [0] = new JniArgumentValue ((onTouchListener == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onTouchListener).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener reachable through the call.
				global::System.GC.KeepAlive (onTouchListener);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='shouldShowUp' and count(parameter)=0]"
		[global::Android.Runtime.Register ("shouldShowUp", "()Z", "")]
		public unsafe bool ShouldShowUp ()
		{
			// "()Z" means no parameters and a Java boolean result.
			const string __id = "shouldShowUp.()Z";
			// With no parameters there is no argument array, so null is passed, and the Java
			// boolean comes back as a C# bool. No managed object crosses to Java, so there is no
			// try/finally or KeepAlive.
			return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;)V", "")]
		public unsafe void ShowAlign (BalloonAlign align, global::Android.Views.View? mainAnchor)
		{
			// Two object parameters are passed in order: the alignment, then the main anchor view.
			const string __id = "showAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;)V";
			try {
				// Two slots, one per L entry in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// BalloonAlign is passed as a Java object reference. A null align becomes Java
				// null, because nothing here substitutes a default alignment.
				__args [0] = new JniArgumentValue ((align == null) ? IntPtr.Zero : ((global::Java.Lang.Object) align).Handle);
				// mainAnchor goes in slot 1, matching the second signature entry. Swapping the
				// slots would hand Java a view where it expects the alignment.
				__args [1] = new JniArgumentValue ((mainAnchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainAnchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Each object argument gets its own KeepAlive; the handles of both were read above
				// and must stay valid until the call ends.
				global::System.GC.KeepAlive (align);
				global::System.GC.KeepAlive (mainAnchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;']]"
		[global::Android.Runtime.Register ("showAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;)V", "")]
		// Metadata.xml XPath parameter reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;']]/parameter[3][@type='java.util.List&lt;android.view.View&gt;']"
		public unsafe void ShowAlign (BalloonAlign align, global::Android.Views.View? mainAnchor, global::System.Collections.Generic.IList<global::Android.Views.View>? subAnchorList)
		{
			// The signature adds Ljava/util/List; for the sub-anchor list. Its element type exists
			// only in the C# parameter.
			const string __id = "showAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;)V";
			// The managed list becomes a local JNI reference before the try block. If this
			// conversion throws, there is nothing to delete; once it succeeds, the finally block
			// is responsible for releasing it.
			IntPtr native_subAnchorList = global::Android.Runtime.JavaList<global::Android.Views.View>.ToLocalJniHandle (subAnchorList);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((align == null) ? IntPtr.Zero : ((global::Java.Lang.Object) align).Handle);
				__args [1] = new JniArgumentValue ((mainAnchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainAnchor).Handle);
				// The list value is already a raw JNI handle, so it goes in directly with no cast
				// or null test.
				__args [2] = new JniArgumentValue (native_subAnchorList);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Deleting the local reference right after the call keeps each ShowAlign call from
				// leaving a reference behind in the thread's local reference table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_subAnchorList);
				global::System.GC.KeepAlive (align);
				global::System.GC.KeepAlive (mainAnchor);
				// The managed list is kept alive too, since the local reference was made from it
				// during this call.
				global::System.GC.KeepAlive (subAnchorList);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("showAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;I)V", "")]
		// Metadata.xml XPath parameter reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;'] and parameter[4][@type='int']]/parameter[3][@type='java.util.List&lt;android.view.View&gt;']"
		public unsafe void ShowAlign (BalloonAlign align, global::Android.Views.View? mainAnchor, global::System.Collections.Generic.IList<global::Android.Views.View>? subAnchorList, int xOff)
		{
			const string __id = "showAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;I)V";
			// Creates the same temporary local list reference as the three-parameter overload.
			IntPtr native_subAnchorList = global::Android.Runtime.JavaList<global::Android.Views.View>.ToLocalJniHandle (subAnchorList);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((align == null) ? IntPtr.Zero : ((global::Java.Lang.Object) align).Handle);
				__args [1] = new JniArgumentValue ((mainAnchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainAnchor).Handle);
				__args [2] = new JniArgumentValue (native_subAnchorList);
				// xOff is passed as a plain 32-bit int. For example, ShowAlign(align, anchor,
				// subs, 12) fills slots 0 to 3 with the align handle, the anchor handle, the list
				// handle and 12.
				__args [3] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The local reference is released before the keep-alives. The keep-alives only
				// have to come after the Java call, not after the delete.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_subAnchorList);
				global::System.GC.KeepAlive (align);
				global::System.GC.KeepAlive (mainAnchor);
				global::System.GC.KeepAlive (subAnchorList);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=5 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[global::Android.Runtime.Register ("showAlign", "(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;II)V", "")]
		// Metadata.xml XPath parameter reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlign' and count(parameter)=5 and parameter[1][@type='com.telmelor.balloon.BalloonAlign'] and parameter[2][@type='android.view.View'] and parameter[3][@type='java.util.List&lt;android.view.View&gt;'] and parameter[4][@type='int'] and parameter[5][@type='int']]/parameter[3][@type='java.util.List&lt;android.view.View&gt;']"
		public unsafe void ShowAlign (BalloonAlign align, global::Android.Views.View? mainAnchor, global::System.Collections.Generic.IList<global::Android.Views.View>? subAnchorList, int xOff, int yOff)
		{
			// The trailing "II" is xOff then yOff, in that order.
			const string __id = "showAlign.(Lcom/telmelor/balloon/BalloonAlign;Landroid/view/View;Ljava/util/List;II)V";
			// The list is converted before the try block and released in finally, as in the other
			// list overloads.
			IntPtr native_subAnchorList = global::Android.Runtime.JavaList<global::Android.Views.View>.ToLocalJniHandle (subAnchorList);
			try {
				// Five slots; any added parameter needs both a larger count here and a matching
				// signature change.
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((align == null) ? IntPtr.Zero : ((global::Java.Lang.Object) align).Handle);
				__args [1] = new JniArgumentValue ((mainAnchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) mainAnchor).Handle);
				__args [2] = new JniArgumentValue (native_subAnchorList);
				// The x offset goes in slot 3; ints are copied by value into the slot.
				__args [3] = new JniArgumentValue (xOff);
				// For example, ShowAlign(align, anchor, subs, 12, -6) puts 12 in slot 3 and -6 in
				// slot 4. Negative offsets pass through unchanged, as no range check is made here.
				__args [4] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The finally block releases the list reference whether the Java call returns or
				// throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_subAnchorList);
				global::System.GC.KeepAlive (align);
				global::System.GC.KeepAlive (mainAnchor);
				global::System.GC.KeepAlive (subAnchorList);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignBottom' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAlignBottom", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignBottom (global::Android.Views.View? anchor)
		{
			// In the simplest form, only the anchor crosses to Java. C# supplies no default
			// offsets; any defaults come from the one-argument Java overload.
			const string __id = "showAlignBottom.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null anchor is passed to Java as null rather than rejected here.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the anchor view's wrapper alive until Java returns.
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignBottom' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAlignBottom", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignBottom (global::Android.Views.View? anchor, int xOff)
		{
			// Each overload calls its own Java method; it does not forward to the three-argument
			// form with a zero y offset.
			const string __id = "showAlignBottom.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// For example, ShowAlignBottom(anchor, 8) selects "(Landroid/view/View;I)V" and
				// puts 8 in slot 1.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// The offset is a value type and needs no KeepAlive; only the anchor does.
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignBottom' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("showAlignBottom", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignBottom (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// "II" after the view is xOff then yOff.
			const string __id = "showAlignBottom.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// For example, ShowAlignBottom(anchor, 10, -4) puts 10 in slot 1 and -4 in slot 2.
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Only the anchor is an object argument, so it alone is kept alive.
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignEnd' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAlignEnd", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignEnd (global::Android.Views.View? anchor)
		{
			// The end-aligned forms have the same three overload shapes as the bottom-aligned
			// ones; only the Java name in the id differs.
			const string __id = "showAlignEnd.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null anchor becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the anchor reachable until the call completes.
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignEnd' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAlignEnd", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignEnd (global::Android.Views.View? anchor, int xOff)
		{
			// One view and one int.
			const string __id = "showAlignEnd.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The x offset occupies slot 1, right after the anchor handle.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignEnd' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("showAlignEnd", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignEnd (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// One view and two ints, in signature order.
			const string __id = "showAlignEnd.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				// The y offset is last, in slot 2 of three.
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignLeft' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignLeft", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignLeft (global::Android.Views.View? anchor)
		{
			// The Obsolete attribute makes the compiler warn at each call site, but the call still
			// reaches the Java method unchanged.
			const string __id = "showAlignLeft.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Handles are chosen the same way as in the non-obsolete show methods.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignLeft' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignLeft", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignLeft (global::Android.Views.View? anchor, int xOff)
		{
			// This is the obsolete left-aligned form with an x offset; the id must keep the exact
			// Java name showAlignLeft for the lookup.
			const string __id = "showAlignLeft.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff is passed through as given.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignLeft' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignLeft", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignLeft (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the obsolete three-argument left-aligned form; its signature ends in "II".
			const string __id = "showAlignLeft.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				// For example, ShowAlignLeft(anchor, 0, 20) puts 0 in slot 1 and 20 in slot 2.
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignRight' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignRight", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignRight (global::Android.Views.View? anchor)
		{
			// The obsolete right-aligned forms follow the left-aligned ones and warn at compile
			// time in the same way.
			const string __id = "showAlignRight.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// Single-argument nonvirtual void call.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignRight' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignRight", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignRight (global::Android.Views.View? anchor, int xOff)
		{
			// Adds one int, the x offset, to the view argument.
			const string __id = "showAlignRight.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The offset is passed by value into slot 1.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignRight' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::System.Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("showAlignRight", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignRight (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// Three-argument obsolete right-aligned form.
			const string __id = "showAlignRight.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				__args [2] = new JniArgumentValue (yOff);
				// Uses the same void invoke as all show methods; none of them returns a value.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignStart' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAlignStart", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignStart (global::Android.Views.View? anchor)
		{
			// The start-aligned forms mirror the end-aligned forms, with a different Java name in
			// the id.
			const string __id = "showAlignStart.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The anchor handle or zero goes in slot 0.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignStart' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAlignStart", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignStart (global::Android.Views.View? anchor, int xOff)
		{
			// One view plus the x offset.
			const string __id = "showAlignStart.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff fills slot 1.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignStart' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("showAlignStart", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignStart (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// One view plus both offsets.
			const string __id = "showAlignStart.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				// yOff fills the last slot.
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignTop' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAlignTop", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAlignTop (global::Android.Views.View? anchor)
		{
			// The top-aligned forms use the same three overload shapes as the other side-aligned
			// methods.
			const string __id = "showAlignTop.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null anchor is passed to Java unchanged as null.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignTop' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAlignTop", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAlignTop (global::Android.Views.View? anchor, int xOff)
		{
			// One view and one int.
			const string __id = "showAlignTop.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The x offset goes after the anchor, matching the signature order.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAlignTop' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("showAlignTop", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAlignTop (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// One view and two ints.
			const string __id = "showAlignTop.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				// For example, ShowAlignTop(anchor, 5, 15) sends 5 and 15 in slots 1 and 2.
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAsDropDown' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAsDropDown", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAsDropDown (global::Android.Views.View? anchor)
		{
			// The drop-down forms take the same view and offset arguments as the side-aligned
			// forms but call the Java showAsDropDown overloads.
			const string __id = "showAsDropDown.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Same handle-or-zero rule for the anchor.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAsDropDown' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAsDropDown", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAsDropDown (global::Android.Views.View? anchor, int xOff)
		{
			// One view and the x offset.
			const string __id = "showAsDropDown.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff is copied into slot 1.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAsDropDown' and count(parameter)=3 and parameter[1][@type='android.view.View'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[global::Android.Runtime.Register ("showAsDropDown", "(Landroid/view/View;II)V", "")]
		public unsafe void ShowAsDropDown (global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// One view and both offsets, in the order x then y.
			const string __id = "showAsDropDown.(Landroid/view/View;II)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [1] = new JniArgumentValue (xOff);
				// The y offset goes in the last slot.
				__args [2] = new JniArgumentValue (yOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAtCenter' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showAtCenter", "(Landroid/view/View;)V", "")]
		public unsafe void ShowAtCenter (global::Android.Views.View? anchor)
		{
			// The centre forms come in two overloads, with and without an x offset; there is no
			// y-offset form for this name.
			const string __id = "showAtCenter.(Landroid/view/View;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The anchor handle, or zero for null, is the only argument.
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (anchor);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='showAtCenter' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("showAtCenter", "(Landroid/view/View;I)V", "")]
		public unsafe void ShowAtCenter (global::Android.Views.View? anchor, int xOff)
		{
			// View then int, matching "(Landroid/view/View;I)V".
			const string __id = "showAtCenter.(Landroid/view/View;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// For example, ShowAtCenter(anchor, 0) still calls this overload and passes 0
				// explicitly rather than using the one-argument form.
				__args [1] = new JniArgumentValue (xOff);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the anchor alive until Java returns.
				global::System.GC.KeepAlive (anchor);
			}
		}
	}
}
