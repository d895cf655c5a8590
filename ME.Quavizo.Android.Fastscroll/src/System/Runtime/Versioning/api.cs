/*
 * Exposes a Java fast-scroll library's BuildConfig and DefaultAnimationHelper classes to .NET
 * through the Android JNI peer machinery. Each class keeps one static JniPeerMembers table, built
 * from its Java class name. Constructors use that table to create the Java object and attach its
 * handle, and properties and methods use it to invoke Java methods by name and signature.
 * DefaultAnimationHelper also takes calls in the other direction: each Register attribute names a
 * handler that lazily builds a cached delegate around a static n_ method, which finds the managed
 * peer for the incoming Java handle and calls its virtual member, so managed overrides take
 * effect. A local SupportedOSPlatformAttribute lets platform annotations compile.
 */
using System;
using System.Runtime.Versioning;
using Android.Runtime;

namespace System.Runtime.Versioning {
	/// <summary>
	/// Because of the Conditional attribute, any use of this attribute is kept in metadata only
	/// when the NEVER symbol is defined; otherwise the annotation compiles but leaves nothing
	/// behind. AllowMultiple lets one target list several platforms.
	/// </summary>
	[System.Diagnostics.ConditionalAttribute ("NEVER")]
	[System.AttributeUsageAttribute (System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Constructor | System.AttributeTargets.Event | System.AttributeTargets.Method | System.AttributeTargets.Module | System.AttributeTargets.Property | System.AttributeTargets.Struct, AllowMultiple = true, Inherited = false)]
	internal sealed class SupportedOSPlatformAttribute : System.Attribute {
		/// <summary>
		/// The platform name is accepted and dropped, so the attribute carries no state.
		/// </summary>
		public SupportedOSPlatformAttribute (string platformName) { }
	}
}
namespace ME.Quavizo.Android.Fastscroll {

	// Metadata.xml XPath class reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("me/quavizo/android/fastscroll/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		// Metadata.xml XPath field reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		// Metadata.xml XPath field reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[global::Android.Runtime.Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "me.quavizo.android.fastscroll";

		
		// Metadata.xml XPath field reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']"
		internal static new IntPtr class_ref {
			// Hides the base class_ref and returns the JNI class handle resolved by the shared
			// _members table, so callers get the handle of this exact Java class.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the static table lets the inherited Java.Lang.Object helpers resolve members
		/// against this Java class rather than a base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The threshold class handle and managed type come from the same table, so both describe
		/// this binding level of the hierarchy.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// One table per type, created with the type initializer and shared by all instances; the
		/// Java class name here must match the one in the Register attribute.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =new global::Android.Runtime.XAPeerMembers ("me/quavizo/android/fastscroll/BuildConfig", typeof (global::ME.Quavizo.Android.Fastscroll.BuildConfig));

		/// <summary>
		/// Wraps an existing Java reference; transfer decides whether the wrapper takes over that
		/// reference or only borrows it.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and is bound to this wrapper,
			// so creating another one is skipped.
			if (base.Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than the declared class lets creation account for a managed
			// subclass of this binding.
			global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// Taking over the local reference here, between the start and finish steps, binds the
			// managed peer before creation completes, and the wrapper becomes responsible for that
			// reference.
			base.SetHandle (peerReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			// The finish step must use the same "()V" signature as the start step, or the two
			// halves would refer to different constructors.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}

	// Metadata.xml XPath class reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']"
	[global::Android.Runtime.Register ("me/quavizo/android/fastscroll/DefaultAnimationHelper", DoNotGenerateAcw=true)]
	public class DefaultAnimationHelper : global::Java.Lang.Object, global::ME.Quavizo.Android.Fastscroll.FastScroller.IAnimationHelper {
		
		// Metadata.xml XPath field reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']"
		internal static new IntPtr class_ref {
			// Same lookup as BuildConfig.class_ref, but against the DefaultAnimationHelper Java
			// class.
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Shared static table; every property and method below calls Java through it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle for this binding level; the next property gives the
		/// matching managed type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Keyed to the Java class named in the Register attribute; all JNI method lookups in this
		/// class go through this one instance.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members =new global::Android.Runtime.XAPeerMembers ("me/quavizo/android/fastscroll/DefaultAnimationHelper", typeof (global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper));

		/// <summary>
		/// Used when a Java reference already exists and only needs a managed wrapper; protected so
		/// that subclasses can chain to it.
		/// </summary>
		protected DefaultAnimationHelper (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/constructor[@name='DefaultAnimationHelper' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register (".ctor", "(Landroid/view/View;)V", "")]
		public unsafe DefaultAnimationHelper (global::Android.Views.View view) : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already attached, the Java object exists and constructing a second
			// one is skipped.
			if (base.Handle != IntPtr.Zero)
				return;

			try {
				// A single stack-allocated argument slot matches the one View parameter of the
				// "(Landroid/view/View;)V" constructor.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null view is passed to Java as a zero handle rather than dereferenced.
				__args [0] = new global::Java.Interop.JniArgumentValue ((view == null) ? IntPtr.Zero : ((global::Java.Lang.Object) view).Handle);
				// The runtime type is passed so that a managed subclass is created correctly; the
				// argument array is reused for the finish step.
				global::Java.Interop.JniObjectReference peerReference = _members.InstanceMethods.StartCreateInstance ("(Landroid/view/View;)V", this.GetType (), __args);
				base.SetHandle (peerReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/view/View;)V", this, __args);
			} finally {
				// Keeps the view reachable until the JNI calls have finished with its handle, even
				// if construction throws.
				global::System.GC.KeepAlive (view);
			}
		}

		/// <summary>
		/// Cached callback for Java-to-managed calls of isScrollbarAutoHideEnabled; it stays null
		/// until the handler is first requested.
		/// </summary>
		static Delegate cb_isScrollbarAutoHideEnabled;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on IsScrollbarAutoHideEnabled names this method. It builds the
		/// delegate once and then returns the same instance on later calls.
		/// </summary>
		static Delegate GetIsScrollbarAutoHideEnabledHandler ()
		{
			if (cb_isScrollbarAutoHideEnabled == null)
				cb_isScrollbarAutoHideEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsScrollbarAutoHideEnabled);
			return cb_isScrollbarAutoHideEnabled;
		}

		/// <summary>
		/// Entry point for Java. It looks up the managed object for the Java this without taking
		/// over the reference, then reads the virtual property so a managed override answers.
		/// </summary>
		static bool n_IsScrollbarAutoHideEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.IsScrollbarAutoHideEnabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter invokes the Java method virtually on this instance and returns its boolean
		/// unchanged.
		/// </summary>
		public virtual unsafe bool IsScrollbarAutoHideEnabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='isScrollbarAutoHideEnabled' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isScrollbarAutoHideEnabled", "()Z", "GetIsScrollbarAutoHideEnabledHandler")]
			get {
				// The id joins the Java method name with its JNI signature; "()Z" means no
				// arguments and a boolean result.
				const string __id = "isScrollbarAutoHideEnabled.()Z";
				try {
					// No arguments are needed, so null is passed in place of an argument array.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback for Java calls of getScrollbarAutoHideDelayMillis; it is filled on first
		/// request.
		/// </summary>
		static Delegate cb_getScrollbarAutoHideDelayMillis;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetScrollbarAutoHideDelayMillis and reuses the result.
		/// </summary>
		static Delegate GetGetScrollbarAutoHideDelayMillisHandler ()
		{
			if (cb_getScrollbarAutoHideDelayMillis == null)
				cb_getScrollbarAutoHideDelayMillis = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScrollbarAutoHideDelayMillis);
			return cb_getScrollbarAutoHideDelayMillis;
		}

		/// <summary>
		/// Resolves the managed peer from the Java handle and returns the virtual property, so a
		/// subclass value is what Java receives.
		/// </summary>
		static int n_GetScrollbarAutoHideDelayMillis (IntPtr jnienv, IntPtr native__this)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.ScrollbarAutoHideDelayMillis;
		}
#pragma warning restore 0169

		/// <summary>
		/// The value is the int from the Java method, returned as is, with no unit conversion or
		/// range check here.
		/// </summary>
		public virtual unsafe int ScrollbarAutoHideDelayMillis {
			// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='getScrollbarAutoHideDelayMillis' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getScrollbarAutoHideDelayMillis", "()I", "GetGetScrollbarAutoHideDelayMillisHandler")]
			get {
				// "()I" marks a method with no parameters that returns a 32-bit int.
				const string __id = "getScrollbarAutoHideDelayMillis.()I";
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback for Java calls of hidePopup(View).
		/// </summary>
		static Delegate cb_hidePopup_Landroid_view_View_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the hidePopup delegate on first request and then reuses it.
		/// </summary>
		static Delegate GetHidePopup_Landroid_view_View_Handler ()
		{
			if (cb_hidePopup_Landroid_view_View_ == null)
				cb_hidePopup_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_HidePopup_Landroid_view_View_);
			return cb_hidePopup_Landroid_view_View_;
		}

		/// <summary>
		/// Receives the receiver handle and one View handle from Java. Both are turned into managed
		/// objects without taking ownership before the virtual HidePopup runs.
		/// </summary>
		static void n_HidePopup_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_popupView)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The popup handle is wrapped as a managed View; the wrapper only borrows the Java
			// reference.
			global::Android.Views.View popupView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_popupView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.HidePopup (popupView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='hidePopup' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("hidePopup", "(Landroid/view/View;)V", "GetHidePopup_Landroid_view_View_Handler")]
		public virtual unsafe void HidePopup (global::Android.Views.View popupView)
		{
			// The id pairs hidePopup with its one-View, void-returning signature.
			const string __id = "hidePopup.(Landroid/view/View;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null popupView becomes a zero handle, so Java receives null.
				__args [0] = new global::Java.Interop.JniArgumentValue ((popupView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) popupView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps popupView alive until the Java call has returned, because only its raw
				// handle was placed in the argument slot.
				global::System.GC.KeepAlive (popupView);
			}
		}

		/// <summary>
		/// Cached callback for Java calls of hideScrollbar(View, View).
		/// </summary>
		static Delegate cb_hideScrollbar_Landroid_view_View_Landroid_view_View_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the two-View delegate named in HideScrollbar's Register
		/// attribute.
		/// </summary>
		static Delegate GetHideScrollbar_Landroid_view_View_Landroid_view_View_Handler ()
		{
			if (cb_hideScrollbar_Landroid_view_View_Landroid_view_View_ == null)
				cb_hideScrollbar_Landroid_view_View_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_HideScrollbar_Landroid_view_View_Landroid_view_View_);
			return cb_hideScrollbar_Landroid_view_View_Landroid_view_View_;
		}

		/// <summary>
		/// Java passes the track handle first and the thumb handle second; they are forwarded to
		/// HideScrollbar in that same order.
		/// </summary>
		static void n_HideScrollbar_Landroid_view_View_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_trackView, IntPtr native_thumbView)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View trackView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_trackView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View thumbView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_thumbView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.HideScrollbar (trackView, thumbView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='hideScrollbar' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.View']]"
		[global::Android.Runtime.Register ("hideScrollbar", "(Landroid/view/View;Landroid/view/View;)V", "GetHideScrollbar_Landroid_view_View_Landroid_view_View_Handler")]
		public virtual unsafe void HideScrollbar (global::Android.Views.View trackView, global::Android.Views.View thumbView)
		{
			const string __id = "hideScrollbar.(Landroid/view/View;Landroid/view/View;)V";
			try {
				// Two slots, one for each View in the signature.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// Slot 0 is trackView and slot 1 is thumbView, matching the parameter order of the
				// Java signature; swapping them would swap the views on the Java side.
				__args [0] = new global::Java.Interop.JniArgumentValue ((trackView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) trackView).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((thumbView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) thumbView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both views are kept alive until the call ends, since the arguments hold only
				// their handles.
				global::System.GC.KeepAlive (trackView);
				global::System.GC.KeepAlive (thumbView);
			}
		}

		/// <summary>
		/// Cached callback for Java calls of setScrollbarAutoHideEnabled(boolean).
		/// </summary>
		static Delegate cb_setScrollbarAutoHideEnabled_Z;
#pragma warning disable 0169
		/// <summary>
		/// Builds the boolean-setter delegate on first use and then returns the cached one.
		/// </summary>
		static Delegate GetSetScrollbarAutoHideEnabled_ZHandler ()
		{
			if (cb_setScrollbarAutoHideEnabled_Z == null)
				cb_setScrollbarAutoHideEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetScrollbarAutoHideEnabled_Z);
			return cb_setScrollbarAutoHideEnabled_Z;
		}

		/// <summary>
		/// The boolean arrives already as a managed bool and is handed straight to the virtual
		/// setter.
		/// </summary>
		static void n_SetScrollbarAutoHideEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetScrollbarAutoHideEnabled (enabled);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='setScrollbarAutoHideEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[global::Android.Runtime.Register ("setScrollbarAutoHideEnabled", "(Z)V", "GetSetScrollbarAutoHideEnabled_ZHandler")]
		public virtual unsafe void SetScrollbarAutoHideEnabled (bool enabled)
		{
			// "(Z)V" means one boolean argument and no result.
			const string __id = "setScrollbarAutoHideEnabled.(Z)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// The flag is stored by value in the slot, so no KeepAlive is needed in the
				// finally block.
				__args [0] = new global::Java.Interop.JniArgumentValue (enabled);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback for Java calls of showPopup(View).
		/// </summary>
		static Delegate cb_showPopup_Landroid_view_View_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the showPopup delegate once and reuses it afterwards.
		/// </summary>
		static Delegate GetShowPopup_Landroid_view_View_Handler ()
		{
			if (cb_showPopup_Landroid_view_View_ == null)
				cb_showPopup_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ShowPopup_Landroid_view_View_);
			return cb_showPopup_Landroid_view_View_;
		}

		/// <summary>
		/// Wraps the Java receiver and popup handles without taking ownership, then dispatches to
		/// the virtual ShowPopup.
		/// </summary>
		static void n_ShowPopup_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_popupView)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View popupView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_popupView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ShowPopup (popupView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='showPopup' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showPopup", "(Landroid/view/View;)V", "GetShowPopup_Landroid_view_View_Handler")]
		public virtual unsafe void ShowPopup (global::Android.Views.View popupView)
		{
			// The id pairs showPopup with its one-View, void-returning signature.
			const string __id = "showPopup.(Landroid/view/View;)V";
			try {
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				// A null popupView is sent to Java as a zero handle.
				__args [0] = new global::Java.Interop.JniArgumentValue ((popupView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) popupView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps popupView reachable until the Java method has returned.
				global::System.GC.KeepAlive (popupView);
			}
		}

		/// <summary>
		/// Cached callback for Java calls of showScrollbar(View, View).
		/// </summary>
		static Delegate cb_showScrollbar_Landroid_view_View_Landroid_view_View_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates and caches the delegate named in ShowScrollbar's Register attribute.
		/// </summary>
		static Delegate GetShowScrollbar_Landroid_view_View_Landroid_view_View_Handler ()
		{
			if (cb_showScrollbar_Landroid_view_View_Landroid_view_View_ == null)
				cb_showScrollbar_Landroid_view_View_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_ShowScrollbar_Landroid_view_View_Landroid_view_View_);
			return cb_showScrollbar_Landroid_view_View_Landroid_view_View_;
		}

		/// <summary>
		/// As with hiding, the track view arrives first and the thumb view second, and both are
		/// forwarded in that order.
		/// </summary>
		static void n_ShowScrollbar_Landroid_view_View_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_trackView, IntPtr native_thumbView)
		{
			global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper __this = global::Java.Lang.Object.GetObject<global::ME.Quavizo.Android.Fastscroll.DefaultAnimationHelper> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View trackView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_trackView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View thumbView = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_thumbView, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ShowScrollbar (trackView, thumbView);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='me.quavizo.android.fastscroll']/class[@name='DefaultAnimationHelper']/method[@name='showScrollbar' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.view.View']]"
		[global::Android.Runtime.Register ("showScrollbar", "(Landroid/view/View;Landroid/view/View;)V", "GetShowScrollbar_Landroid_view_View_Landroid_view_View_Handler")]
		public virtual unsafe void ShowScrollbar (global::Android.Views.View trackView, global::Android.Views.View thumbView)
		{
			const string __id = "showScrollbar.(Landroid/view/View;Landroid/view/View;)V";
			try {
				// One slot for each View parameter of the two-argument signature.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [2];
				// Slot 0 is trackView and slot 1 is thumbView; a null view in either slot reaches
				// Java as null.
				__args [0] = new global::Java.Interop.JniArgumentValue ((trackView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) trackView).Handle);
				__args [1] = new global::Java.Interop.JniArgumentValue ((thumbView == null) ? IntPtr.Zero : ((global::Java.Lang.Object) thumbView).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both views stay reachable until the Java call completes.
				global::System.GC.KeepAlive (trackView);
				global::System.GC.KeepAlive (thumbView);
			}
		}

	}
}
