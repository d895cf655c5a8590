/*
 * Exposes the Java balloon builder's setters for overlay, listeners, padding, size, preference
 * name, text and related options to C#, forwarding each call through JNI to the Java method with
 * the matching name and signature. Every setter follows one path: put its arguments into a
 * stack-allocated JniArgumentValue array, invoke the Java method nonvirtually on this builder's
 * Java peer, and wrap the returned Java builder as a managed Builder so calls can be chained.
 * Object arguments travel as their JNI handles, with null sent as a Java null, and are kept
 * reachable until the call returns. Strings and char sequences are first turned into temporary
 * Java local references, which are deleted after the call.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Com.Telmelor.Balloon.Overlay;
using Java.Interop;
using Java.Lang;
using Kotlin.Jvm.Functions;

namespace Com.Telmelor.Balloon
{
    public sealed partial class Balloon
    {
        public sealed partial class Builder
        {
            /// <summary>
            /// The Register attribute ties this method to a Java method name and JNI signature. The
            /// key passed to the invoke call below must spell the same name and signature, joined
            /// by a dot, or the lookup targets a different or missing Java method. The empty third
            /// argument registers no connector, so no Java-side override is routed back into
            /// managed code.
            /// </summary>
            [Register ("setOnBalloonOutsideTouchListener", "(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOnBalloonOutsideTouchListener(IOnBalloonOutsideTouchListener? value)
            {
                // The try exists so the finally can keep the listener reachable even when the JNI
                // call throws.
                try
                {
                    // One slot per Java parameter. Because the array is stack-allocated, it needs
                    // no freeing and must not be kept past this method.
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null listener becomes IntPtr.Zero, which Java receives as null. A non-null
                    // listener is cast to Java.Lang.Object to read its handle, so an
                    // implementation of the interface that does not derive from Java.Lang.Object
                    // throws InvalidCastException here, before Java is called.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle);
                    // The nonvirtual call runs exactly the Java method named in the key on this
                    // builder's peer. The key is the Java name, a dot, then the JNI signature from
                    // the Register attribute above.
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOnBalloonOutsideTouchListener.(Lcom/telmelor/balloon/OnBalloonOutsideTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    // TransferLocalRef hands the returned local reference to GetObject, which then
                    // owns releasing it. The result is a managed Builder wrapping the Java return
                    // value, so the next setter can be chained on it.
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // After the handle is read, nothing else in the method uses the managed
                    // listener. Without this call, the listener could be collected during the JNI
                    // call, and its Java reference released while Java is still receiving the
                    // argument.
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Same forwarding as the outside-touch setter, for the overlay click listener
            /// interface. The parameter is not marked nullable, but a null still reaches Java as
            /// null through the check below.
            /// </summary>
            [Register ("setOnBalloonOverlayClickListener", "(Lcom/telmelor/balloon/OnBalloonOverlayClickListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOnBalloonOverlayClickListener(IOnBalloonOverlayClickListener value)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The same Java.Lang.Object cast rule applies: the listener implementation
                    // must be a Java-backed object, or the cast throws.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOnBalloonOverlayClickListener.(Lcom/telmelor/balloon/OnBalloonOverlayClickListener;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Keeps the listener alive until Java has returned, as in the setter above.
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Overload of the previous method for a Kotlin Function0 callback. The two Java
            /// methods share a name and differ only in the parameter type in their JNI signatures,
            /// so each invoke key must carry its own signature. Unlike the other setters, its
            /// return type is marked nullable.
            /// </summary>
            [Register ("setOnBalloonOverlayClickListener", "(Lkotlin/jvm/functions/Function0;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder? SetOnBalloonOverlayClickListener(IFunction0? block)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // As with the listeners, the block must be a Java.Lang.Object subclass for the
                    // cast to succeed, and null becomes a Java null.
                    __args[0] = new JniArgumentValue(block == null ? IntPtr.Zero : ((Java.Lang.Object)block).Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOnBalloonOverlayClickListener.(Lkotlin/jvm/functions/Function0;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Keeps the callback wrapper alive across the call, for the same reason as in
                    // the listener setters.
                    GC.KeepAlive(block);
                }
            }

            /// <summary>
            /// Takes Android's View.IOnTouchListener rather than a balloon-specific interface, and
            /// the JNI signature names android/view/View$OnTouchListener to match.
            /// </summary>
            [Register ("setOnBalloonOverlayTouchListener", "(Landroid/view/View$OnTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOnBalloonOverlayTouchListener(View.IOnTouchListener? value)
            {
                try
                {
                    // Null clears nothing on the managed side. It is simply forwarded as a Java
                    // null, and the Java method decides what that means.
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOnBalloonOverlayTouchListener.(Landroid/view/View$OnTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Targets the balloon's own touch listener, not the overlay's. Both take the same JNI
            /// parameter type, so only the Java method name in the key tells them apart.
            /// </summary>
            [Register ("setOnBalloonTouchListener", "(Landroid/view/View$OnTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOnBalloonTouchListener(View.IOnTouchListener? value)
            {
                try
                {
                    // Same handle extraction and cast requirement as the overlay touch setter.
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((Java.Lang.Object)value).Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOnBalloonTouchListener.(Landroid/view/View$OnTouchListener;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Primitive setters need no try/finally. The int is copied into the argument slot by
            /// value, so there is no managed object whose lifetime matters during the call.
            /// </summary>
            [Register ("setOverlayColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayColor(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayColor.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Sends the same kind of Int32 as SetOverlayColor; only the receiving Java method
            /// differs. Passing a resource id to the plain setter, or a color to this one, is not
            /// caught here.
            /// </summary>
            [Register ("setOverlayColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayColorResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// The gravity value is forwarded unchanged, with no range or flag check on the managed
            /// side.
            /// </summary>
            [Register ("setOverlayGravity", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayGravity(Int32 gravity)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(gravity);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayGravity.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// The only float setter here. The Single maps to the F in the JNI signature, so
            /// changing the parameter type would also require changing both signature strings.
            /// </summary>
            [Register ("setOverlayPadding", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayPadding(Single value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // JniArgumentValue has a float constructor, so the value keeps float precision all
                // the way into Java.
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayPadding.(F)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Color setter for the overlay padding, following the same int-forwarding pattern as
            /// SetOverlayColor.
            /// </summary>
            [Register ("setOverlayPaddingColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayPaddingColor(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayPaddingColor.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setOverlayPaddingColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayPaddingColorResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayPaddingColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Resource-based counterpart of SetOverlayPadding. It takes an int rather than a
            /// float, as its (I) signature shows.
            /// </summary>
            [Register ("setOverlayPaddingResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayPaddingResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayPaddingResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Point is an Android.Graphics type that already derives from Java.Lang.Object, so its
            /// Handle is read directly, without the cast used for listener interfaces.
            /// </summary>
            [Register ("setOverlayPosition", "(Landroid/graphics/Point;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayPosition(Point? value)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null point is sent as a Java null instead of throwing on the Handle
                    // access.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayPosition.(Landroid/graphics/Point;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Keeps the point reachable until Java has read it.
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// Takes a BalloonOverlayShape from the imported Overlay namespace. It is passed by
            /// handle, with null allowed through as a Java null.
            /// </summary>
            [Register ("setOverlayShape", "(Lcom/telmelor/balloon/overlay/BalloonOverlayShape;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetOverlayShape(BalloonOverlayShape? value)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The shape is already a Java-bound type, so no cast is needed before reading
                    // its handle.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setOverlayShape.(Lcom/telmelor/balloon/overlay/BalloonOverlayShape;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }

            /// <summary>
            /// The padding setters below come in pairs, one taking a raw int and one a resource
            /// int, and each targets its own (I) Java method. Each call here forwards only its own
            /// value; any interplay between overall, horizontal, vertical and per-side padding is
            /// left to the Java builder.
            /// </summary>
            [Register ("setPadding", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPadding(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPadding.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Bottom-side padding as a raw int, forwarded without validation.
            /// </summary>
            [Register ("setPaddingBottom", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingBottom(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingBottom.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingBottomResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingBottomResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingBottomResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Horizontal padding as a raw int. It is a separate Java method from SetPaddingLeft
            /// and SetPaddingRight, so calling it does not touch those managed wrappers.
            /// </summary>
            [Register ("setPaddingHorizontal", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingHorizontal(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingHorizontal.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingHorizontalResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingHorizontalResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingHorizontalResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Left-side padding as a raw int. Whether it means start or end under RTL is not
            /// decided here.
            /// </summary>
            [Register ("setPaddingLeft", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingLeft(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingLeft.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingLeftResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingLeftResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingLeftResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Resource form of SetPadding. The int is forwarded unchanged, exactly like the raw
            /// form.
            /// </summary>
            [Register ("setPaddingResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingRight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingRight(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingRight.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingRightResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingRightResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingRightResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Top-side padding as a raw int, following the same single-slot pattern.
            /// </summary>
            [Register ("setPaddingTop", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingTop(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingTop.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingTopResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingTopResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingTopResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Vertical padding as a raw int, sent to its own Java method.
            /// </summary>
            [Register ("setPaddingVertical", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingVertical(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingVertical.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setPaddingVerticalResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPaddingVerticalResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPaddingVerticalResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Converts a .NET string into a Java string before the call. This is the only setter
            /// here that creates its own JNI local reference from a plain .NET string.
            /// </summary>
            [Register ("setPreferenceName", "(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetPreferenceName(string value)
            {
                // JNIEnv.NewString creates a Java string as a local reference owned by this
                // method. It is made before the try, so the finally only ever deletes a reference
                // that was actually created.
                IntPtr value_ = JNIEnv.NewString(value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // Passes the raw local reference rather than a wrapper object, so there is no
                    // managed peer that needs KeepAlive.
                    __args [0] = new JniArgumentValue(value_);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setPreferenceName.(Ljava/lang/String;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                    // Deleting the local reference frees its slot right away, so repeated calls in
                    // one JNI frame do not build up local references.
                    JNIEnv.DeleteLocalRef(value_);
                }
            }

            /// <summary>
            /// The bool is sent as a JNI boolean, matching the Z in the signature.
            /// </summary>
            [Register ("setRtlSupports", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetRtlSupports(bool isRtlSupport)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(isRtlSupport);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setRtlSupports.(Z)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            [Register ("setShouldPassTouchEventToAnchor", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetShouldPassTouchEventToAnchor(bool value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Another bool setter. JniArgumentValue converts the bool to the JNI boolean
                // representation.
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setShouldPassTouchEventToAnchor.(Z)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// The count is forwarded as given. Zero or negative values are not checked here.
            /// </summary>
            [Register ("setShowCounts", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetShowCounts(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setShowCounts.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Two slots, filled in the order of the (II) signature: width first, then height.
            /// Swapping the assignments would silently swap the dimensions.
            /// </summary>
            [Register ("setSize", "(II)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetSize(Int32 width, Int32 height)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(width);
                __args[1] = new JniArgumentValue(height);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setSize.(II)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Same two-argument layout as SetSize, sent to the resource-based Java method.
            /// </summary>
            [Register ("setSizeResource", "(II)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetSizeResource(Int32 width, Int32 height)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(width);
                __args[1] = new JniArgumentValue(height);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setSizeResource.(II)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Accepts any ICharSequence, so styled Java text can be passed as well as plain
            /// strings.
            /// </summary>
            [Register ("setText", "(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetText(ICharSequence? value)
            {
                // ToLocalJniHandle produces a local reference for the sequence that this method
                // owns. It is created before the try so the finally can always delete it.
                var value_ = Android.Runtime.CharSequence.ToLocalJniHandle(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The local handle, not the managed object's own handle, is what Java
                    // receives.
                    __args[0] = new JniArgumentValue(value_);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setText.(Ljava/lang/CharSequence;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    // Deleting the local reference releases the JNI slot. KeepAlive then keeps the
                    // managed sequence reachable until after the call that used its converted
                    // handle.
                    JNIEnv.DeleteLocalRef(value_);
                    GC.KeepAlive(value);
                }

            }
            /// <summary>
            /// Convenience overload for .NET strings. It wraps the value in a temporary
            /// Java.Lang.String, forwards it through the ICharSequence overload, and disposes the
            /// wrapper afterward. A null string skips the wrapper and is passed on as null.
            /// </summary>
            public Builder SetText(string? value)
            {
                var __v = (value != null) ? new Java.Lang.String(value) : null;
                // The cast picks the ICharSequence overload explicitly, rather than leaving
                // overload resolution to the argument's static type.
                var __rsval = SetText((ICharSequence?)__v);
                // Disposing releases the temporary wrapper once the call has returned. The
                // null-conditional skips this step for a null input.
                __v?.Dispose();
                return __rsval;
            }

            /// <summary>
            /// Text color as a raw int. Its resource counterpart follows.
            /// </summary>
            [Register ("setTextColor", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetTextColor(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setTextColor.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// Resource form of SetTextColor. It is the same Int32 forwarding, sent to a different
            /// Java method.
            /// </summary>
            [Register ("setTextColorResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetTextColorResource(Int32 value)
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(value);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setTextColorResource.(I)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }

            /// <summary>
            /// TextForm is a Java-bound type, so its handle is read directly, as with Point and
            /// BalloonOverlayShape.
            /// </summary>
            [Register ("setTextForm", "(Lcom/telmelor/balloon/TextForm;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
            public unsafe Builder SetTextForm(TextForm? value)
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null form is sent as a Java null, and the finally keeps a non-null form
                    // alive until Java returns.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : value.Handle);
                    var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod("setTextForm.(Lcom/telmelor/balloon/TextForm;)Lcom/telmelor/balloon/Balloon$Builder;", this, __args);
                    return Java.Lang.Object.GetObject<Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                    GC.KeepAlive(value);
                }
            }
        }
    }
}
