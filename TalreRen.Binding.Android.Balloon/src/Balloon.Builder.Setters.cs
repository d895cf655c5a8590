/*
 * Wraps setters of the Java class Balloon$Builder so managed code can configure it through JNI and
 * chain calls. Each method names the Java method by a fixed name-plus-signature string and packs
 * its one argument into a stack-allocated JNI argument slot. It invokes the method nonvirtually
 * through the class's shared _members table and wraps the returned Java reference back into a
 * managed Builder. Primitive arguments go across by value. Object arguments go across by handle
 * and are kept alive until the call finishes. Every setter returns the Builder that the Java side
 * hands back, or null when Java returns null.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon;

public sealed partial class Balloon : global::Java.Lang.Object, global::AndroidX.Lifecycle.IDefaultLifecycleObserver, global::Android.Runtime.IJavaObject
{
    public sealed partial class Builder : global::Java.Lang.Object
    {
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconWidth' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setIconWidth", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIconWidth (int value)
        {
            const string __id = "setIconWidth.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            // One slot is needed because the Java method takes exactly one parameter. stackalloc
            // puts the slot on this method's stack frame, so nothing goes on the managed heap and
            // the memory is gone when the method returns. Because of this, the pointer must not be
            // stored or used after the call.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // The C# int maps straight onto a 32-bit jint. The value goes across unchanged, and
            // the wrapper does no range or sign check, so negative or zero widths reach the Java
            // setter as given.
            __args [0] = new JniArgumentValue (value);
            // InvokeNonvirtualObjectMethod calls this class's Java implementation, skipping
            // virtual dispatch on the Java side, and yields a local reference to the returned
            // object. TransferLocalRef hands ownership of that local reference to GetObject, which
            // disposes of it after binding. A zero handle becomes a null result, which is why the
            // return type is nullable. When Java returns the same builder, GetObject can give back
            // the managed wrapper already registered for it.
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIconWidthResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setIconWidthResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIconWidthResource (int value)
        {
            // This has the same shape as SetIconWidth and the same descriptor, so only the Java
            // method name tells the two apart. The int goes across untouched, and any lookup or
            // validation of the number happens on the Java side.
            const string __id = "setIconWidthResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIncludeFontPadding' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIncludeFontPadding", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIncludeFontPadding (bool value)
        {
            // Z in the descriptor is the JNI code for a Java boolean. Calling the method with a
            // descriptor that does not match the Java declaration fails at method lookup, not at
            // compile time.
            const string __id = "setIncludeFontPadding.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // The C# bool is stored as a JNI jboolean, so true becomes 1 and false becomes 0 on
            // the Java side.
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIsAttachedInDecor' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIsAttachedInDecor", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIsAttachedInDecor (bool value)
        {
            // This is another boolean setter with the same call path. The flag is only forwarded
            // here, and its effect on how the balloon is shown depends on the Java builder.
            const string __id = "setIsAttachedInDecor.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIsComposableContent' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIsComposableContent", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIsComposableContent (bool value)
        {
            // This forwards one boolean to the Java setter. The managed side keeps no copy of the
            // flag, so reading it back has to go through Java.
            const string __id = "setIsComposableContent.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIsStatusBarVisible' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIsStatusBarVisible", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIsStatusBarVisible (bool value)
        {
            // This boolean setter takes the same single-slot path. Later calls overwrite earlier
            // ones only if the Java setter stores the value; nothing here keeps state.
            const string __id = "setIsStatusBarVisible.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIsVisibleArrow' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIsVisibleArrow", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIsVisibleArrow (bool value)
        {
            // The boolean is passed by value in a jboolean slot. Nothing on the managed side
            // depends on its value.
            const string __id = "setIsVisibleArrow.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setIsVisibleOverlay' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [global::Android.Runtime.Register ("setIsVisibleOverlay", "(Z)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetIsVisibleOverlay (bool value)
        {
            // This is the last plain boolean setter in the file. Like the others, it returns the
            // Java builder so calls can be chained.
            const string __id = "setIsVisibleOverlay.(Z)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setLayout' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
        [global::Android.Runtime.Register ("setLayout", "(Landroid/view/View;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetLayout (global::Android.Views.View? layout)
        {
            // This is one of three SetLayout overloads, and C# picks among them at compile time.
            // Because View derives from Java.Lang.Object, a View argument binds here rather than
            // to the Object overload. A literal null also binds here, because View? is the more
            // specific of the two reference parameters.
            const string __id = "setLayout.(Landroid/view/View;)Lcom/telmelor/balloon/Balloon$Builder;";
            // The try/finally makes sure the argument is kept alive even if the JNI call throws,
            // for example when a Java exception is raised and turned into a managed exception.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null layout is sent as a zero handle, which Java sees as null. Otherwise the
                // wrapper's existing Handle is borrowed, not duplicated, so this method creates no
                // reference it must free.
                __args [0] = new JniArgumentValue ((object) layout == null ? IntPtr.Zero : ((global::Java.Lang.Object) layout).Handle);
                // The result is held in a local so that the handle can be wrapped before the
                // finally block runs.
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The same rule applies as in the primitive setters: the returned local reference
                // passes to GetObject, and a zero handle yields null.
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // KeepAlive stops the garbage collector from finalizing the layout wrapper while
                // its borrowed handle is still in use by the JNI call. Without it, the wrapper
                // could be collected after its Handle was read, and its reference could be
                // released mid-call.
                global::System.GC.KeepAlive (layout);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setLayout' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setLayout", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetLayout (int layoutRes)
        {
            // The int overload sends the number as a jint with no check. SetLayout(0) therefore
            // binds here and passes zero to the Java method.
            const string __id = "setLayout.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (layoutRes);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setLayout' and count(parameter)=1 and parameter[1][@type='T']]"
        [global::Android.Runtime.Register ("setLayout", "(Landroidx/viewbinding/ViewBinding;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        [global::Java.Interop.JavaTypeParameters (new string [] {"T extends androidx.viewbinding.ViewBinding"})]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetLayout (global::Java.Lang.Object? binding)
        {
            // The Java method is generic in T, bounded by ViewBinding, and the descriptor shows
            // the erased type, ViewBinding. The C# parameter accepts any Java.Lang.Object, so the
            // caller must pass an object whose Java class implements ViewBinding to match that
            // descriptor. A View also derives from Java.Lang.Object, but it binds to the View
            // overload instead.
            const string __id = "setLayout.(Landroidx/viewbinding/ViewBinding;)Lcom/telmelor/balloon/Balloon$Builder;";
            // Unlike the View overload, this one makes a new local JNI reference from the wrapper,
            // and a null binding gives a zero handle. The new reference belongs to this method,
            // which is why it is freed in the finally block.
            IntPtr native_binding = JNIEnv.ToLocalJniHandle (binding);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The freshly created local reference is the handle that Java receives as the
                // binding argument.
                __args [0] = new JniArgumentValue (native_binding);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The returned builder reference is handed to GetObject just as in the other
                // overloads.
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // The local reference is deleted here because the JNI local reference table has a
                // fixed size. Deleting it in the finally block frees it even when the call throws,
                // so repeated calls do not fill the table.
                JNIEnv.DeleteLocalRef (native_binding);
                // KeepAlive is needed here too, because the managed binding wrapper must not be
                // finalized while the handle made from it is in use.
                global::System.GC.KeepAlive (binding);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setLifecycleObserver' and count(parameter)=1 and parameter[1][@type='androidx.lifecycle.LifecycleObserver']]"
        [global::Android.Runtime.Register ("setLifecycleObserver", "(Landroidx/lifecycle/LifecycleObserver;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetLifecycleObserver (global::AndroidX.Lifecycle.ILifecycleObserver? value)
        {
            // This setter takes an AndroidX lifecycle observer. The interface type is accepted,
            // but only an object that is also a Java.Lang.Object can supply a JNI handle.
            const string __id = "setLifecycleObserver.(Landroidx/lifecycle/LifecycleObserver;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The cast to Java.Lang.Object throws InvalidCastException for an observer that
                // implements the interface without deriving from Java.Lang.Object. Null skips the
                // cast and sends a zero handle.
                __args [0] = new JniArgumentValue ((object) value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // This keeps the observer wrapper alive until after the Java setter returns. Once
                // the setter returns, whether Java keeps the observer is decided on the Java side.
                global::System.GC.KeepAlive (value);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setLifecycleOwner' and count(parameter)=1 and parameter[1][@type='androidx.lifecycle.LifecycleOwner']]"
        [global::Android.Runtime.Register ("setLifecycleOwner", "(Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetLifecycleOwner (global::AndroidX.Lifecycle.ILifecycleOwner? value)
        {
            // A lifecycle owner is sent the same way as the observer, by borrowing the wrapper's
            // handle with no new reference.
            const string __id = "setLifecycleOwner.(Landroidx/lifecycle/LifecycleOwner;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The same casting rule holds: a non-null owner must derive from Java.Lang.Object
                // or the cast throws before any JNI call is made.
                __args [0] = new JniArgumentValue ((object) value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // This keeps the owner's wrapper alive until the call has finished with its
                // handle.
                global::System.GC.KeepAlive (value);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMargin' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMargin", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMargin (int value)
        {
            // This starts the margin setters. The single-int ones here share the primitive path:
            // one jint slot, a nonvirtual call and a wrapped return.
            const string __id = "setMargin.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            // Chaining works only if the Java setter returns a builder. If it returns null, the
            // next chained call fails with a NullReferenceException in C#.
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginBottom' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginBottom", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginBottom (int value)
        {
            // The bottom margin int is forwarded as is, and any negative value is left for Java to
            // accept or reject.
            const string __id = "setMarginBottom.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginBottomResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginBottomResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginBottomResource (int value)
        {
            // This Resource variant has the same descriptor as SetMarginBottom, so only the method
            // name in the id selects the Java method.
            const string __id = "setMarginBottomResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginHorizontal' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginHorizontal", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginHorizontal (int value)
        {
            // The horizontal margin goes across as one jint. Whether it overrides left and right
            // margins set earlier depends on the order of calls and on the Java builder.
            const string __id = "setMarginHorizontal.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginHorizontalResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginHorizontalResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginHorizontalResource (int value)
        {
            // This has the same descriptor as SetMarginHorizontal. Mixing up the two names would
            // call the other Java method without any error.
            const string __id = "setMarginHorizontalResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginLeft' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginLeft", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginLeft (int value)
        {
            // The left margin is forwarded unchanged in a single jint slot.
            const string __id = "setMarginLeft.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginLeftResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginLeftResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginLeftResource (int value)
        {
            // Only the method name in the id separates this from SetMarginLeft, because both take
            // (I).
            const string __id = "setMarginLeftResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginResource (int value)
        {
            // This is the Resource form of SetMargin, with an unchanged int and the same return
            // handling.
            const string __id = "setMarginResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginRight' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginRight", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginRight (int value)
        {
            // The right margin is forwarded as a jint with no managed-side processing.
            const string __id = "setMarginRight.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginRightResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginRightResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginRightResource (int value)
        {
            // This pairs with SetMarginRight under the same (I) descriptor, and the two are chosen
            // by name alone.
            const string __id = "setMarginRightResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginTop' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginTop", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginTop (int value)
        {
            // The top margin goes across in one stack slot and is discarded when the method
            // returns.
            const string __id = "setMarginTop.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginTopResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginTopResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginTopResource (int value)
        {
            // This is the Resource form of SetMarginTop and takes the same single-int path.
            const string __id = "setMarginTopResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginVertical' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginVertical", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginVertical (int value)
        {
            // The vertical margin int is passed through. As with the horizontal form, how it
            // interacts with the top and bottom values is decided in Java.
            const string __id = "setMarginVertical.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMarginVerticalResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMarginVerticalResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMarginVerticalResource (int value)
        {
            // This is the Resource form of SetMarginVertical, with an identical descriptor, so the
            // method name is what matters.
            const string __id = "setMarginVerticalResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMaxWidth' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMaxWidth", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMaxWidth (int value)
        {
            // The maximum width is sent as an int. The wrapper does not compare it with any
            // minimum width set through SetMinWidth.
            const string __id = "setMaxWidth.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMaxWidthRatio' and count(parameter)=1 and parameter[1][@type='float']]"
        [global::Android.Runtime.Register ("setMaxWidthRatio", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMaxWidthRatio (float value)
        {
            // F in the descriptor is a Java float, and the C# float maps onto a 32-bit jfloat. No
            // clamping happens here, so a value such as 1.5f or NaN reaches Java unchanged.
            const string __id = "setMaxWidthRatio.(F)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // Picking the float constructor of JniArgumentValue matters: if an int were passed
            // here, the argument would be stored as the wrong JNI type for an (F) method.
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMaxWidthResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMaxWidthResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMaxWidthResource (int value)
        {
            // This is the Resource form of the maximum width setter and follows the (I) pattern of
            // the other int setters.
            const string __id = "setMaxWidthResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMeasuredWidth' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMeasuredWidth", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMeasuredWidth (int value)
        {
            // The measured width is another int sent by value. The builder's measuring code runs
            // in Java, not in this wrapper.
            const string __id = "setMeasuredWidth.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMinWidth' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMinWidth", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMinWidth (int value)
        {
            // The minimum width is forwarded as an int. Because no check is made against the
            // maximum, an inverted pair passes through untouched.
            const string __id = "setMinWidth.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMinWidthRatio' and count(parameter)=1 and parameter[1][@type='float']]"
        [global::Android.Runtime.Register ("setMinWidthRatio", "(F)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMinWidthRatio (float value)
        {
            // The ratio is passed as a jfloat in the same way as SetMaxWidthRatio, with no range
            // check on the managed side.
            const string __id = "setMinWidthRatio.(F)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMinWidthResource' and count(parameter)=1 and parameter[1][@type='int']]"
        [global::Android.Runtime.Register ("setMinWidthResource", "(I)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMinWidthResource (int value)
        {
            // This is the Resource form of the minimum width setter, with the same descriptor as
            // SetMinWidth and a different method name.
            const string __id = "setMinWidthResource.(I)Lcom/telmelor/balloon/Balloon$Builder;";
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (value);
            return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (_members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setMovementMethod' and count(parameter)=1 and parameter[1][@type='android.text.method.MovementMethod']]"
        [global::Android.Runtime.Register ("setMovementMethod", "(Landroid/text/method/MovementMethod;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetMovementMethod (global::Android.Text.Method.IMovementMethod? value)
        {
            // The movement method is an Android text interface, passed by borrowing the handle of
            // the object behind it.
            const string __id = "setMovementMethod.(Landroid/text/method/MovementMethod;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // Null becomes a zero handle. A non-null value must derive from Java.Lang.Object,
                // or the cast throws before Java is called.
                __args [0] = new JniArgumentValue ((object) value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // KeepAlive covers the whole JNI call, so the handle stays valid even if the
                // caller drops its last reference right after passing the value.
                global::System.GC.KeepAlive (value);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setOnBalloonClickListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonClickListener']]"
        [global::Android.Runtime.Register ("setOnBalloonClickListener", "(Lcom/telmelor/balloon/OnBalloonClickListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetOnBalloonClickListener (global::Com.Telmelor.Balloon.IOnBalloonClickListener? value)
        {
            // This registers a click listener with the Java builder. Java can only call back into
            // a managed listener if it has a Java peer.
            const string __id = "setOnBalloonClickListener.(Lcom/telmelor/balloon/OnBalloonClickListener;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The inner cast requires the listener to derive from Java.Lang.Object. A plain C#
                // class implementing only the interface throws InvalidCastException here, and null
                // clears the listener by sending a zero handle.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) (global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // This keeps the listener wrapper alive until the call returns. Keeping the
                // listener alive later, while Java may call it, depends on the Java builder's own
                // reference.
                global::System.GC.KeepAlive (value);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setOnBalloonDismissListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonDismissListener']]"
        [global::Android.Runtime.Register ("setOnBalloonDismissListener", "(Lcom/telmelor/balloon/OnBalloonDismissListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetOnBalloonDismissListener (global::Com.Telmelor.Balloon.IOnBalloonDismissListener? value)
        {
            // The dismiss listener setter follows the click listener exactly: same null handling,
            // same cast rule and same lifetime guard.
            const string __id = "setOnBalloonDismissListener.(Lcom/telmelor/balloon/OnBalloonDismissListener;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null listener is sent as a Java null. Otherwise the handle is borrowed from
                // the listener's Java.Lang.Object base.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) (global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (value);
            }
        }
        
        // Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='Balloon.Builder']/method[@name='setOnBalloonInitializedListener' and count(parameter)=1 and parameter[1][@type='com.telmelor.balloon.OnBalloonInitializedListener']]"
        [global::Android.Runtime.Register ("setOnBalloonInitializedListener", "(Lcom/telmelor/balloon/OnBalloonInitializedListener;)Lcom/telmelor/balloon/Balloon$Builder;", "")]
        public unsafe global::Com.Telmelor.Balloon.Balloon.Builder? SetOnBalloonInitializedListener (global::Com.Telmelor.Balloon.IOnBalloonInitializedListener? value)
        {
            // This is the last setter and registers the initialized listener through the same
            // object-argument path as the other listeners.
            const string __id = "setOnBalloonInitializedListener.(Lcom/telmelor/balloon/OnBalloonInitializedListener;)Lcom/telmelor/balloon/Balloon$Builder;";
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // This uses the same conversion as the other listener setters: null gives a zero
                // handle, and a non-Java.Lang.Object listener fails at the cast.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) (global::Java.Lang.Object) value).Handle);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The returned builder is wrapped as in every setter here, so this call can also
                // be chained.
                return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Balloon.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // This keeps the listener's wrapper reachable until the JNI call has finished with
                // its handle.
                global::System.GC.KeepAlive (value);
            }
        }
    }
}
