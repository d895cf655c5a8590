/*
 * Exposes a set of Java Balloon methods to C# by calling them through JNI on the Java object that
 * this managed instance wraps. Each method follows the same path. It builds a JNI method id string
 * (the Java name plus its descriptor) and packs the arguments, in descriptor order, into a
 * stack-allocated JniArgumentValue block. It then invokes the Java method nonvirtually through the
 * shared _members accessor and wraps the returned Java reference as a managed Balloon. Null
 * managed arguments travel to Java as null references. Every method with object parameters keeps
 * those wrappers reachable with GC.KeepAlive in a finally block until the call has finished.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.Lifecycle;
using Java.Interop;
using System;

namespace Com.Telmelor.Balloon {

	public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignEnd' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignEnd", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAlignEnd (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The id joins the Java method name and its JNI descriptor with a dot, and _members
			// uses it to look up the Java method. It must match the name and signature in the
			// Register attribute character for character. Here Lcom/telmelor/balloon/Balloon; and
			// Landroid/view/View; are the two object parameters, and the part after the closing
			// parenthesis is the Balloon return type. A mismatch makes the lookup fail at run time
			// rather than at compile time.
			const string __id = "relayShowAlignEnd.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			// The try exists so that the finally block runs even when the Java call throws,
			// keeping both argument wrappers alive through the whole JNI transition.
			try {
				// stackalloc places the argument block on the stack, so each call avoids a heap
				// allocation. Its length must equal the descriptor's parameter count, two here.
				// The block lives only until this method returns, which is enough because the JNI
				// call completes before then.
				var __args = stackalloc JniArgumentValue [2];
				// A null balloon becomes IntPtr.Zero, which Java receives as null. Otherwise the
				// cast to Java.Lang.Object reads the raw JNI handle of the wrapped Java peer.
				// Reading Handle yields a bare pointer, so nothing in this expression keeps the
				// wrapper itself alive.
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				// Slot order follows the descriptor: index 1 is the View, matching
				// Landroid/view/View; as the second parameter. Swapping the two slots would hand
				// Java a View where it expects a Balloon.
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// InvokeNonvirtualObjectMethod calls the Java method without virtual dispatch,
				// using this object's Java peer as the receiver. It returns a JniObjectReference
				// to whatever object Java returned.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject with TransferLocalRef takes ownership of the returned local reference,
				// so no separate delete is needed, and yields the managed Balloon for that Java
				// object. A null Java result gives null. The trailing ! only affects compile-time
				// nullable analysis and performs no check on the value.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// KeepAlive makes balloon count as reachable up to this point. That stops the
				// garbage collector from finalizing its wrapper and releasing the Java reference
				// while Java may still be using the handle read earlier.
				global::System.GC.KeepAlive (balloon);
				// The same applies to anchor. Placing both calls in finally means they run on a
				// normal return and when an exception propagates.
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignEnd' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Register ("relayShowAlignEnd", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignEnd (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			const string __id = "relayShowAlignEnd.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				// There are three slots: balloon at 0, anchor at 1 and xOff at 2, in descriptor
				// order.
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff is copied into the slot as a 32-bit value. C# int and Java int share the
				// same range, so any value, such as -24 or 24, reaches Java unchanged. As a value
				// type it needs no KeepAlive below.
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only the two object arguments are kept alive, because xOff was copied by value
				// into the argument block.
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignEnd' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignEnd", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignEnd (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// II after the View marks xOff followed by yOff. Java tells overloads apart by full
			// descriptor, so this string is what selects the four-argument version.
			const string __id = "relayShowAlignEnd.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				// Four slots, one per descriptor parameter. JNI reads as many values as the
				// descriptor declares, so the block must never be shorter than that.
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff goes to index 2 and yOff to index 3. Passing them the other way round would
				// still compile, since both are int, so this order is the only thing tying each
				// value to its Java parameter.
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignLeft' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignLeft", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignLeft (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The Obsolete attribute makes each C# use of the relayShowAlignLeft overloads raise a
			// compiler warning. The JNI call itself is unaffected, and this id still targets the
			// Java method by name and signature.
			const string __id = "relayShowAlignLeft.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The receiver of the Java call is this object, not balloon; balloon travels only
				// as the first argument.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// KeepAlive on a null reference does nothing harmful, so the call stays
				// unconditional even when null was passed.
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignLeft' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignLeft", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignLeft (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			// This is the same descriptor shape as the three-argument relayShowAlignEnd, with only
			// the method name differing, so the id string is the sole thing routing the call to
			// relayShowAlignLeft.
			const string __id = "relayShowAlignLeft.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignLeft' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignLeft", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignLeft (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAlignLeft with descriptor II for xOff and yOff.
			// It is marked obsolete like its siblings but otherwise identical in mechanics to the
			// relayShowAlignEnd version.
			const string __id = "relayShowAlignLeft.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The return type here is declared nullable, so a null Java result is expected by
				// the signature as well as possible at run time.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignRight' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignRight", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignRight (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// relayShowAlignRight overloads are also marked obsolete. Their ids differ from the
			// AlignLeft ones only in the method name, so a copy-and-paste edit must update both
			// the id and the Register attribute together.
			const string __id = "relayShowAlignRight.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The Java result is wrapped through the same local-reference transfer; nothing
				// here retains the JniObjectReference after GetObject consumes it.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignRight' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignRight", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignRight (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			const string __id = "relayShowAlignRight.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// xOff fills the only int slot; the method adds no default for the missing yOff,
				// as that is decided on the Java side of this overload.
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignRight' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Obsolete ("deprecated")]
		[Register ("relayShowAlignRight", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignRight (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAlignRight, which selects the Java overload
			// taking both xOff and yOff.
			const string __id = "relayShowAlignRight.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				// The block length of 4 matches the two object parameters plus II in the
				// descriptor.
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignStart' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignStart", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAlignStart (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The two-argument relayShowAlignStart carries no Obsolete attribute, unlike AlignLeft
			// and AlignRight. Its return type is declared non-nullable, although GetObject below
			// can still return null for a null Java result.
			const string __id = "relayShowAlignStart.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The returned Balloon wrapper belongs to the caller; the local reference it came
				// from was handed over by TransferLocalRef.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignStart' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Register ("relayShowAlignStart", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignStart (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			// This is the three-argument relayShowAlignStart, with descriptor (Balloon, View, I).
			const string __id = "relayShowAlignStart.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Even if the Java call throws, this runs before the exception leaves the method.
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignStart' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignStart", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignStart (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAlignStart, with descriptor (Balloon, View, I,
			// I).
			const string __id = "relayShowAlignStart.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				// Four slots are laid out as balloon, anchor, xOff, yOff.
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignTop' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAlignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAlignTop (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The relayShowAlignTop overloads use the same argument layout as the other relay
			// methods. The two- and three-argument versions declare a non-nullable return, while
			// the four-argument one declares a nullable return.
			const string __id = "relayShowAlignTop.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The ! operator does not turn a null handle into an exception; a null Java result
				// still flows to the caller.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignTop' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Register ("relayShowAlignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAlignTop (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			const string __id = "relayShowAlignTop.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The int is stored directly in the argument value, so nothing is pinned or kept
				// alive for it.
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAlignTop' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAlignTop", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAlignTop (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAlignTop, whose II suffix selects the overload
			// with both offsets.
			const string __id = "relayShowAlignTop.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAsDropDown' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAsDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAsDropDown (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The relayShowAsDropDown overloads all declare a non-nullable Balloon return.
			// Argument marshalling is identical to the alignment methods, with only the method
			// name in the id changing.
			const string __id = "relayShowAsDropDown.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The call is nonvirtual, so it reaches the Java method through this class's own
				// member lookup rather than through virtual dispatch on the Java object.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAsDropDown' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Register ("relayShowAsDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAsDropDown (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			// This is the three-argument relayShowAsDropDown, with descriptor (Balloon, View, I).
			const string __id = "relayShowAsDropDown.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				// The horizontal offset is passed as given, including negative values.
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAsDropDown' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAsDropDown", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAsDropDown (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAsDropDown, with descriptor (Balloon, View, I,
			// I).
			const string __id = "relayShowAsDropDown.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				// The receiver is this object's Java peer, while the balloon and anchor handles
				// are already packed into __args.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAtCenter' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View']]"
		[Register ("relayShowAtCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAtCenter (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor)
		{
			// The two-argument relayShowAtCenter has the same shape as the other two-argument
			// relay methods, and only the name in the id changes.
			const string __id = "relayShowAtCenter.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The wrapped Java result is returned here, or null if Java returned null.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAtCenter' and count(parameter)=3 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int']]"
		[Register ("relayShowAtCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon RelayShowAtCenter (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff)
		{
			// This is the three-argument relayShowAtCenter, passing xOff as its only int.
			const string __id = "relayShowAtCenter.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;I)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAtCenter' and count(parameter)=4 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("relayShowAtCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAtCenter (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff)
		{
			// This is the four-argument relayShowAtCenter. Unlike the two- and three-argument
			// versions, it declares a nullable return.
			const string __id = "relayShowAtCenter.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;II)Lcom/telmelor/balloon/Balloon;";
			try {
				var __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='relayShowAtCenter' and count(parameter)=5 and parameter[1][@type='com.telmelor.balloon.Balloon'] and parameter[2][@type='android.view.View'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='com.telmelor.balloon.BalloonCenterAlign']]"
		[Register ("relayShowAtCenter", "(Lcom/telmelor/balloon/Balloon;Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? RelayShowAtCenter (Com.Telmelor.Balloon.Balloon? balloon, global::Android.Views.View? anchor, int xOff, int yOff, Com.Telmelor.Balloon.BalloonCenterAlign? centerAlign)
		{
			// This is the only overload with a third object parameter. The descriptor reads
			// (Balloon, View, int, int, BalloonCenterAlign) and returns Balloon, so slots 0, 1 and
			// 4 hold handles and slots 2 and 3 hold ints.
			const string __id = "relayShowAtCenter.(Lcom/telmelor/balloon/Balloon;Landroid/view/View;IILcom/telmelor/balloon/BalloonCenterAlign;)Lcom/telmelor/balloon/Balloon;";
			try {
				// Five slots are needed, one per descriptor parameter, including the trailing
				// centerAlign object.
				var __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((balloon == null) ? IntPtr.Zero : ((global::Java.Lang.Object) balloon).Handle);
				__args [1] = new JniArgumentValue ((anchor == null) ? IntPtr.Zero : ((global::Java.Lang.Object) anchor).Handle);
				__args [2] = new JniArgumentValue (xOff);
				__args [3] = new JniArgumentValue (yOff);
				// centerAlign is marshalled like the other objects: null becomes IntPtr.Zero,
				// which Java sees as null, and otherwise its wrapper's JNI handle is used. Because
				// it is a reference type, it also needs KeepAlive below.
				__args [4] = new JniArgumentValue ((centerAlign == null) ? IntPtr.Zero : ((global::Java.Lang.Object) centerAlign).Handle);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// GetObject takes ownership of the returned local reference exactly as in the
				// shorter overloads.
				return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				global::System.GC.KeepAlive (balloon);
				global::System.GC.KeepAlive (anchor);
				// centerAlign joins balloon and anchor in the finally block. Without it, that
				// wrapper could be collected after its Handle was read but before Java finished
				// using it.
				global::System.GC.KeepAlive (centerAlign);
			}
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/method[@name='setIsAttachedInDecor' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setIsAttachedInDecor", "(Z)Lcom/telmelor/balloon/Balloon;", "")]
		public unsafe Com.Telmelor.Balloon.Balloon? SetIsAttachedInDecor (bool value)
		{
			// In this descriptor, Z is the Java boolean parameter, and the return type is again
			// Balloon.
			const string __id = "setIsAttachedInDecor.(Z)Lcom/telmelor/balloon/Balloon;";

			// There is no try/finally here, because the only argument is a value type and there is
			// no managed wrapper to keep alive.
			var __args = stackalloc JniArgumentValue [1];
			// The C# bool is stored as a JNI boolean, so true and false arrive in Java as the
			// corresponding boolean values.
			__args [0] = new JniArgumentValue (value);
			// This call is made on this object's Java peer with the single boolean argument,
			// through the same nonvirtual lookup as the relay methods.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
			// The Balloon that Java returns is wrapped and handed back; a null handle produces
			// null despite the ! operator.
			return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.Balloon> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}
}
