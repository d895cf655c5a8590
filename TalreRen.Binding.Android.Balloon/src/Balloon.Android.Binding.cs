/*
 * Exposes the Java Balloon.Builder setters to C# as chainable methods that each return a Builder.
 * Every method packs its arguments into a stack-allocated JNI argument array and calls the
 * matching Java method through the shared _members table, keyed by a "name.signature" string. It
 * then wraps the returned Java builder reference as a managed Builder. Object arguments travel
 * only as raw handles, so their managed wrappers are kept alive with GC.KeepAlive until the call
 * returns; primitive arguments need no such care. The string overload of SetIconContentDescription
 * wraps a .NET string in a Java string, delegates to the CharSequence overload and then disposes
 * that wrapper.
 */
using System;
using Android.Runtime;
using Android.Views;
using Java.Interop;


namespace Com.Telmelor.Balloon
{
	public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver {

		public sealed partial class Builder : global::Java.Lang.Object {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonAnimation' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.BalloonAnimation']]"
			[global::Android.Runtime.Register ("setBalloonAnimation", "(Lcom/telmelor/balloon/BalloonAnimation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonAnimation (global::Com.Telmelor.Balloon.BalloonAnimation? value)
			{
				// The key joins the Java method name and its JNI descriptor with a dot. The
				// descriptor must match the Java signature exactly, or the method lookup fails
				// when the call is made. Here it is one BalloonAnimation argument and a
				// Balloon$Builder result, where the $ marks the nested Java class.
				const string __id = "setBalloonAnimation.(Lcom/telmelor/balloon/BalloonAnimation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					// stackalloc puts the single argument slot on the stack, so a call allocates
					// nothing on the heap. The pointer is only valid inside this method, which is
					// why the method is declared unsafe.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null animation is sent as a zero handle, which JNI treats as Java null.
					// Otherwise the existing handle of the managed wrapper is passed as it is, and
					// no new JNI reference is created for the argument.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					// The nonvirtual call runs the Builder class's own Java implementation on this
					// builder's Java object, instead of dispatching through whatever runtime class
					// the object has.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					// TransferLocalRef gives GetObject ownership of the returned local reference,
					// and GetObject releases it once a managed peer is found or made. If Java
					// returns this same builder, the existing managed wrapper may come back. A
					// zero handle yields null.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Only the raw handle crosses JNI, so without this the wrapper could be
					// collected, and its Java reference released, while the call is still running.
					// Because it sits in finally, it also runs when the Java call throws.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonAnimationStyle' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setBalloonAnimationStyle", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonAnimationStyle (int value)
			{
				// Descriptor (I) means one Java int. The C# int has the same 32 bits, so the value
				// is passed unchanged.
				const string __id = "setBalloonAnimationStyle.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// An int carries no handle, so this setter needs no try/finally and no KeepAlive.
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The returned handle is wrapped the same way as in every other setter, so the
				// result can be chained straight into the next call.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonHighlightAnimation' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.BalloonHighlightAnimation']]"
			[global::Android.Runtime.Register ("setBalloonHighlightAnimation", "(Lcom/telmelor/balloon/BalloonHighlightAnimation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonHighlightAnimation (global::Com.Telmelor.Balloon.BalloonHighlightAnimation? value)
			{
				// This overload and the next one share the Java name setBalloonHighlightAnimation.
				// Only the descriptor tells them apart, so each id must keep its own parameter
				// list.
				const string __id = "setBalloonHighlightAnimation.(Lcom/telmelor/balloon/BalloonHighlightAnimation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// Null is sent as Java null here, the same as in the other object setters.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps the highlight animation wrapper reachable until the JNI call has
					// returned.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonHighlightAnimation' and count(parameter)=2 and parameter[1][@type='com.telmelor.balloon.BalloonHighlightAnimation'] and parameter[2][@type='long']]"
			[global::Android.Runtime.Register ("setBalloonHighlightAnimation", "(Lcom/telmelor/balloon/BalloonHighlightAnimation;J)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonHighlightAnimation (global::Com.Telmelor.Balloon.BalloonHighlightAnimation? value, long startDelay)
			{
				// The J after the object type is the Java long for startDelay. Without it the key
				// would name the one-argument overload, while two argument slots are still passed.
				const string __id = "setBalloonHighlightAnimation.(Lcom/telmelor/balloon/BalloonHighlightAnimation;J)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					// Two slots are allocated because the Java method takes two arguments. Slots
					// are read in descriptor order, so the object must come first and the long
					// second.
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					// A C# long and a Java long are both 64 bits, so startDelay arrives unchanged;
					// for example, 500 arrives as 500.
					__args [1] = new JniArgumentValue (startDelay);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Only value needs KeepAlive, because startDelay is a primitive copied into
					// its slot.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonHighlightAnimationResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setBalloonHighlightAnimationResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonHighlightAnimationResource (int value)
			{
				// This is the int form of the highlight setter. Its descriptor (I) takes a single
				// Java int and no startDelay.
				const string __id = "setBalloonHighlightAnimationResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonHighlightAnimationResource' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='long']]"
			[global::Android.Runtime.Register ("setBalloonHighlightAnimationResource", "(IJ)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonHighlightAnimationResource (int value, long startDelay)
			{
				// Descriptor (IJ) pairs an int with a long. It is the int counterpart of the
				// two-argument object overload above.
				const string __id = "setBalloonHighlightAnimationResource.(IJ)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (value);
				// Slot 1 takes startDelay, matching the trailing J. Swapping the two slots would
				// pass the long where Java reads an int.
				__args [1] = new JniArgumentValue (startDelay);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonOverlayAnimation' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.overlay.BalloonOverlayAnimation']]"
			[global::Android.Runtime.Register ("setBalloonOverlayAnimation", "(Lcom/telmelor/balloon/overlay/BalloonOverlayAnimation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonOverlayAnimation (global::Com.Telmelor.Balloon.Overlay.BalloonOverlayAnimation? value)
			{
				// The argument type is in the overlay subpackage, so the descriptor spells the
				// path com/telmelor/balloon/overlay/BalloonOverlayAnimation. The C# Overlay
				// namespace mirrors that path.
				const string __id = "setBalloonOverlayAnimation.(Lcom/telmelor/balloon/overlay/BalloonOverlayAnimation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null overlay animation becomes a zero handle, which is Java null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps the overlay animation wrapper alive for the length of the call,
					// whether it returns or throws.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonOverlayAnimationStyle' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setBalloonOverlayAnimationStyle", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonOverlayAnimationStyle (int value)
			{
				// This is the int form of the overlay animation setter, with a single Java int
				// argument.
				const string __id = "setBalloonOverlayAnimationStyle.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setBalloonRotationAnimation' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.animations.BalloonRotateAnimation']]"
			[global::Android.Runtime.Register ("setBalloonRotationAnimation", "(Lcom/telmelor/balloon/animations/BalloonRotateAnimation;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetBalloonRotationAnimation (global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation? balloonRotateAnimation)
			{
				// The Java name is setBalloonRotationAnimation, while the argument type is
				// BalloonRotateAnimation from the animations subpackage. Both spellings must stay
				// exactly as they appear in the Java class.
				const string __id = "setBalloonRotationAnimation.(Lcom/telmelor/balloon/animations/BalloonRotateAnimation;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The parameter name differs from the other setters, but the
					// null-to-zero-handle rule is the same.
					__args [0] = new JniArgumentValue (balloonRotateAnimation == null ? IntPtr.Zero : ((global::Java.Lang.Object) balloonRotateAnimation).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps balloonRotateAnimation alive, and the finally runs on every exit
					// path.
					global::System.GC.KeepAlive (balloonRotateAnimation);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setCircularDuration' and count(parameter)=1 and parameter[1][@type='long']]"
			[global::Android.Runtime.Register ("setCircularDuration", "(J)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetCircularDuration (long value)
			{
				// Descriptor (J) is a single Java long, so the 64-bit value is passed unchanged.
				const string __id = "setCircularDuration.(J)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The Java builder returned by the call is wrapped as a Builder so that calls can
				// keep chaining.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setCornerRadius' and count(parameter)=1 and parameter[1][@type='float']]"
			[global::Android.Runtime.Register ("setCornerRadius", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetCornerRadius (float value)
			{
				// Descriptor (F) is a 32-bit Java float, which matches the C# float, so a value
				// such as 12.5f arrives as 12.5f with no rounding.
				const string __id = "setCornerRadius.(F)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The float is stored in the argument slot's float member. No handle is involved,
				// so nothing needs to be kept alive.
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setCornerRadiusResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setCornerRadiusResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetCornerRadiusResource (int value)
			{
				// This is the int form of the corner radius setter, descriptor (I). It is a
				// separate Java method from the float form, not an overload of it.
				const string __id = "setCornerRadiusResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenClicked' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenClicked", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenClicked (bool value)
			{
				// Descriptor (Z) is a Java boolean. JniArgumentValue stores a C# bool as a JNI
				// boolean, with true sent as 1 and false as 0.
				const string __id = "setDismissWhenClicked.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// This wraps the returned Java builder for the next call in the chain.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenLifecycleOnPause' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenLifecycleOnPause", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenLifecycleOnPause (bool value)
			{
				// This is a boolean setter with descriptor (Z), passed as a JNI boolean.
				const string __id = "setDismissWhenLifecycleOnPause.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The call goes straight to the Java method, and no managed state is kept between
				// setters.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenOverlayClicked' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenOverlayClicked", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenOverlayClicked (bool value)
			{
				// This is a boolean flag setter with descriptor (Z), passed by value.
				const string __id = "setDismissWhenOverlayClicked.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// A nonvirtual call on this builder's Java object, identical in form to the other
				// boolean setters.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenShowAgain' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenShowAgain", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenShowAgain (bool value)
			{
				// This is a boolean setter with descriptor (Z). Because it is a primitive, it
				// needs no try/finally.
				const string __id = "setDismissWhenShowAgain.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenTouchMargin' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenTouchMargin", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenTouchMargin (bool value)
			{
				// This is a boolean setter with descriptor (Z).
				const string __id = "setDismissWhenTouchMargin.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				// The only difference from the neighbouring boolean setters is the method key.
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setDismissWhenTouchOutside' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setDismissWhenTouchOutside", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetDismissWhenTouchOutside (bool value)
			{
				// This is a boolean setter with descriptor (Z), passed by value.
				const string __id = "setDismissWhenTouchOutside.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The returned builder is wrapped with TransferLocalRef, so the local reference
				// from the call is not leaked.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setElevation' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setElevation", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetElevation (int value)
			{
				// Descriptor (I) is one Java int, passed unchanged.
				const string __id = "setElevation.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setElevationResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setElevationResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetElevationResource (int value)
			{
				// This is the int form of the elevation setter. It is a distinct Java method from
				// setElevation, although both take (I).
				const string __id = "setElevationResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// Both elevation setters have the same descriptor, so only the method name in the
				// key tells them apart.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setFocusable' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setFocusable", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetFocusable (bool value)
			{
				// This is a boolean setter with descriptor (Z).
				const string __id = "setFocusable.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setHeight' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setHeight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetHeight (int value)
			{
				// Descriptor (I) is one Java int, passed unchanged.
				const string __id = "setHeight.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setHeightResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setHeightResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetHeightResource (int value)
			{
				// setHeightResource shares the (I) descriptor with setHeight, so the method name
				// in the key is what picks the Java method.
				const string __id = "setHeightResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconColor (int value)
			{
				// Descriptor (I) is one Java int, sent with the same 32 bits.
				const string __id = "setIconColor.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconColorResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconColorResource (int value)
			{
				// This is the int form of the icon colour setter, with descriptor (I).
				const string __id = "setIconColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconContentDescription' and count(parameter)=1 and parameter[1][@type='java.lang.CharSequence']]"
			[global::Android.Runtime.Register ("setIconContentDescription", "(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconContentDescription (global::Java.Lang.ICharSequence value)
			{
				// Descriptor Ljava/lang/CharSequence; accepts any Java CharSequence, so the
				// argument is turned into a JNI handle instead of being cast to Java.Lang.Object.
				const string __id = "setIconContentDescription.(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/Balloon$Builder;";
				// The conversion yields a local reference that this method owns. It is made before
				// the try, so if the conversion throws there is nothing to delete.
				IntPtr native_value = CharSequence.ToLocalJniHandle (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The slot holds the converted handle, not the managed value, which is why
					// native_value must stay valid until the call returns.
					__args [0] = new JniArgumentValue (native_value);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// The local reference is deleted in finally, so the thread's local reference
					// table does not grow on repeated calls from managed code, where no Java frame
					// returns to free it.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
					// KeepAlive also keeps value reachable until the local reference made from it
					// has been used.
					global::System.GC.KeepAlive (value);
				}
			}

			/// <summary>
			/// This overload has no Register attribute and makes no JNI call itself. It only turns
			/// a .NET string into a Java string for the CharSequence overload.
			/// </summary>
			public 	global::Com.Telmelor.Balloon.Balloon.Builder SetIconContentDescription (string? value)
			{
				// A null string stays null and is passed on as null. Otherwise a Java string
				// holding the same text is created.
				global::Java.Lang.String jls_value = value == null ? null : new global::Java.Lang.String (value);
				global::Com.Telmelor.Balloon.Balloon.Builder __result;
				// The JNI work happens in the ICharSequence overload, which also creates and
				// deletes the local reference.
				__result = SetIconContentDescription (jls_value);
				// Dispose releases the managed wrapper's hold on the Java string after the call.
				// The Java object itself stays alive if the builder still references it.
				jls_value?.Dispose ();
				// The builder returned by the Java call is handed back unchanged, so calls can
				// still chain.
				return __result;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconContentDescriptionResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconContentDescriptionResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconContentDescriptionResource (int value)
			{
				// Descriptor (I) is a single Java int. This is the int counterpart of the
				// CharSequence setter.
				const string __id = "setIconContentDescriptionResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconDrawable' and count(parameter)=1 and parameter[1][@type='android.graphics.drawable.Drawable']]"
			[global::Android.Runtime.Register ("setIconDrawable", "(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconDrawable (global::Android.Graphics.Drawables.Drawable? value)
			{
				// The descriptor uses the Android framework type
				// android/graphics/drawable/Drawable, so any Drawable subclass wrapper is
				// accepted.
				const string __id = "setIconDrawable.(Landroid/graphics/drawable/Drawable;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null drawable becomes a zero handle, which is Java null. Otherwise the
					// wrapper's existing handle is passed.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps the drawable wrapper alive until Java has received and used the
					// handle.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconDrawableResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconDrawableResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconDrawableResource (int value)
			{
				// This is the int form of the icon drawable setter, with descriptor (I).
				const string __id = "setIconDrawableResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconForm' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.IconForm']]"
			[global::Android.Runtime.Register ("setIconForm", "(Lcom/telmelor/balloon/IconForm;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconForm (global::Com.Telmelor.Balloon.IconForm value)
			{
				// IconForm is passed as a Java object, so the descriptor names
				// com/telmelor/balloon/IconForm and not a primitive type.
				const string __id = "setIconForm.(Lcom/telmelor/balloon/IconForm;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The null check applies even though the parameter is not marked nullable, and
					// a null value is sent as Java null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps the IconForm wrapper alive for the duration of the call.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconGravity' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.IconGravity']]"
			[global::Android.Runtime.Register ("setIconGravity", "(Lcom/telmelor/balloon/IconGravity;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconGravity (global::Com.Telmelor.Balloon.IconGravity value)
			{
				// IconGravity is passed as a Java object with its own class path in the
				// descriptor.
				const string __id = "setIconGravity.(Lcom/telmelor/balloon/IconGravity;)Lcom/telmelor/balloon/Balloon$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The value is handled exactly like IconForm: its handle is passed, or a zero
					// handle when it is null.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// This keeps the IconGravity wrapper alive, and the finally runs on both
					// return and exception.
					global::System.GC.KeepAlive (value);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconHeight' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconHeight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconHeight (int value)
			{
				// Descriptor (I) is a single Java int, passed unchanged.
				const string __id = "setIconHeight.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconHeightResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconHeightResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconHeightResource (int value)
			{
				// This is the int form of the icon height setter, descriptor (I), and a separate
				// Java method from setIconHeight.
				const string __id = "setIconHeightResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconSize", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconSize (int value)
			{
				// Descriptor (I) is a single Java int, passed unchanged.
				const string __id = "setIconSize.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconSizeResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconSizeResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconSizeResource (int value)
			{
				// This has the same (I) descriptor as setIconSize, so the method name in the key
				// is what keeps the two distinct.
				const string __id = "setIconSizeResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconSpace' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconSpace", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconSpace (int value)
			{
				// Descriptor (I) is a single Java int, passed unchanged.
				const string __id = "setIconSpace.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconSpaceResource' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setIconSpaceResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
			public unsafe global::Com.Telmelor.Balloon.Balloon.Builder SetIconSpaceResource (int value)
			{
				// This is the int form of the icon space setter, descriptor (I), and it follows
				// the same primitive pattern with no try/finally.
				const string __id = "setIconSpaceResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
				// The last setter shown. Its result is wrapped like every other setter's, so the
				// whole Builder API chains in the same way.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}
