/*
 * Exposes a Java fast-scroller class and its two nested callback interfaces, AnimationHelper and
 * ViewHelper, to .NET through JNI. The constructor builds the Java object from a container view, a
 * view helper, a padding rectangle, track and thumb drawables, a popup-style consumer and an
 * animation helper, and the two SetPadding overloads forward to Java setPadding by name and JNI
 * signature. Calls travel both ways: managed calls become JNI invocations on the Java peer, and
 * static n_ callbacks, located through the handler names in the Register attributes, turn Java
 * calls back into managed virtual or interface calls. The invoker classes wrap Java objects that
 * implement one of the interfaces without a managed implementation; each caches the object's
 * runtime class as a global reference and looks up each method ID on first use.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace ME.Quavizo.Android.Fastscroll {
	// Metadata.xml XPath class reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']"
	[global::Android.Runtime.Register ("me/quavizo/android/fastscroll/FastScroller", DoNotGenerateAcw=true)]
	public class FastScroller : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/constructor[@name='FastScroller' and count(parameter)=7 and parameter[1][@type='android.view.ViewGroup'] and parameter[2][@type='me.quavizo.android.fastscroll.FastScroller.ViewHelper'] and parameter[3][@type='android.graphics.Rect'] and parameter[4][@type='android.graphics.drawable.Drawable'] and parameter[5][@type='android.graphics.drawable.Drawable'] and parameter[6][@type='androidx.core.util.Consumer&lt;android.graphics.drawable.Drawable&gt;'] and parameter[7][@type='me.quavizo.android.fastscroll.FastScroller.AnimationHelper']]"
		[Register (".ctor", "(Landroid/view/ViewGroup;Lme/quavizo/android/fastscroll/FastScroller$ViewHelper;Landroid/graphics/Rect;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroidx/core/util/Consumer;Lme/quavizo/android/fastscroll/FastScroller$AnimationHelper;)V", "")]
		public unsafe FastScroller (global::Android.Views.ViewGroup view, global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper viewHelper, global::Android.Graphics.Rect padding, global::Android.Graphics.Drawables.Drawable trackDrawable, global::Android.Graphics.Drawables.Drawable thumbDrawable, global::AndroidX.Core.Util.IConsumer popupStyle, global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper animationHelper)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already bound to this wrapper, for
			// example when the runtime wraps an existing object, so creating a second Java object
			// here would orphan it.
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally ensures the KeepAlive calls run even if Java construction throws, so
			// the argument wrappers outlive every use of their raw handles.
			try {
				// The JNI constructor signature lists the seven parameter types in declaration
				// order and ends in V, because constructors return void in JNI.
				const string __id = "(Landroid/view/ViewGroup;Lme/quavizo/android/fastscroll/FastScroller$ViewHelper;Landroid/graphics/Rect;Landroid/graphics/drawable/Drawable;Landroid/graphics/drawable/Drawable;Landroidx/core/util/Consumer;Lme/quavizo/android/fastscroll/FastScroller$AnimationHelper;)V";

				// The seven argument slots are on the stack, so they exist only for this call and
				// must be filled in the same order as the signature in __id.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				// A null managed argument becomes IntPtr.Zero, which Java receives as null;
				// otherwise the wrapper's current JNI handle is passed, not a copy of the object.
				__args [0] = new JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				__args [1] = new JniArgumentValue ((viewHelper == null) ? IntPtr.Zero : ((global::Java.Lang.Object) viewHelper).Handle);
				__args [2] = new JniArgumentValue ((padding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) padding).Handle);
				__args [3] = new JniArgumentValue ((trackDrawable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) trackDrawable).Handle);
				__args [4] = new JniArgumentValue ((thumbDrawable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) thumbDrawable).Handle);
				__args [5] = new JniArgumentValue ((popupStyle == null) ? IntPtr.Zero : ((global::Java.Lang.Object) popupStyle).Handle);
				__args [6] = new JniArgumentValue ((animationHelper == null) ? IntPtr.Zero : ((global::Java.Lang.Object) animationHelper).Handle);
				// Passing the runtime type instead of typeof(FastScroller) lets a managed subclass
				// be created as its own Java peer type rather than as the plain base class.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				// TransferLocalRef hands the returned local reference to this wrapper, which keeps
				// its own reference from then on; the Handle check above depends on this being
				// set.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance gets the same signature and arguments as
				// StartCreateInstance and runs only after the handle is bound, so the two calls
				// must stay paired and in this order.
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				// Without these calls the garbage collector could finalize an argument wrapper
				// once its Handle had been read, releasing the Java reference while the
				// constructor still uses it.
				global::System.GC.KeepAlive (view);
				global::System.GC.KeepAlive (viewHelper);
				global::System.GC.KeepAlive (padding);
				global::System.GC.KeepAlive (trackDrawable);
				global::System.GC.KeepAlive (thumbDrawable);
				global::System.GC.KeepAlive (popupStyle);
				global::System.GC.KeepAlive (animationHelper);
			}
		}

		/// <summary>
		/// Caches the delegate that Java calls for setPadding(Rect) when a managed subclass
		/// overrides it; it stays null until the runtime first asks for the handler.
		/// </summary>
		static Delegate? cb_setPadding_Landroid_graphics_Rect_;
#pragma warning disable 0169
		/// <summary>
		/// The runtime finds this method by the name given in the Register attribute on
		/// SetPadding(Rect), so renaming it breaks overriding from managed code.
		/// </summary>
		static Delegate GetSetPadding_Landroid_graphics_Rect_Handler ()
		{
			// Created lazily and reused, so repeated registrations share one delegate and it is
			// not collected while Java may still call it.
			if (cb_setPadding_Landroid_graphics_Rect_ == null)
				cb_setPadding_Landroid_graphics_Rect_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPadding_Landroid_graphics_Rect_);
			return cb_setPadding_Landroid_graphics_Rect_;
		}

		/// <summary>
		/// Entry point for Java calls to setPadding(Rect) on an object with a managed peer: it
		/// turns raw handles into wrappers and dispatches to the virtual method.
		/// </summary>
		static void n_SetPadding_Landroid_graphics_Rect_ (IntPtr jnienv, IntPtr native__this, IntPtr native_padding)
		{
			// DoNotTransfer borrows the caller's reference rather than taking ownership, since the
			// Java caller still owns the references it passed in.
			var __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The null-forgiving operator only silences the compiler; a Java null padding still
			// reaches SetPadding as null.
			var padding = global::Java.Lang.Object.GetObject<global::Android.Graphics.Rect> (native_padding, JniHandleOwnership.DoNotTransfer)!;
			// Calling the virtual method sends the call to a managed override when one exists,
			// which is the point of the callback.
			__this.SetPadding (padding);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/method[@name='setPadding' and count(parameter)=1 and parameter[1][@type='android.graphics.Rect']]"
		[Register ("setPadding", "(Landroid/graphics/Rect;)V", "GetSetPadding_Landroid_graphics_Rect_Handler")]
		public virtual unsafe void SetPadding (global::Android.Graphics.Rect? padding)
		{
			// The try/finally keeps the Rect wrapper alive for the whole JNI call even if the Java
			// method throws.
			try {
				// A single stack slot matches the one Rect parameter in the
				// (Landroid/graphics/Rect;)V signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null padding is sent as a Java null; whether Java accepts that is decided by
				// the Java setPadding.
				__args [0] = new JniArgumentValue ((padding == null) ? IntPtr.Zero : ((global::Java.Lang.Object) padding).Handle);
				// The key joins the Java method name and JNI signature with a dot; the peer
				// members look up the method ID from it and handle virtual dispatch on this
				// instance.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPadding.(Landroid/graphics/Rect;)V", this, __args);
			} finally {
				// Keeps the padding wrapper reachable until after the call has used its raw
				// handle.
				global::System.GC.KeepAlive (padding);
			}
		}

		/// <summary>
		/// Cached delegate for the four-int setPadding overload, kept separate from the Rect
		/// overload because Java tells overloads apart by signature.
		/// </summary>
		static Delegate? cb_setPadding_IIII;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of SetPadding(int, int, int, int); the runtime calls it
		/// to bind the Java method to a managed override.
		/// </summary>
		static Delegate GetSetPadding_IIIIHandler ()
		{
			if (cb_setPadding_IIII == null)
				cb_setPadding_IIII = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIIII_V) n_SetPadding_IIII);
			return cb_setPadding_IIII;
		}

		/// <summary>
		/// Integers arrive as plain values, so only the instance handle needs converting before the
		/// call is dispatched.
		/// </summary>
		static void n_SetPadding_IIII (IntPtr jnienv, IntPtr native__this, int left, int top, int right, int bottom)
		{
			var __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches virtually so a subclass override of the four-int overload receives the
			// Java call.
			__this.SetPadding (left, top, right, bottom);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/method[@name='setPadding' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("setPadding", "(IIII)V", "GetSetPadding_IIIIHandler")]
		public virtual unsafe void SetPadding (int left, int top, int right, int bottom)
		{
			// No try/finally is needed here because int arguments carry no managed wrapper whose
			// handle could be released mid-call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [4];
			// The slot order must match (IIII)V; for SetPadding(8, 0, 8, 0) the slots hold 8, 0,
			// 8, 0 as left, top, right, bottom.
			__args [0] = new JniArgumentValue (left);
			__args [1] = new JniArgumentValue (top);
			__args [2] = new JniArgumentValue (right);
			__args [3] = new JniArgumentValue (bottom);
			// The signature string tells this overload apart from the Rect one; a wrong letter
			// count would make the method lookup fail at run time.
			_members.InstanceMethods.InvokeVirtualVoidMethod ("setPadding.(IIII)V", this, __args);
		}

		/// <summary>
		/// This constructor wraps an existing Java instance rather than creating one; the runtime
		/// uses it when Java hands over an object, and transfer says who owns the reference.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
		protected FastScroller (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// One peer-members object per class, keyed by the Java class name, serves every
		/// FastScroller wrapper and caches the method and constructor lookups used above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("me/quavizo/android/fastscroll/FastScroller", typeof (FastScroller));

		/// <summary>
		/// Exposes the Java class handle for other code in this assembly, read from the shared peer
		/// members rather than held separately.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning the shared _members routes this type's JNI lookups through the FastScroller
		/// class instead of a base class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members; }
		}

		/// <summary>
		/// The runtime compares an instance against this class to choose between virtual and
		/// non-virtual Java calls for a managed subclass.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The managed counterpart of ThresholdClass, so the runtime can tell whether the current
		/// object is exactly FastScroller or a subclass.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']"
		[Register ("me/quavizo/android/fastscroll/FastScroller$AnimationHelper", "", "ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker")]
		public interface IAnimationHelper : global::Android.Runtime.IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='isScrollbarAutoHideEnabled' and count(parameter)=0]"
			bool IsScrollbarAutoHideEnabled {
				// Maps to Java isScrollbarAutoHideEnabled with signature ()Z, a boolean result;
				// the handler reference names the invoker class that holds the callback.
				[Register ("isScrollbarAutoHideEnabled", "()Z", "GetIsScrollbarAutoHideEnabledHandler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
				get;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='getScrollbarAutoHideDelayMillis' and count(parameter)=0]"
			int ScrollbarAutoHideDelayMillis {
				// Maps to Java getScrollbarAutoHideDelayMillis with signature ()I, an int result,
				// read through the invoker when the implementer is a Java object.
				[Register ("getScrollbarAutoHideDelayMillis", "()I", "GetGetScrollbarAutoHideDelayMillisHandler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
				get;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='hidePopup' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
			[Register ("hidePopup", "(Landroid/view/View;)V", "GetHidePopup_Landroid_view_View_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void HidePopup (global::Android.Views.View? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='hideScrollbar' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.View']]"
			[Register ("hideScrollbar", "(Landroid/view/View;Landroid/view/View;)V", "GetHideScrollbar_Landroid_view_View_Landroid_view_View_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void HideScrollbar (global::Android.Views.View? p0, global::Android.Views.View? p1);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='showPopup' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
			[Register ("showPopup", "(Landroid/view/View;)V", "GetShowPopup_Landroid_view_View_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void ShowPopup (global::Android.Views.View? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.AnimationHelper']/method[@name='showScrollbar' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.View']]"
			[Register ("showScrollbar", "(Landroid/view/View;Landroid/view/View;)V", "GetShowScrollbar_Landroid_view_View_Landroid_view_View_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IAnimationHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void ShowScrollbar (global::Android.Views.View? p0, global::Android.Views.View? p1);

		}

		/// <summary>
		/// DoNotGenerateAcw stops a Java class being produced for the invoker, since it only wraps
		/// Java objects that already implement AnimationHelper.
		/// </summary>
		[global::Android.Runtime.Register ("me/quavizo/android/fastscroll/FastScroller$AnimationHelper", DoNotGenerateAcw=true)]
		internal class IAnimationHelperInvoker : global::Java.Lang.Object, IAnimationHelper {

			/// <summary>
			/// These peer members describe the interface type; the actual calls below go through
			/// the per-instance class_ref, not through this object.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("me/quavizo/android/fastscroll/FastScroller$AnimationHelper", typeof (IAnimationHelperInvoker));

			/// <summary>
			/// Global reference to the wrapped object's concrete Java class, set in the constructor
			/// and released in Dispose; zero means released or never set.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// The interface class handle, used by Validate to check a handle before the wrapper is
			/// built.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members; }
			}

			/// <summary>
			/// Uses the object's concrete class rather than the interface, because every method ID
			/// in this invoker is resolved against that class.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return class_ref; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns the existing managed peer for the handle when there is one, otherwise a
			/// wrapper through the registered invoker; transfer decides whether the handle is
			/// consumed.
			/// </summary>
			public static global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (handle, transfer);
			}

			/// <summary>
			/// Runs inside the base constructor call, so a handle that does not implement
			/// AnimationHelper is rejected before any wrapper state exists.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// The error message names the object's real Java class next to the expected
				// interface, which helps trace a wrong cast.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "me.quavizo.android.fastscroll.FastScroller.AnimationHelper"));
				return handle;
			}

			/// <summary>
			/// Releases the class global reference before base disposal, so it is freed whether
			/// disposal comes from Dispose or the finalizer.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				// The zero check plus the reset below make a second Dispose call harmless, with no
				// double delete of the global reference.
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate runs first, so the class lookup below only ever sees a handle known to
			/// implement the interface.
			/// </summary>
			public IAnimationHelperInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass returns a local reference, which is valid only for the current
				// JNI frame and cannot be stored in a field.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				// Promoting to a global reference keeps the class usable across calls and threads
				// for the life of this invoker.
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				// The local reference is no longer needed once the global one exists; deleting it
				// keeps the local reference table from filling up.
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java calls to isScrollbarAutoHideEnabled on a managed
			/// implementation of AnimationHelper.
			/// </summary>
			static Delegate? cb_isScrollbarAutoHideEnabled;
#pragma warning disable 0169
			/// <summary>
			/// Found through the handler name in the interface's Register attribute; builds the
			/// delegate once and then reuses it.
			/// </summary>
			static Delegate GetIsScrollbarAutoHideEnabledHandler ()
			{
				if (cb_isScrollbarAutoHideEnabled == null)
					cb_isScrollbarAutoHideEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsScrollbarAutoHideEnabled);
				return cb_isScrollbarAutoHideEnabled;
			}

			/// <summary>
			/// The return value is the managed implementation's answer, passed back to the Java
			/// caller as a JNI boolean.
			/// </summary>
			static bool n_IsScrollbarAutoHideEnabled (IntPtr jnienv, IntPtr native__this)
			{
				// Resolves the Java object to the managed class that implements the interface,
				// borrowing the reference without taking ownership.
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.IsScrollbarAutoHideEnabled;
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID cache; zero means it has not been looked up yet on this
			/// invoker's class.
			/// </summary>
			IntPtr id_isScrollbarAutoHideEnabled;
			public bool IsScrollbarAutoHideEnabled {
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
				get {
					// The lookup happens on the first read only, against class_ref, so each
					// invoker resolves it once for its own concrete class.
					if (id_isScrollbarAutoHideEnabled == IntPtr.Zero)
						id_isScrollbarAutoHideEnabled = JNIEnv.GetMethodID (class_ref, "isScrollbarAutoHideEnabled", "()Z");
					// Calls the Java method virtually on the wrapped object and returns its
					// boolean unchanged.
					return JNIEnv.CallBooleanMethod (Handle, id_isScrollbarAutoHideEnabled);
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to getScrollbarAutoHideDelayMillis on a managed
			/// implementer, created on first request.
			/// </summary>
			static Delegate? cb_getScrollbarAutoHideDelayMillis;
#pragma warning disable 0169
			static Delegate GetGetScrollbarAutoHideDelayMillisHandler ()
			{
				if (cb_getScrollbarAutoHideDelayMillis == null)
					cb_getScrollbarAutoHideDelayMillis = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScrollbarAutoHideDelayMillis);
				return cb_getScrollbarAutoHideDelayMillis;
			}

			/// <summary>
			/// Forwards the Java getter to the managed property and returns the int as is, with no
			/// range check here.
			/// </summary>
			static int n_GetScrollbarAutoHideDelayMillis (IntPtr jnienv, IntPtr native__this)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.ScrollbarAutoHideDelayMillis;
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for getScrollbarAutoHideDelayMillis, cached per instance after the first
			/// lookup.
			/// </summary>
			IntPtr id_getScrollbarAutoHideDelayMillis;
			public int ScrollbarAutoHideDelayMillis {
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
				get {
					if (id_getScrollbarAutoHideDelayMillis == IntPtr.Zero)
						id_getScrollbarAutoHideDelayMillis = JNIEnv.GetMethodID (class_ref, "getScrollbarAutoHideDelayMillis", "()I");
					// Returns the Java int unchanged; any meaning or limits of the value are set
					// by the Java implementation.
					return JNIEnv.CallIntMethod (Handle, id_getScrollbarAutoHideDelayMillis);
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to hidePopup(View) on a managed AnimationHelper
			/// implementation.
			/// </summary>
			static Delegate? cb_hidePopup_Landroid_view_View_;
#pragma warning disable 0169
			static Delegate GetHidePopup_Landroid_view_View_Handler ()
			{
				if (cb_hidePopup_Landroid_view_View_ == null)
					cb_hidePopup_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HidePopup_Landroid_view_View_);
				return cb_hidePopup_Landroid_view_View_;
			}

			/// <summary>
			/// Bridges a Java hidePopup call into the managed HidePopup, converting both the
			/// receiver and the View argument.
			/// </summary>
			static void n_HidePopup_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The View is borrowed with DoNotTransfer; a Java null arrives as null despite the
				// null-forgiving operator.
				global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.HidePopup (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for hidePopup(View), resolved lazily against this invoker's class.
			/// </summary>
			IntPtr id_hidePopup_Landroid_view_View_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void HidePopup (global::Android.Views.View? p0)
			{
				// First use resolves the (Landroid/view/View;)V method; later calls reuse the
				// cached ID.
				if (id_hidePopup_Landroid_view_View_ == IntPtr.Zero)
					id_hidePopup_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "hidePopup", "(Landroid/view/View;)V");
				// One JValue slot on the stack for the single View argument, valid only during
				// this call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Invokes hidePopup virtually on the wrapped Java object with the prepared
				// argument.
				JNIEnv.CallVoidMethod  (Handle, id_hidePopup_Landroid_view_View_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to hideScrollbar(View, View) on a managed
			/// implementation.
			/// </summary>
			static Delegate? cb_hideScrollbar_Landroid_view_View_Landroid_view_View_;
#pragma warning disable 0169
			static Delegate GetHideScrollbar_Landroid_view_View_Landroid_view_View_Handler ()
			{
				if (cb_hideScrollbar_Landroid_view_View_Landroid_view_View_ == null)
					cb_hideScrollbar_Landroid_view_View_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_HideScrollbar_Landroid_view_View_Landroid_view_View_);
				return cb_hideScrollbar_Landroid_view_View_Landroid_view_View_;
			}

			/// <summary>
			/// Converts both View handles separately and keeps their order, since the Java
			/// signature takes two Views in sequence.
			/// </summary>
			static void n_HideScrollbar_Landroid_view_View_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View p1 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				// Argument order is passed through unchanged: the first Java View becomes p0 and
				// the second p1.
				__this.HideScrollbar (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for the two-View hideScrollbar, cached per invoker instance.
			/// </summary>
			IntPtr id_hideScrollbar_Landroid_view_View_Landroid_view_View_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void HideScrollbar (global::Android.Views.View? p0, global::Android.Views.View? p1)
			{
				if (id_hideScrollbar_Landroid_view_View_Landroid_view_View_ == IntPtr.Zero)
					id_hideScrollbar_Landroid_view_View_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "hideScrollbar", "(Landroid/view/View;Landroid/view/View;)V");
				// Two stack slots, filled in the same order as the two View parameters in the
				// signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Calls hideScrollbar on the Java object; swapping the slots would swap the two
				// views the Java code receives.
				JNIEnv.CallVoidMethod  (Handle, id_hideScrollbar_Landroid_view_View_Landroid_view_View_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to showPopup(View) on a managed implementation, the
			/// counterpart of hidePopup.
			/// </summary>
			static Delegate? cb_showPopup_Landroid_view_View_;
#pragma warning disable 0169
			static Delegate GetShowPopup_Landroid_view_View_Handler ()
			{
				if (cb_showPopup_Landroid_view_View_ == null)
					cb_showPopup_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ShowPopup_Landroid_view_View_);
				return cb_showPopup_Landroid_view_View_;
			}

			/// <summary>
			/// Bridges Java showPopup into the managed ShowPopup, borrowing both references.
			/// </summary>
			static void n_ShowPopup_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.ShowPopup (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for showPopup(View), looked up on first call.
			/// </summary>
			IntPtr id_showPopup_Landroid_view_View_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void ShowPopup (global::Android.Views.View? p0)
			{
				// Resolved against the object's concrete class, so it reaches that class's
				// implementation of showPopup.
				if (id_showPopup_Landroid_view_View_ == IntPtr.Zero)
					id_showPopup_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "showPopup", "(Landroid/view/View;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Makes the virtual JNI call with the one View argument.
				JNIEnv.CallVoidMethod  (Handle, id_showPopup_Landroid_view_View_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to showScrollbar(View, View), mirroring
			/// hideScrollbar.
			/// </summary>
			static Delegate? cb_showScrollbar_Landroid_view_View_Landroid_view_View_;
#pragma warning disable 0169
			static Delegate GetShowScrollbar_Landroid_view_View_Landroid_view_View_Handler ()
			{
				if (cb_showScrollbar_Landroid_view_View_Landroid_view_View_ == null)
					cb_showScrollbar_Landroid_view_View_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_ShowScrollbar_Landroid_view_View_Landroid_view_View_);
				return cb_showScrollbar_Landroid_view_View_Landroid_view_View_;
			}

			/// <summary>
			/// Converts the receiver and both View handles, then dispatches to the managed
			/// ShowScrollbar.
			/// </summary>
			static void n_ShowScrollbar_Landroid_view_View_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				global::Android.Views.View p1 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p1, JniHandleOwnership.DoNotTransfer)!;
				__this.ShowScrollbar (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for the two-View showScrollbar, cached after the first lookup.
			/// </summary>
			IntPtr id_showScrollbar_Landroid_view_View_Landroid_view_View_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void ShowScrollbar (global::Android.Views.View? p0, global::Android.Views.View? p1)
			{
				if (id_showScrollbar_Landroid_view_View_Landroid_view_View_ == IntPtr.Zero)
					id_showScrollbar_Landroid_view_View_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "showScrollbar", "(Landroid/view/View;Landroid/view/View;)V");
				// Slots follow the signature order: p0 first, then p1.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Invokes showScrollbar on the wrapped Java object.
				JNIEnv.CallVoidMethod  (Handle, id_showScrollbar_Landroid_view_View_Landroid_view_View_, __args);
			}

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']"
		[Register ("me/quavizo/android/fastscroll/FastScroller$ViewHelper", "", "ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker")]
		public interface IViewHelper : global::Android.Runtime.IJavaObject, IDisposable, global::Java.Interop.IJavaPeerable {
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='getScrollOffset' and count(parameter)=0]"
			int ScrollOffset {
				// Maps to Java getScrollOffset, ()I; the handler name points at the ViewHelper
				// invoker's callback.
				[Register ("getScrollOffset", "()I", "GetGetScrollOffsetHandler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
				get;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='getScrollRange' and count(parameter)=0]"
			int ScrollRange {
				// Maps to Java getScrollRange, ()I, read the same way as ScrollOffset.
				[Register ("getScrollRange", "()I", "GetGetScrollRangeHandler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
				get;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='addOnPreDrawListener' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
			[Register ("addOnPreDrawListener", "(Ljava/lang/Runnable;)V", "GetAddOnPreDrawListener_Ljava_lang_Runnable_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void AddOnPreDrawListener (global::Java.Lang.IRunnable? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='addOnScrollChangedListener' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
			[Register ("addOnScrollChangedListener", "(Ljava/lang/Runnable;)V", "GetAddOnScrollChangedListener_Ljava_lang_Runnable_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void AddOnScrollChangedListener (global::Java.Lang.IRunnable? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='addOnTouchEventListener' and count(parameter)=1 and parameter[1][@type='me.quavizo.android.fastscroll.Predicate&lt;android.view.MotionEvent&gt;']]"
			[Register ("addOnTouchEventListener", "(Lme/quavizo/android/fastscroll/Predicate;)V", "GetAddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_Handler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void AddOnTouchEventListener (global::ME.Quavizo.Android.Fastscroll.IPredicate? p0);

			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='FastScroller']/interface[@name='FastScroller.ViewHelper']/method[@name='scrollTo' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("scrollTo", "(I)V", "GetScrollTo_IHandler:ME.Quavizo.Android.Fastscroll.FastScroller/IViewHelperInvoker, TalreRen.Binding.Android.FastScroll")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Interface.")]
			void ScrollTo (int p0);

		}

		/// <summary>
		/// No Java class is produced for this invoker; it only wraps existing Java objects that
		/// implement ViewHelper.
		/// </summary>
		[global::Android.Runtime.Register ("me/quavizo/android/fastscroll/FastScroller$ViewHelper", DoNotGenerateAcw=true)]
		internal class IViewHelperInvoker : global::Java.Lang.Object, IViewHelper {

			/// <summary>
			/// Peer members for the ViewHelper interface; its class handle is used only for
			/// validating handles.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("me/quavizo/android/fastscroll/FastScroller$ViewHelper", typeof (IViewHelperInvoker));

			/// <summary>
			/// Global reference to the wrapped object's concrete class, owned by this invoker and
			/// freed in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Interface class handle against which Validate checks incoming handles.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members; }
			}

			/// <summary>
			/// Method IDs in this invoker are resolved against class_ref, so the threshold is that
			/// concrete class.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return class_ref; }
			}

			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "JNI registration type.")]
			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Returns an existing managed peer for the handle or wraps it through this invoker;
			/// transfer decides whether the reference is consumed.
			/// </summary>
			public static global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper? GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor and throws InvalidCastException for handles that do
			/// not implement ViewHelper.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				// The check uses the interface class, so any Java class implementing ViewHelper
				// passes.
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "me.quavizo.android.fastscroll.FastScroller.ViewHelper"));
				return handle;
			}

			/// <summary>
			/// Frees the class global reference before base cleanup; safe to run more than once.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				// Zeroing the field marks the reference as released so a repeated Dispose skips
				// the delete.
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validation happens in the base call, so by the time the body runs Handle is known to
			/// implement ViewHelper.
			/// </summary>
			public IViewHelperInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference is promoted to a global one and then deleted, the same
				// three steps as in the AnimationHelper invoker.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for Java calls to getScrollOffset on a managed ViewHelper
			/// implementation.
			/// </summary>
			static Delegate? cb_getScrollOffset;
#pragma warning disable 0169
			static Delegate GetGetScrollOffsetHandler ()
			{
				if (cb_getScrollOffset == null)
					cb_getScrollOffset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScrollOffset);
				return cb_getScrollOffset;
			}

			/// <summary>
			/// Returns the managed ScrollOffset to the Java caller as a JNI int.
			/// </summary>
			static int n_GetScrollOffset (IntPtr jnienv, IntPtr native__this)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.ScrollOffset;
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for getScrollOffset, resolved once per invoker.
			/// </summary>
			IntPtr id_getScrollOffset;
			public int ScrollOffset {
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
				get {
					if (id_getScrollOffset == IntPtr.Zero)
						id_getScrollOffset = JNIEnv.GetMethodID (class_ref, "getScrollOffset", "()I");
					// Returns the Java int as is; this code does not clamp it.
					return JNIEnv.CallIntMethod (Handle, id_getScrollOffset);
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to getScrollRange on a managed implementer.
			/// </summary>
			static Delegate? cb_getScrollRange;
#pragma warning disable 0169
			static Delegate GetGetScrollRangeHandler ()
			{
				if (cb_getScrollRange == null)
					cb_getScrollRange = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScrollRange);
				return cb_getScrollRange;
			}

			/// <summary>
			/// Forwards to the managed ScrollRange and returns the result unchanged.
			/// </summary>
			static int n_GetScrollRange (IntPtr jnienv, IntPtr native__this)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.ScrollRange;
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for getScrollRange, cached after its first use.
			/// </summary>
			IntPtr id_getScrollRange;
			public int ScrollRange {
				[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
				get {
					if (id_getScrollRange == IntPtr.Zero)
						id_getScrollRange = JNIEnv.GetMethodID (class_ref, "getScrollRange", "()I");
					// Calls getScrollRange virtually and returns its int.
					return JNIEnv.CallIntMethod (Handle, id_getScrollRange);
				}
			}

			/// <summary>
			/// Cached delegate for Java calls to addOnPreDrawListener(Runnable) on a managed
			/// ViewHelper.
			/// </summary>
			static Delegate? cb_addOnPreDrawListener_Ljava_lang_Runnable_;
#pragma warning disable 0169
			static Delegate GetAddOnPreDrawListener_Ljava_lang_Runnable_Handler ()
			{
				if (cb_addOnPreDrawListener_Ljava_lang_Runnable_ == null)
					cb_addOnPreDrawListener_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddOnPreDrawListener_Ljava_lang_Runnable_);
				return cb_addOnPreDrawListener_Ljava_lang_Runnable_;
			}

			/// <summary>
			/// Converts the Runnable handle to a managed IRunnable and passes it to the managed
			/// AddOnPreDrawListener.
			/// </summary>
			static void n_AddOnPreDrawListener_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// DoNotTransfer leaves ownership with the Java caller; the managed side gets a
				// wrapper over a borrowed reference.
				global::Java.Lang.IRunnable p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.AddOnPreDrawListener (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for addOnPreDrawListener(Runnable), cached per instance.
			/// </summary>
			IntPtr id_addOnPreDrawListener_Ljava_lang_Runnable_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void AddOnPreDrawListener (global::Java.Lang.IRunnable? p0)
			{
				if (id_addOnPreDrawListener_Ljava_lang_Runnable_ == IntPtr.Zero)
					id_addOnPreDrawListener_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "addOnPreDrawListener", "(Ljava/lang/Runnable;)V");
				// One stack slot holds the Runnable argument for this call only.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Passes the listener to the wrapped Java object, which decides how and when to
				// run it.
				JNIEnv.CallVoidMethod  (Handle, id_addOnPreDrawListener_Ljava_lang_Runnable_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to addOnScrollChangedListener(Runnable) on a managed
			/// implementer.
			/// </summary>
			static Delegate? cb_addOnScrollChangedListener_Ljava_lang_Runnable_;
#pragma warning disable 0169
			static Delegate GetAddOnScrollChangedListener_Ljava_lang_Runnable_Handler ()
			{
				if (cb_addOnScrollChangedListener_Ljava_lang_Runnable_ == null)
					cb_addOnScrollChangedListener_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddOnScrollChangedListener_Ljava_lang_Runnable_);
				return cb_addOnScrollChangedListener_Ljava_lang_Runnable_;
			}

			/// <summary>
			/// Bridges the Java call to the managed AddOnScrollChangedListener, converting the
			/// Runnable the same way as for pre-draw listeners.
			/// </summary>
			static void n_AddOnScrollChangedListener_Ljava_lang_Runnable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Java.Lang.IRunnable p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.IRunnable> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.AddOnScrollChangedListener (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for addOnScrollChangedListener(Runnable), looked up on first call.
			/// </summary>
			IntPtr id_addOnScrollChangedListener_Ljava_lang_Runnable_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void AddOnScrollChangedListener (global::Java.Lang.IRunnable? p0)
			{
				if (id_addOnScrollChangedListener_Ljava_lang_Runnable_ == IntPtr.Zero)
					id_addOnScrollChangedListener_Ljava_lang_Runnable_ = JNIEnv.GetMethodID (class_ref, "addOnScrollChangedListener", "(Ljava/lang/Runnable;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Hands the Runnable to the Java implementation with a virtual call.
				JNIEnv.CallVoidMethod  (Handle, id_addOnScrollChangedListener_Ljava_lang_Runnable_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to addOnTouchEventListener with a Predicate argument.
			/// </summary>
			static Delegate? cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_;
#pragma warning disable 0169
			static Delegate GetAddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_Handler ()
			{
				if (cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ == null)
					cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_AddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_);
				return cb_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_;
			}

			/// <summary>
			/// Routes the Java call into the managed AddOnTouchEventListener with the predicate
			/// wrapped.
			/// </summary>
			static void n_AddOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// The JNI signature carries only the raw Predicate type, so the type argument of
				// MotionEvent does not appear in the managed parameter.
				global::ME.Quavizo.Android.Fastscroll.IPredicate p0 = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.IPredicate> (native_p0, JniHandleOwnership.DoNotTransfer)!;
				__this.AddOnTouchEventListener (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for addOnTouchEventListener, whose signature names the erased Predicate
			/// type.
			/// </summary>
			IntPtr id_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void AddOnTouchEventListener (global::ME.Quavizo.Android.Fastscroll.IPredicate? p0)
			{
				if (id_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ == IntPtr.Zero)
					id_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_ = JNIEnv.GetMethodID (class_ref, "addOnTouchEventListener", "(Lme/quavizo/android/fastscroll/Predicate;)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Passes the predicate to the wrapped Java object through a virtual call.
				JNIEnv.CallVoidMethod  (Handle, id_addOnTouchEventListener_Lme_quavizo_android_fastscroll_Predicate_, __args);
			}

			/// <summary>
			/// Cached delegate for Java calls to scrollTo(int) on a managed ViewHelper.
			/// </summary>
			static Delegate? cb_scrollTo_I;
#pragma warning disable 0169
			static Delegate GetScrollTo_IHandler ()
			{
				if (cb_scrollTo_I == null)
					cb_scrollTo_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_ScrollTo_I);
				return cb_scrollTo_I;
			}

			/// <summary>
			/// The int target arrives as a plain value, so only the receiver needs converting.
			/// </summary>
			static void n_ScrollTo_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.FastScroller.IViewHelper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.ScrollTo (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID for scrollTo(int), cached after the first lookup.
			/// </summary>
			IntPtr id_scrollTo_I;
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break the application.", Justification = "Reflection not U.")]
			public unsafe void ScrollTo (int p0)
			{
				// Resolved with the (I)V signature: one int in, no result.
				if (id_scrollTo_I == IntPtr.Zero)
					id_scrollTo_I = JNIEnv.GetMethodID (class_ref, "scrollTo", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Sends the int to the Java scrollTo without any range check on this side.
				JNIEnv.CallVoidMethod  (Handle, id_scrollTo_I, __args);
			}

		}
	}
}
