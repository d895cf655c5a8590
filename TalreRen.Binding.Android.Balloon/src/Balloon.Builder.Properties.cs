/*
 * Exposes the Java Balloon.Builder's configuration getters as read-only .NET properties, each
 * reading its value straight from the Java object over JNI. Each getter pairs a Register
 * attribute, which ties it to a Java method name and descriptor, with a constant lookup key. That
 * key is handed to the instance-method table and invoked non-virtually on this peer with no
 * arguments. Primitive results come back by value; object results arrive as JNI local references
 * that are wrapped into managed peers, and the string result is copied into a .NET string. Nothing
 * is cached, so every read makes a fresh call into Java and needs a live Java handle.
 */
using Android.Runtime;

namespace Com.Telmelor.Balloon
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']"
	public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']"
		public sealed partial class Builder : global::Java.Lang.Object {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getArrowPositionRules' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.ArrowPositionRules ArrowPositionRules {
				// Register binds this getter to the Java method getArrowPositionRules with the
				// descriptor shown, so the runtime can match the managed member to its Java
				// counterpart. The empty third argument supplies no connector, so Java has no
				// managed callback to route into here, which is consistent with the Builder being
				// sealed.
				[Register ("getArrowPositionRules", "()Lcom/telmelor/balloon/ArrowPositionRules;", "")]
				get {
					// The __id must match the Java name and JNI signature exactly. The part after
					// the dot is the descriptor: no parameters, returning
					// com.telmelor.balloon.ArrowPositionRules. If either part is wrong, the method
					// lookup fails at runtime instead of at compile time.
					const string __id = "getArrowPositionRules.()Lcom/telmelor/balloon/ArrowPositionRules;";
					// The call runs the Java getter on this object's handle without virtual
					// dispatch, and passes null because the method takes no arguments. What comes
					// back is a JNI object reference, not yet a managed object; its Handle is zero
					// when the Java method returned null.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// GetObject wraps the returned handle in a managed ArrowPositionRules peer.
					// TransferLocalRef hands ownership of the local reference to that call, which
					// releases it, so nothing here may delete it again. A zero handle yields null
					// rather than an exception.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.ArrowPositionRules>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getArrowRightPadding' and count(parameter)=0]"
			public unsafe int ArrowRightPadding {
				[Register ("getArrowRightPadding", "()I", "")]
				get {
					// The key joins the Java name and the descriptor with a dot, and it must agree
					// with the Register values just above. Nothing compares the two places at
					// compile time, so an edit to one needs the same edit in the other.
					const string __id = "getArrowRightPadding.()I";
					// Primitive results need no wrapping and no reference release, because
					// InvokeNonvirtualInt32Method returns the int by value. The value is read
					// afresh on each access, so two reads can differ if the Java builder changed
					// in between.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getArrowSize' and count(parameter)=0]"
			public unsafe int ArrowSize {
				[Register ("getArrowSize", "()I", "")]
				get {
					const string __id = "getArrowSize.()I";
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getArrowTopPadding' and count(parameter)=0]"
			public unsafe int ArrowTopPadding {
				[Register ("getArrowTopPadding", "()I", "")]
				get {
					const string __id = "getArrowTopPadding.()I";
					// Passing null for the arguments fits only zero-parameter Java methods. A
					// getter with parameters would need an argument array and a descriptor that
					// lists their JNI types between the parentheses.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getAutoDismissDuration' and count(parameter)=0]"
			public unsafe long AutoDismissDuration {
				// J is the JNI code for a Java long, so ()J pairs with a C# long and the Int64
				// invoke method below. The invoke variant always has to match the descriptor's
				// return letter.
				[Register ("getAutoDismissDuration", "()J", "")]
				get {
					const string __id = "getAutoDismissDuration.()J";
					// This returns the full 64-bit value. A caller that casts it to int in an
					// unchecked context can wrap around: for example, 3,000,000,000 becomes
					// -1,294,967,296.
					return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBackgroundColor' and count(parameter)=0]"
			public unsafe int BackgroundColor {
				// This is an int getter like the padding ones; its Java return type is a plain
				// int, not a color object.
				[Register ("getBackgroundColor", "()I", "")]
				get {
					const string __id = "getBackgroundColor.()I";
					// A Java int is signed, so any value whose top bit is set arrives negative:
					// the bit pattern 0xFF000000 reads as -16,777,216. Compare or mask the bits
					// rather than testing the sign.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBackgroundDrawable' and count(parameter)=0]"
			public unsafe global::Android.Graphics.Drawables.Drawable BackgroundDrawable {
				// In L...; the class name is written with slashes in place of dots. Here it names
				// android.graphics.drawable.Drawable, the platform type that the managed Drawable
				// binds.
				[Register ("getBackgroundDrawable", "()Landroid/graphics/drawable/Drawable;", "")]
				get {
					const string __id = "getBackgroundDrawable.()Landroid/graphics/drawable/Drawable;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The wrapper is typed as Drawable even when the Java object is a subclass.
					// GetObject can return an existing managed peer for the same Java instance
					// instead of creating a fresh wrapper.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonAnimation' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.BalloonAnimation BalloonAnimation {
				// The descriptor names BalloonAnimation in the library's root package,
				// com/telmelor/balloon, so the managed generic type used below must bind that same
				// Java class.
				[Register ("getBalloonAnimation", "()Lcom/telmelor/balloon/BalloonAnimation;", "")]
				get {
					const string __id = "getBalloonAnimation.()Lcom/telmelor/balloon/BalloonAnimation;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Wrapping does not convert anything: the Java result must already be an
					// instance of the class named in the descriptor for the typed wrapper to be
					// meaningful.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonAnimation>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonAnimationStyle' and count(parameter)=0]"
			public unsafe int BalloonAnimationStyle {
				[Register ("getBalloonAnimationStyle", "()I", "")]
				get {
					const string __id = "getBalloonAnimationStyle.()I";
					// This is an int, while BalloonAnimation above returns an object; the two
					// getters call separate Java methods, and this code derives neither from the
					// other.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonHighlightAnimation' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.BalloonHighlightAnimation BalloonHighlightAnimation {
				// HighlightAnimation has its own Java class and descriptor, distinct from
				// BalloonAnimation, so the two getters' types cannot be swapped.
				[Register ("getBalloonHighlightAnimation", "()Lcom/telmelor/balloon/BalloonHighlightAnimation;", "")]
				get {
					const string __id = "getBalloonHighlightAnimation.()Lcom/telmelor/balloon/BalloonHighlightAnimation;";
					// No try/catch surrounds the call, so an exception thrown by the Java getter
					// surfaces as a managed exception from this property read.
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.BalloonHighlightAnimation>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonHighlightAnimationStartDelay' and count(parameter)=0]"
			public unsafe long BalloonHighlightAnimationStartDelay {
				[Register ("getBalloonHighlightAnimationStartDelay", "()J", "")]
				get {
					const string __id = "getBalloonHighlightAnimationStartDelay.()J";
					// Like AutoDismissDuration, this reads a Java long through the Int64 invoke
					// because its descriptor ends in J.
					return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonHighlightAnimationStyle' and count(parameter)=0]"
			public unsafe int BalloonHighlightAnimationStyle {
				[Register ("getBalloonHighlightAnimationStyle", "()I", "")]
				get {
					const string __id = "getBalloonHighlightAnimationStyle.()I";
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonOverlayAnimation' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.Overlay.BalloonOverlayAnimation BalloonOverlayAnimation {
				// The descriptor points into the overlay subpackage, com/telmelor/balloon/overlay,
				// and the managed type lives in the matching Overlay namespace. The descriptor
				// path and the generic type must refer to the same Java class.
				[Register ("getBalloonOverlayAnimation", "()Lcom/telmelor/balloon/overlay/BalloonOverlayAnimation;", "")]
				get {
					const string __id = "getBalloonOverlayAnimation.()Lcom/telmelor/balloon/overlay/BalloonOverlayAnimation;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The local reference is owned by GetObject once it is passed with
					// TransferLocalRef; holding __rm afterwards does not keep the Java object
					// alive.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Overlay.BalloonOverlayAnimation>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonOverlayAnimationStyle' and count(parameter)=0]"
			public unsafe int BalloonOverlayAnimationStyle {
				[Register ("getBalloonOverlayAnimationStyle", "()I", "")]
				get {
					const string __id = "getBalloonOverlayAnimationStyle.()I";
					// This is the int counterpart to the overlay animation object above, read
					// through its own Java method.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getBalloonRotateAnimation' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation BalloonRotateAnimation {
				// This is a third subpackage, com/telmelor/balloon/animations; each path segment
				// in the descriptor must match the Java package exactly, because JNI class names
				// are case-sensitive.
				[Register ("getBalloonRotateAnimation", "()Lcom/telmelor/balloon/animations/BalloonRotateAnimation;", "")]
				get {
					const string __id = "getBalloonRotateAnimation.()Lcom/telmelor/balloon/animations/BalloonRotateAnimation;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Animations.BalloonRotateAnimation>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getCircularDuration' and count(parameter)=0]"
			public unsafe long CircularDuration {
				[Register ("getCircularDuration", "()J", "")]
				get {
					const string __id = "getCircularDuration.()J";
					// This is another long getter. Values measured in time units can exceed
					// Int32.MaxValue, which is why the Java type is read at full width here.
					return _members.InstanceMethods.InvokeNonvirtualInt64Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getCornerRadius' and count(parameter)=0]"
			public unsafe float CornerRadius {
				// F is the JNI code for a Java float, a 32-bit IEEE value. It maps to a C# float
				// and the Single invoke method.
				[Register ("getCornerRadius", "()F", "")]
				get {
					const string __id = "getCornerRadius.()F";
					// Fractional values such as 12.5 come through unchanged. Float rounding
					// applies, so exact equality checks against computed values can fail.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenClicked' and count(parameter)=0]"
			public unsafe bool DismissWhenClicked {
				// Z is JNI's code for boolean, and Java names its boolean getters with either get
				// or is; this one uses get, so the key must too.
				[Register ("getDismissWhenClicked", "()Z", "")]
				get {
					const string __id = "getDismissWhenClicked.()Z";
					// InvokeNonvirtualBooleanMethod turns the Java jboolean into a C# bool, so
					// callers never see the raw byte.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenLifecycleOnPause' and count(parameter)=0]"
			public unsafe bool DismissWhenLifecycleOnPause {
				[Register ("getDismissWhenLifecycleOnPause", "()Z", "")]
				get {
					const string __id = "getDismissWhenLifecycleOnPause.()Z";
					// Each dismiss flag is its own Java method, and reading several of them costs
					// one JNI call apiece. A caller checking many flags can read each one once
					// into a local.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenOverlayClicked' and count(parameter)=0]"
			public unsafe bool DismissWhenOverlayClicked {
				[Register ("getDismissWhenOverlayClicked", "()Z", "")]
				get {
					const string __id = "getDismissWhenOverlayClicked.()Z";
					// The overlay-click flag is separate from the click flag read two getters up;
					// the two keys differ only in their name part.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenShowAgain' and count(parameter)=0]"
			public unsafe bool DismissWhenShowAgain {
				[Register ("getDismissWhenShowAgain", "()Z", "")]
				get {
					const string __id = "getDismissWhenShowAgain.()Z";
					// This is a boolean getter with the same shape as the other dismiss flags;
					// only the Java method name changes.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenTouchMargin' and count(parameter)=0]"
			public unsafe bool DismissWhenTouchMargin {
				[Register ("getDismissWhenTouchMargin", "()Z", "")]
				get {
					const string __id = "getDismissWhenTouchMargin.()Z";
					// This is the touch-margin flag. Its key ends in ()Z like the other booleans,
					// and the name part is what distinguishes it.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getDismissWhenTouchOutside' and count(parameter)=0]"
			public unsafe bool DismissWhenTouchOutside {
				[Register ("getDismissWhenTouchOutside", "()Z", "")]
				get {
					const string __id = "getDismissWhenTouchOutside.()Z";
					// This is the touch-outside flag, the last of the dismiss group, and it is
					// read through the same Boolean invoke path.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getElevation' and count(parameter)=0]"
			public unsafe float Elevation {
				[Register ("getElevation", "()F", "")]
				get {
					const string __id = "getElevation.()F";
					// Elevation is read as a Java float; the Single invoke method matches the F in
					// its descriptor.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getHeight' and count(parameter)=0]"
			public unsafe int Height {
				[Register ("getHeight", "()I", "")]
				get {
					const string __id = "getHeight.()I";
					// Height comes back as a raw int from Java, with no unit conversion on this
					// side.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconColor' and count(parameter)=0]"
			public unsafe int IconColor {
				[Register ("getIconColor", "()I", "")]
				get {
					const string __id = "getIconColor.()I";
					// IconColor has the same signed-int behaviour as BackgroundColor when its top
					// bit is set.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconContentDescription' and count(parameter)=0]"
			public unsafe global::Java.Lang.ICharSequence IconContentDescriptionFormatted {
				// CharSequence is a Java interface, so the managed type is ICharSequence. The
				// Formatted suffix keeps this raw form separate from the string property that
				// follows.
				[Register ("getIconContentDescription", "()Ljava/lang/CharSequence;", "")]
				get {
					const string __id = "getIconContentDescription.()Ljava/lang/CharSequence;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The interface wrapper keeps the Java CharSequence as it is, so any styling
					// it carries is still reachable here.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.ICharSequence>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// This convenience view over IconContentDescriptionFormatted makes two hops on each
			/// read: the JNI getter call, and then a toString call on the Java sequence.
			/// </summary>
			public string IconContentDescription {
				get {
					// ?. turns a null sequence into a null string instead of a
					// NullReferenceException. Otherwise ToString copies the text out as a plain
					// .NET string, without any span information.
					return IconContentDescriptionFormatted?.ToString ();
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconDrawable' and count(parameter)=0]"
			public unsafe global::Android.Graphics.Drawables.Drawable IconDrawable {
				[Register ("getIconDrawable", "()Landroid/graphics/drawable/Drawable;", "")]
				get {
					const string __id = "getIconDrawable.()Landroid/graphics/drawable/Drawable;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// This uses the same Drawable wrapping as BackgroundDrawable, but calls a
					// different Java method, so the two can return different objects.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconForm' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IconForm IconForm {
				[Register ("getIconForm", "()Lcom/telmelor/balloon/IconForm;", "")]
				get {
					const string __id = "getIconForm.()Lcom/telmelor/balloon/IconForm;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// IconForm is returned as an object reference from Java, not as an int, and it
					// goes through the same GetObject wrapping.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IconForm>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconGravity' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IconGravity IconGravity {
				[Register ("getIconGravity", "()Lcom/telmelor/balloon/IconGravity;", "")]
				get {
					const string __id = "getIconGravity.()Lcom/telmelor/balloon/IconGravity;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// IconGravity, like IconForm, is a library class named in full in the
					// descriptor, and its value comes back wrapped.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IconGravity>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconHeight' and count(parameter)=0]"
			public unsafe int IconHeight {
				[Register ("getIconHeight", "()I", "")]
				get {
					const string __id = "getIconHeight.()I";
					// IconHeight is read as a Java int through the Int32 invoke.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconSpace' and count(parameter)=0]"
			public unsafe int IconSpace {
				[Register ("getIconSpace", "()I", "")]
				get {
					const string __id = "getIconSpace.()I";
					// IconSpace is another zero-argument int getter, so the arguments stay null.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIconWidth' and count(parameter)=0]"
			public unsafe int IconWidth {
				[Register ("getIconWidth", "()I", "")]
				get {
					const string __id = "getIconWidth.()I";
					// IconWidth pairs with IconHeight above; each has its own JNI call.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getIncludeFontPadding' and count(parameter)=0]"
			public unsafe bool IncludeFontPadding {
				[Register ("getIncludeFontPadding", "()Z", "")]
				get {
					const string __id = "getIncludeFontPadding.()Z";
					// Here the property name and the Java getter name agree apart from the get
					// prefix.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isAttachedInDecor' and count(parameter)=0]"
			public unsafe bool IsAttachedInDecor {
				// The Java name starts with is rather than get, and the managed property keeps the
				// Is prefix. The key must use isAttachedInDecor exactly, because
				// getAttachedInDecor would not be found.
				[Register ("isAttachedInDecor", "()Z", "")]
				get {
					const string __id = "isAttachedInDecor.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isComposableContent' and count(parameter)=0]"
			public unsafe bool IsComposableContent {
				// This is an is-prefixed boolean, so its key starts with isComposableContent and
				// not with get.
				[Register ("isComposableContent", "()Z", "")]
				get {
					const string __id = "isComposableContent.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isFocusable' and count(parameter)=0]"
			public unsafe bool IsFocusable {
				// isFocusable follows the same is-prefix rule for its Java name and key.
				[Register ("isFocusable", "()Z", "")]
				get {
					const string __id = "isFocusable.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isRtlLayout' and count(parameter)=0]"
			public unsafe bool IsRtlLayout {
				// isRtlLayout is read once per access, with no caching on the managed side.
				[Register ("isRtlLayout", "()Z", "")]
				get {
					const string __id = "isRtlLayout.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isStatusBarVisible' and count(parameter)=0]"
			public unsafe bool IsStatusBarVisible {
				// isStatusBarVisible is an is-prefixed boolean read through the Boolean invoke.
				[Register ("isStatusBarVisible", "()Z", "")]
				get {
					const string __id = "isStatusBarVisible.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isVisibleArrow' and count(parameter)=0]"
			public unsafe bool IsVisibleArrow {
				// The arrow flag is independent of the arrow size and padding getters above; each
				// one reads its own Java method.
				[Register ("isVisibleArrow", "()Z", "")]
				get {
					const string __id = "isVisibleArrow.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='isVisibleOverlay' and count(parameter)=0]"
			public unsafe bool IsVisibleOverlay {
				// isVisibleOverlay is the last is-prefixed flag in this group, with the same key
				// rules.
				[Register ("isVisibleOverlay", "()Z", "")]
				get {
					const string __id = "isVisibleOverlay.()Z";
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getLayout' and count(parameter)=0]"
			public unsafe global::Android.Views.View Layout {
				[Register ("getLayout", "()Landroid/view/View;", "")]
				get {
					const string __id = "getLayout.()Landroid/view/View;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The Java View comes back wrapped as Android.Views.View, and a Java null
					// becomes a C# null.
					return global::Java.Lang.Object.GetObject<global::Android.Views.View>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getLayoutRes' and count(parameter)=0]"
			public unsafe global::Java.Lang.Integer LayoutRes {
				// Ljava/lang/Integer; is the boxed type, not I, so this getter can report "no
				// value" as null, which the int getters here cannot.
				[Register ("getLayoutRes", "()Ljava/lang/Integer;", "")]
				get {
					const string __id = "getLayoutRes.()Ljava/lang/Integer;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Check the result for null before calling IntValue() on it, because a null
					// Integer here does not default to zero.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getLifecycleObserver' and count(parameter)=0]"
			public unsafe global::AndroidX.Lifecycle.ILifecycleObserver LifecycleObserver {
				// For interface types, GetObject produces a wrapper that forwards calls to the
				// Java object, unless a managed implementation already owns that handle.
				[Register ("getLifecycleObserver", "()Landroidx/lifecycle/LifecycleObserver;", "")]
				get {
					const string __id = "getLifecycleObserver.()Landroidx/lifecycle/LifecycleObserver;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::AndroidX.Lifecycle.ILifecycleObserver>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getLifecycleOwner' and count(parameter)=0]"
			public unsafe global::AndroidX.Lifecycle.ILifecycleOwner LifecycleOwner {
				[Register ("getLifecycleOwner", "()Landroidx/lifecycle/LifecycleOwner;", "")]
				get {
					const string __id = "getLifecycleOwner.()Landroidx/lifecycle/LifecycleOwner;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// LifecycleOwner is also an interface type, wrapped the same way as the
					// observer above.
					return global::Java.Lang.Object.GetObject<global::AndroidX.Lifecycle.ILifecycleOwner>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMarginBottom' and count(parameter)=0]"
			public unsafe int MarginBottom {
				[Register ("getMarginBottom", "()I", "")]
				get {
					const string __id = "getMarginBottom.()I";
					// MarginBottom is the first of four int margin getters; each makes its own
					// call.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMarginLeft' and count(parameter)=0]"
			public unsafe int MarginLeft {
				[Register ("getMarginLeft", "()I", "")]
				get {
					const string __id = "getMarginLeft.()I";
					// MarginLeft has the same int shape as MarginBottom; only the name part of the
					// key changes.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMarginRight' and count(parameter)=0]"
			public unsafe int MarginRight {
				[Register ("getMarginRight", "()I", "")]
				get {
					const string __id = "getMarginRight.()I";
					// MarginRight is read as a Java int with no conversion.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMarginTop' and count(parameter)=0]"
			public unsafe int MarginTop {
				[Register ("getMarginTop", "()I", "")]
				get {
					const string __id = "getMarginTop.()I";
					// MarginTop is the last margin getter and follows the same pattern.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMaxWidth' and count(parameter)=0]"
			public unsafe int MaxWidth {
				[Register ("getMaxWidth", "()I", "")]
				get {
					const string __id = "getMaxWidth.()I";
					// MaxWidth is an absolute int, separate from MaxWidthRatio below, which is a
					// float.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMaxWidthRatio' and count(parameter)=0]"
			public unsafe float MaxWidthRatio {
				[Register ("getMaxWidthRatio", "()F", "")]
				get {
					const string __id = "getMaxWidthRatio.()F";
					// The ratio is a float, so it uses the Single invoke and not the Int32 one.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMeasuredWidth' and count(parameter)=0]"
			public unsafe int MeasuredWidth {
				[Register ("getMeasuredWidth", "()I", "")]
				get {
					const string __id = "getMeasuredWidth.()I";
					// MeasuredWidth is an int read from a Java getter like the others; this
					// binding computes nothing itself.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMinWidth' and count(parameter)=0]"
			public unsafe int MinWidth {
				[Register ("getMinWidth", "()I", "")]
				get {
					const string __id = "getMinWidth.()I";
					// MinWidth is the int counterpart to MinWidthRatio that follows.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMinWidthRatio' and count(parameter)=0]"
			public unsafe float MinWidthRatio {
				[Register ("getMinWidthRatio", "()F", "")]
				get {
					const string __id = "getMinWidthRatio.()F";
					// MinWidthRatio is read through the Single invoke to match the F in its
					// descriptor.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getMovementMethod' and count(parameter)=0]"
			public unsafe global::Android.Text.Method.IMovementMethod MovementMethod {
				[Register ("getMovementMethod", "()Landroid/text/method/MovementMethod;", "")]
				get {
					const string __id = "getMovementMethod.()Landroid/text/method/MovementMethod;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Text.Method.IMovementMethod>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonClickListener' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IOnBalloonClickListener OnBalloonClickListener {
				[Register ("getOnBalloonClickListener", "()Lcom/telmelor/balloon/OnBalloonClickListener;", "")]
				get {
					const string __id = "getOnBalloonClickListener.()Lcom/telmelor/balloon/OnBalloonClickListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The listener comes back as an interface wrapper, and null when none is set
					// on the Java side.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonClickListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonDismissListener' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IOnBalloonDismissListener OnBalloonDismissListener {
				[Register ("getOnBalloonDismissListener", "()Lcom/telmelor/balloon/OnBalloonDismissListener;", "")]
				get {
					const string __id = "getOnBalloonDismissListener.()Lcom/telmelor/balloon/OnBalloonDismissListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The dismiss listener has its own Java interface type, named in full in the
					// descriptor.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonDismissListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonInitializedListener' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IOnBalloonInitializedListener OnBalloonInitializedListener {
				[Register ("getOnBalloonInitializedListener", "()Lcom/telmelor/balloon/OnBalloonInitializedListener;", "")]
				get {
					const string __id = "getOnBalloonInitializedListener.()Lcom/telmelor/balloon/OnBalloonInitializedListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The initialized listener is read the same way, as an object reference
					// wrapped via GetObject.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonInitializedListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonOutsideTouchListener' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener OnBalloonOutsideTouchListener {
				[Register ("getOnBalloonOutsideTouchListener", "()Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;", "")]
				get {
					const string __id = "getOnBalloonOutsideTouchListener.()Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The outside-touch listener is a library interface, distinct from the
					// platform touch listeners further down.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOutsideTouchListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonOverlayClickListener' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener OnBalloonOverlayClickListener {
				[Register ("getOnBalloonOverlayClickListener", "()Lcom/telmelor/balloon/OnBalloonOverlayClickListener;", "")]
				get {
					const string __id = "getOnBalloonOverlayClickListener.()Lcom/telmelor/balloon/OnBalloonOverlayClickListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The overlay-click listener is a library interface too, separate from the
					// overlay touch listener that follows.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.IOnBalloonOverlayClickListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonOverlayTouchListener' and count(parameter)=0]"
			public unsafe global::Android.Views.View.IOnTouchListener OnBalloonOverlayTouchListener {
				// In View$OnTouchListener, the $ separates an outer class from its nested type in
				// JNI names; a dot or slash in that spot would fail the lookup.
				[Register ("getOnBalloonOverlayTouchListener", "()Landroid/view/View$OnTouchListener;", "")]
				get {
					const string __id = "getOnBalloonOverlayTouchListener.()Landroid/view/View$OnTouchListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Views.View.IOnTouchListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOnBalloonTouchListener' and count(parameter)=0]"
			public unsafe global::Android.Views.View.IOnTouchListener OnBalloonTouchListener {
				// This getter has the same descriptor type as the overlay touch getter and differs
				// only in the Java method it calls. A wrong name part in __id would silently
				// return the other listener.
				[Register ("getOnBalloonTouchListener", "()Landroid/view/View$OnTouchListener;", "")]
				get {
					const string __id = "getOnBalloonTouchListener.()Landroid/view/View$OnTouchListener;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Android.Views.View.IOnTouchListener>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayColor' and count(parameter)=0]"
			public unsafe int OverlayColor {
				[Register ("getOverlayColor", "()I", "")]
				get {
					const string __id = "getOverlayColor.()I";
					// OverlayColor has the same signed-int behaviour as the other color getters.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayGravity' and count(parameter)=0]"
			public unsafe int OverlayGravity {
				[Register ("getOverlayGravity", "()I", "")]
				get {
					const string __id = "getOverlayGravity.()I";
					// OverlayGravity is returned as a plain int, unlike IconGravity, which returns
					// an object.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayPadding' and count(parameter)=0]"
			public unsafe float OverlayPadding {
				[Register ("getOverlayPadding", "()F", "")]
				get {
					const string __id = "getOverlayPadding.()F";
					// OverlayPadding is a float read through the Single invoke.
					return _members.InstanceMethods.InvokeNonvirtualSingleMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayPaddingColor' and count(parameter)=0]"
			public unsafe int OverlayPaddingColor {
				[Register ("getOverlayPaddingColor", "()I", "")]
				get {
					const string __id = "getOverlayPaddingColor.()I";
					// OverlayPaddingColor is an int getter that pairs with the float padding
					// above.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayPosition' and count(parameter)=0]"
			public unsafe global::Android.Graphics.Point OverlayPosition {
				[Register ("getOverlayPosition", "()Landroid/graphics/Point;", "")]
				get {
					const string __id = "getOverlayPosition.()Landroid/graphics/Point;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The Point wrapper refers to the Java object that the getter returned. It is
					// null when the Java side returns null.
					return global::Java.Lang.Object.GetObject<global::Android.Graphics.Point>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getOverlayShape' and count(parameter)=0]"
			public unsafe global::Com.Telmelor.Balloon.Overlay.BalloonOverlayShape OverlayShape {
				[Register ("getOverlayShape", "()Lcom/telmelor/balloon/overlay/BalloonOverlayShape;", "")]
				get {
					const string __id = "getOverlayShape.()Lcom/telmelor/balloon/overlay/BalloonOverlayShape;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// The overlay shape comes from the overlay subpackage, like
					// BalloonOverlayAnimation.
					return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Overlay.BalloonOverlayShape>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPaddingBottom' and count(parameter)=0]"
			public unsafe int PaddingBottom {
				[Register ("getPaddingBottom", "()I", "")]
				get {
					const string __id = "getPaddingBottom.()I";
					// PaddingBottom is the first of four int padding getters, read one JNI call at
					// a time.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPaddingLeft' and count(parameter)=0]"
			public unsafe int PaddingLeft {
				[Register ("getPaddingLeft", "()I", "")]
				get {
					const string __id = "getPaddingLeft.()I";
					// PaddingLeft keeps the same shape; only the Java method name differs.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPaddingRight' and count(parameter)=0]"
			public unsafe int PaddingRight {
				[Register ("getPaddingRight", "()I", "")]
				get {
					const string __id = "getPaddingRight.()I";
					// PaddingRight is read through the Int32 invoke.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPaddingTop' and count(parameter)=0]"
			public unsafe int PaddingTop {
				[Register ("getPaddingTop", "()I", "")]
				get {
					const string __id = "getPaddingTop.()I";
					// PaddingTop is the last of the padding group.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPassTouchEventToAnchor' and count(parameter)=0]"
			public unsafe bool PassTouchEventToAnchor {
				[Register ("getPassTouchEventToAnchor", "()Z", "")]
				get {
					const string __id = "getPassTouchEventToAnchor.()Z";
					// PassTouchEventToAnchor is a get-prefixed boolean, so its key starts with
					// getPassTouchEventToAnchor.
					return _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, null);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getPreferenceName' and count(parameter)=0]"
			public unsafe string PreferenceName {
				[Register ("getPreferenceName", "()Ljava/lang/String;", "")]
				get {
					const string __id = "getPreferenceName.()Ljava/lang/String;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// JNIEnv.GetString copies the Java string into a .NET string, and with
					// TransferLocalRef it also frees the local reference. A Java null returns a C#
					// null.
					return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getRunIfReachedShowCounts' and count(parameter)=0]"
			public unsafe global::Kotlin.Jvm.Functions.IFunction0 RunIfReachedShowCounts {
				// Kotlin's Function0 is the zero-argument function type, found under
				// kotlin/jvm/functions in the descriptor.
				[Register ("getRunIfReachedShowCounts", "()Lkotlin/jvm/functions/Function0;", "")]
				get {
					const string __id = "getRunIfReachedShowCounts.()Lkotlin/jvm/functions/Function0;";
					var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
					// Calling Invoke() on the wrapper runs the Kotlin function on the Java side
					// and returns a Java.Lang.Object result.
					return global::Java.Lang.Object.GetObject<global::Kotlin.Jvm.Functions.IFunction0>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon']/class[@name='Builder']/method[@name='getShowTimes' and count(parameter)=0]"
			public unsafe int ShowTimes {
				[Register ("getShowTimes", "()I", "")]
				get {
					const string __id = "getShowTimes.()I";
					// ShowTimes is the final int getter; like the rest, it reads the current Java
					// value on every access.
					return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
				}
			}
		}

	}
}
