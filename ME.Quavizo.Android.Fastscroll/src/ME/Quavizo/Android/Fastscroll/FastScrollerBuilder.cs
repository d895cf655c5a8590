/*
 * Exposes a Java fast-scroller builder class to C# by forwarding each call over JNI to the Java
 * object this instance wraps. The public constructor creates that Java object from a ViewGroup
 * handle. Each setter packs its arguments into JNI values, calls the Java method found by name and
 * signature, and wraps any returned object reference as a managed peer. Build returns the wrapped
 * FastScroller. Every virtual method has a static delegate, a lazy handler getter and an n_
 * callback, which the runtime uses to route Java-side calls into managed overrides. All lookups
 * share the one static member table.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace ME.Quavizo.Android.Fastscroll
{
	/// <summary>
	/// DoNotGenerateAcw tells the build not to emit a Java wrapper class for this type, because the
	/// Java class named in the attribute is used directly.
	/// </summary>
	[Register ("me/quavizo/android/fastscroll/FastScrollerBuilder", DoNotGenerateAcw = true)]
	public class FastScrollerBuilder : global::Java.Lang.Object
	{
		/// <summary>
		/// Holds the Java class name and managed type, and caches method IDs looked up by name and
		/// signature; every constructor and method below goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("me/quavizo/android/fastscroll/FastScrollerBuilder", typeof (FastScrollerBuilder));

		/// <summary>
		/// Gives the raw handle of the Java class reference, for internal code that needs the class
		/// itself rather than an instance.
		/// </summary>
		internal static IntPtr class_ref
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets the Java.Lang.Object base class reach this type's member table, so its own JNI
		/// calls resolve against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get
			{
				return _members;
			}
		}

		/// <summary>
		/// Together with ThresholdType, tells the base class which Java class and managed type this
		/// binding maps to, so it can tell whether a call is reaching a managed subclass that
		/// overrides the method.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass
		{
			get
			{
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType
		{
			get
			{
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists, for example when
		/// GetObject meets a handle with no managed peer yet; transfer says whether this wrapper
		/// takes over the passed reference.
		/// </summary>
		protected FastScrollerBuilder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		/// <summary>
		/// The third attribute argument is empty, so no connector is named and Java-side
		/// construction does not route into a managed handler.
		/// </summary>
		[Register (".ctor", "(Landroid/view/ViewGroup;)V", "")]
		public unsafe FastScrollerBuilder(global::Android.Views.ViewGroup? view) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "(Landroid/view/ViewGroup;)V";
			// A handle is already attached when the runtime builds this object for a Java instance
			// that already exists; returning here avoids creating a second Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			try {
				// Stack-allocated argument buffer, valid only for the duration of this call,
				// holding the single ViewGroup argument.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view is passed to Java as a null reference (IntPtr.Zero) rather than
				// throwing here.
				__args [0] = new JniArgumentValue (view == null ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				// Passing the runtime type means a managed subclass is created as its own Java
				// class, not always as the base builder class.
				JniObjectReference __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// Takes over the local reference returned by the allocation step so the handle
				// stays valid after this frame returns.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor with the same signature and arguments; it must follow
				// SetHandle because it works on the handle just attached.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Keeps the managed view alive until the JNI calls have finished, so its handle
				// cannot be released while Java is still using it.
				GC.KeepAlive (view);
			}
		}

		/// <summary>
		/// Cached delegate for the Java-to-managed build callback, created on first request and
		/// then reused.
		/// </summary>
		static Delegate cb_build;
#pragma warning disable 0169
		/// <summary>
		/// Found by name through the Register attribute on Build rather than called directly, which
		/// is why the unused-member warning is turned off around it.
		/// </summary>
		static Delegate GetBuildHandler()
		{
			if (cb_build == null)
				cb_build = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_Build);
			return cb_build;
		}

		/// <summary>
		/// Runs when Java calls build on an object whose managed type overrides Build: it finds the
		/// managed peer without taking ownership of the incoming reference, then calls the virtual
		/// method.
		/// </summary>
		static IntPtr n_Build(IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed result is handed back to Java as a new local reference; a null result
			// becomes a null reference.
			return JNIEnv.ToLocalJniHandle( __this.Build ());
		}
#pragma warning restore 0169

		[Register ("build", "()Lme/quavizo/android/fastscroll/FastScroller;", "GetBuildHandler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScroller? Build()
		{
			const string __id = "build.()Lme/quavizo/android/fastscroll/FastScroller;";
			// Calls the Java method virtually, with null meaning no arguments; the returned local
			// reference is owned by the caller.
			JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// TransferLocalRef lets the wrapper take over and release that local reference; a null
			// handle gives a null result, and a handle that already has a managed peer may return
			// that existing peer.
			return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for the disableScrollbarAutoHide callback, built once by the getter
		/// below.
		/// </summary>
		static Delegate cb_disableScrollbarAutoHide;
#pragma warning disable 0169
		static Delegate GetDisableScrollbarAutoHideHandler()
		{
			if (cb_disableScrollbarAutoHide == null)
				cb_disableScrollbarAutoHide = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_V)n_DisableScrollbarAutoHide);
			return cb_disableScrollbarAutoHide;
		}

		/// <summary>
		/// Java-side entry point for the no-argument void method; it only forwards to the managed
		/// virtual, so an override there runs for calls made from Java.
		/// </summary>
		static void n_DisableScrollbarAutoHide(IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DisableScrollbarAutoHide ();
		}
#pragma warning restore 0169

		[Register ("disableScrollbarAutoHide", "()V", "GetDisableScrollbarAutoHideHandler")]
		public virtual unsafe void DisableScrollbarAutoHide()
		{
			const string __id = "disableScrollbarAutoHide.()V";
			// No arguments and no return value, so nothing is allocated and nothing is wrapped.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		/// <summary>
		/// Cached delegate for the setAnimationHelper callback; its long name encodes the Java
		/// parameter type so it stays distinct from other overloads.
		/// </summary>
		static Delegate cb_setAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_;
#pragma warning disable 0169
		static Delegate GetSetAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_Handler()
		{
			if (cb_setAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_ == null)
				cb_setAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_V)n_SetAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_);
			return cb_setAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_;
		}

		/// <summary>
		/// Converts both incoming handles to managed objects without taking ownership, since Java
		/// still owns those references, then calls the managed setter.
		/// </summary>
		static void n_SetAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_(IntPtr jnienv, IntPtr native__this, IntPtr native_animationHelper)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper? animationHelper = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper>(native_animationHelper, JniHandleOwnership.DoNotTransfer);
			__this.SetAnimationHelper (animationHelper);
		}
#pragma warning restore 0169

		[Register ("setAnimationHelper", "(Lme/quavizo/android/fastscroll/FastScroller$AnimationHelper;)V", "GetSetAnimationHelper_Lme_quavizo_android_fastscroll_FastScroller_AnimationHelper_Handler")]
		public virtual unsafe void SetAnimationHelper(global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper? animationHelper)
		{
			const string __id = "setAnimationHelper.(Lme/quavizo/android/fastscroll/FastScroller$AnimationHelper;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The interface value is cast to Java.Lang.Object to reach its handle, so an
				// implementation that does not derive from Java.Lang.Object throws
				// InvalidCastException here; null becomes a null reference.
				__args [0] = new JniArgumentValue (animationHelper == null ? IntPtr.Zero : ((global::Java.Lang.Object) animationHelper).Handle);
				// This setter returns void, unlike the other setters, which return a builder
				// reference.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the helper alive until Java has received the handle, since only the raw
				// pointer crosses into JNI.
				GC.KeepAlive (animationHelper);
			}
		}

		/// <summary>
		/// Cached delegate for the Rect overload of setPadding; the suffix in the name keeps it
		/// apart from the four-int overload.
		/// </summary>
		static Delegate cb_setPadding_Landroid_graphics_Rect_;
#pragma warning disable 0169
		static Delegate GetSetPadding_Landroid_graphics_Rect_Handler()
		{
			if (cb_setPadding_Landroid_graphics_Rect_ == null)
				cb_setPadding_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetPadding_Landroid_graphics_Rect_);
			return cb_setPadding_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Wraps the Rect handle as a managed Rect without owning it, calls the managed setter, and
		/// returns its result to Java as a fresh local reference.
		/// </summary>
		static IntPtr n_SetPadding_Landroid_graphics_Rect_(IntPtr jnienv, IntPtr native__this, IntPtr native_padding)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Rect? padding = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect>(native_padding, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetPadding (padding));
		}
#pragma warning restore 0169

		/// <summary>
		/// Overload chosen by argument type: a Rect goes to the Java method whose signature takes
		/// android/graphics/Rect.
		/// </summary>
		[Register ("setPadding", "(Landroid/graphics/Rect;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetPadding_Landroid_graphics_Rect_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetPadding(global::Android.Graphics.Rect? padding)
		{
			const string __id = "setPadding.(Landroid/graphics/Rect;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null padding is sent as a null Java reference; what Java does with null is up
				// to the Java method.
				__args [0] = new JniArgumentValue (padding == null ? IntPtr.Zero : ((global::Java.Lang.Object) padding).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// The builder reference Java returns is wrapped; if it is this same Java object,
				// the lookup may give back this existing managed instance.
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (padding);
			}
		}

		/// <summary>
		/// Cached delegate for the four-int overload; the IIII suffix mirrors the JNI signature of
		/// four int parameters.
		/// </summary>
		static Delegate cb_setPadding_IIII;
#pragma warning disable 0169
		static Delegate GetSetPadding_IIIIHandler()
		{
			if (cb_setPadding_IIII == null)
				cb_setPadding_IIII = JNINativeWrapper.CreateDelegate((_JniMarshal_PPIIII_L)n_SetPadding_IIII);
			return cb_setPadding_IIII;
		}

		/// <summary>
		/// The four ints arrive as plain values, so only the receiver needs converting before the
		/// managed overload is called.
		/// </summary>
		static IntPtr n_SetPadding_IIII(IntPtr jnienv, IntPtr native__this, int left, int top, int right, int bottom)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetPadding (left, top, right, bottom));
		}
#pragma warning restore 0169

		[Register ("setPadding", "(IIII)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetPadding_IIIIHandler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder SetPadding(int left, int top, int right, int bottom)
		{
			const string __id = "setPadding.(IIII)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			// Four stack slots, filled in the order of the JNI signature; swapping any two would
			// silently swap those sides, e.g. left=8, top=0 sent as left=0, top=8.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			__args [0] = new JniArgumentValue (left);
			__args [1] = new JniArgumentValue (top);
			__args [2] = new JniArgumentValue (right);
			__args [3] = new JniArgumentValue (bottom);
			// Ints are passed by value, so there are no handles to keep alive and no try/finally
			// is needed.
			JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for setPopupStyle, which takes an AndroidX Consumer.
		/// </summary>
		static Delegate cb_setPopupStyle_Landroidx_core_util_Consumer_;
#pragma warning disable 0169
		static Delegate GetSetPopupStyle_Landroidx_core_util_Consumer_Handler()
		{
			if (cb_setPopupStyle_Landroidx_core_util_Consumer_ == null)
				cb_setPopupStyle_Landroidx_core_util_Consumer_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetPopupStyle_Landroidx_core_util_Consumer_);
			return cb_setPopupStyle_Landroidx_core_util_Consumer_;
		}

		/// <summary>
		/// Wraps the Consumer handle as the managed IConsumer interface without taking ownership
		/// before calling the managed setter.
		/// </summary>
		static IntPtr n_SetPopupStyle_Landroidx_core_util_Consumer_(IntPtr jnienv, IntPtr native__this, IntPtr native_popupStyle)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::AndroidX.Core.Util.IConsumer? popupStyle = global::Java.Lang.Object.GetObject<global::AndroidX.Core.Util.IConsumer>(native_popupStyle, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetPopupStyle (popupStyle));
		}
#pragma warning restore 0169

		[Register ("setPopupStyle", "(Landroidx/core/util/Consumer;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetPopupStyle_Landroidx_core_util_Consumer_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetPopupStyle(global::AndroidX.Core.Util.IConsumer? popupStyle)
		{
			const string __id = "setPopupStyle.(Landroidx/core/util/Consumer;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// As with the other interface arguments, the cast needs a Java.Lang.Object
				// implementation and throws otherwise; null is passed as a null reference.
				__args [0] = new JniArgumentValue (popupStyle == null ? IntPtr.Zero : ((global::Java.Lang.Object) popupStyle).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the consumer alive until the Java call returns, since Java only has its
				// raw handle during the call.
				GC.KeepAlive (popupStyle);
			}
		}

		/// <summary>
		/// Cached delegate for setPopupTextProvider, built on first request.
		/// </summary>
		static Delegate cb_setPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_;
#pragma warning disable 0169
		static Delegate GetSetPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_Handler()
		{
			if (cb_setPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_ == null)
				cb_setPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_);
			return cb_setPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_;
		}

		/// <summary>
		/// Looks up the managed peers for the receiver and the provider, then forwards to the
		/// managed virtual so overrides apply to calls coming from Java.
		/// </summary>
		static IntPtr n_SetPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_(IntPtr jnienv, IntPtr native__this, IntPtr native_popupTextProvider)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::ME.Quavizo.Android.Fastscroll.IPopupTextProvider? popupTextProvider = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.IPopupTextProvider>(native_popupTextProvider, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetPopupTextProvider (popupTextProvider));
		}
#pragma warning restore 0169

		[Register ("setPopupTextProvider", "(Lme/quavizo/android/fastscroll/PopupTextProvider;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetPopupTextProvider_Lme_quavizo_android_fastscroll_PopupTextProvider_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetPopupTextProvider(global::ME.Quavizo.Android.Fastscroll.IPopupTextProvider? popupTextProvider)
		{
			const string __id = "setPopupTextProvider.(Lme/quavizo/android/fastscroll/PopupTextProvider;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The provider crosses as a handle, so it must be a Java.Lang.Object-based
				// implementation for the cast to succeed.
				__args [0] = new JniArgumentValue (popupTextProvider == null ? IntPtr.Zero : ((global::Java.Lang.Object) popupTextProvider).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Takes over the returned local reference and wraps it as a builder.
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (popupTextProvider);
			}
		}

		/// <summary>
		/// Cached delegate for setThumbDrawable.
		/// </summary>
		static Delegate cb_setThumbDrawable_Landroid_graphics_drawable_Drawable_;
#pragma warning disable 0169
		static Delegate GetSetThumbDrawable_Landroid_graphics_drawable_Drawable_Handler()
		{
			if (cb_setThumbDrawable_Landroid_graphics_drawable_Drawable_ == null)
				cb_setThumbDrawable_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetThumbDrawable_Landroid_graphics_drawable_Drawable_);
			return cb_setThumbDrawable_Landroid_graphics_drawable_Drawable_;
		}

		/// <summary>
		/// Wraps the Drawable handle without owning it and returns the managed result to Java as a
		/// local reference.
		/// </summary>
		static IntPtr n_SetThumbDrawable_Landroid_graphics_drawable_Drawable_(IntPtr jnienv, IntPtr native__this, IntPtr native_thumbDrawable)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable? thumbDrawable = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable>(native_thumbDrawable, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetThumbDrawable (thumbDrawable));
		}
#pragma warning restore 0169

		[Register ("setThumbDrawable", "(Landroid/graphics/drawable/Drawable;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetThumbDrawable_Landroid_graphics_drawable_Drawable_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetThumbDrawable(global::Android.Graphics.Drawables.Drawable? thumbDrawable)
		{
			const string __id = "setThumbDrawable.(Landroid/graphics/drawable/Drawable;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null drawable is passed to Java as a null reference and is not checked here.
				__args [0] = new JniArgumentValue (thumbDrawable == null ? IntPtr.Zero : ((global::Java.Lang.Object) thumbDrawable).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the drawable alive while Java holds only its raw handle.
				GC.KeepAlive (thumbDrawable);
			}
		}

		/// <summary>
		/// Cached delegate for setTrackDrawable; same shape as the thumb version, with a different
		/// Java method.
		/// </summary>
		static Delegate cb_setTrackDrawable_Landroid_graphics_drawable_Drawable_;
#pragma warning disable 0169
		static Delegate GetSetTrackDrawable_Landroid_graphics_drawable_Drawable_Handler()
		{
			if (cb_setTrackDrawable_Landroid_graphics_drawable_Drawable_ == null)
				cb_setTrackDrawable_Landroid_graphics_drawable_Drawable_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetTrackDrawable_Landroid_graphics_drawable_Drawable_);
			return cb_setTrackDrawable_Landroid_graphics_drawable_Drawable_;
		}

		/// <summary>
		/// Same conversion path as the thumb callback, but it calls SetTrackDrawable.
		/// </summary>
		static IntPtr n_SetTrackDrawable_Landroid_graphics_drawable_Drawable_(IntPtr jnienv, IntPtr native__this, IntPtr native_trackDrawable)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable? trackDrawable = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable>(native_trackDrawable, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetTrackDrawable (trackDrawable));
		}
#pragma warning restore 0169

		[Register ("setTrackDrawable", "(Landroid/graphics/drawable/Drawable;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetTrackDrawable_Landroid_graphics_drawable_Drawable_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetTrackDrawable(global::Android.Graphics.Drawables.Drawable? trackDrawable)
		{
			const string __id = "setTrackDrawable.(Landroid/graphics/drawable/Drawable;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The handle sent is the one for the Java Drawable object; its ownership stays
				// with the managed wrapper.
				__args [0] = new JniArgumentValue (trackDrawable == null ? IntPtr.Zero : ((global::Java.Lang.Object) trackDrawable).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the track drawable alive until the Java call has completed.
				GC.KeepAlive (trackDrawable);
			}
		}

		/// <summary>
		/// Cached delegate for setViewHelper, which takes the nested ViewHelper interface.
		/// </summary>
		static Delegate cb_setViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_;
#pragma warning disable 0169
		static Delegate GetSetViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_Handler()
		{
			if (cb_setViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_ == null)
				cb_setViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_SetViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_);
			return cb_setViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_;
		}

		/// <summary>
		/// Wraps the ViewHelper handle as the managed interface type, then calls the managed setter
		/// and returns its result as a local reference.
		/// </summary>
		static IntPtr n_SetViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_(IntPtr jnienv, IntPtr native__this, IntPtr native_viewHelper)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper? viewHelper = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper>(native_viewHelper, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.SetViewHelper (viewHelper));
		}
#pragma warning restore 0169

		[Register ("setViewHelper", "(Lme/quavizo/android/fastscroll/FastScroller$ViewHelper;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetSetViewHelper_Lme_quavizo_android_fastscroll_FastScroller_ViewHelper_Handler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? SetViewHelper(global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper? viewHelper)
		{
			const string __id = "setViewHelper.(Lme/quavizo/android/fastscroll/FastScroller$ViewHelper;)Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The nested interface type appears in the JNI signature as
				// FastScroller$ViewHelper; the value must still cast to Java.Lang.Object.
				__args [0] = new JniArgumentValue (viewHelper == null ? IntPtr.Zero : ((global::Java.Lang.Object) viewHelper).Handle);
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the view helper alive until the JNI call returns.
				GC.KeepAlive (viewHelper);
			}
		}

		/// <summary>
		/// Cached delegate for the no-argument useDefaultStyle callback.
		/// </summary>
		static Delegate cb_useDefaultStyle;
#pragma warning disable 0169
		static Delegate GetUseDefaultStyleHandler()
		{
			if (cb_useDefaultStyle == null)
				cb_useDefaultStyle = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_UseDefaultStyle);
			return cb_useDefaultStyle;
		}

		/// <summary>
		/// Finds the managed peer, calls the managed virtual, and returns the resulting builder to
		/// Java as a local reference.
		/// </summary>
		static IntPtr n_UseDefaultStyle(IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.UseDefaultStyle ());
		}
#pragma warning restore 0169

		[Register ("useDefaultStyle", "()Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetUseDefaultStyleHandler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? UseDefaultStyle()
		{
			const string __id = "useDefaultStyle.()Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			// With no arguments there is nothing to pin, so the call passes null and needs no
			// try/finally.
			JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for useMd2Style, created once on first request.
		/// </summary>
		static Delegate cb_useMd2Style;
#pragma warning disable 0169
		static Delegate GetUseMd2StyleHandler()
		{
			if (cb_useMd2Style == null)
				cb_useMd2Style = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_UseMd2Style);
			return cb_useMd2Style;
		}

		/// <summary>
		/// Java-side route into a managed override of UseMd2Style; it follows the same steps as the
		/// useDefaultStyle callback.
		/// </summary>
		static IntPtr n_UseMd2Style(IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle( __this.UseMd2Style ());
		}
#pragma warning restore 0169

		[Register ("useMd2Style", "()Lme/quavizo/android/fastscroll/FastScrollerBuilder;", "GetUseMd2StyleHandler")]
		public virtual unsafe global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder? UseMd2Style()
		{
			const string __id = "useMd2Style.()Lme/quavizo/android/fastscroll/FastScrollerBuilder;";
			// Looks up the method by its name-and-signature key and calls it virtually on this
			// builder's Java object.
			JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			// Wraps the returned reference, taking over the local ref; a null result from Java
			// comes back as null.
			return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScrollerBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}
}
