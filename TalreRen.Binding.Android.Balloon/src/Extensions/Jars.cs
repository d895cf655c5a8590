/*
 * Maps Java classes from the balloon library onto managed peer classes for .NET for Android. Each
 * class is registered under its JNI class name and builds one static JniPeerMembers table from
 * that name. It reports the table through JniPeerMembers, ThresholdClass and ThresholdType, so the
 * Java.Lang.Object base reaches the right Java class. Most wrappers expose only this plumbing and
 * can only wrap a Java reference that already exists. The overlay classes add real members: two
 * shapes read a singleton from a static INSTANCE field, a round-rect shape is built in two JNI
 * steps and read through getters returning Kotlin Pair objects, and an abstract shape has an
 * invoker subclass for wrapping references typed as the abstract class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='ContextExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/ContextExtensionKt", DoNotGenerateAcw=true)]
	public sealed class ContextExtensionKt : Java.Lang.Object {
		/// <summary>
		/// One table per class, created once when the type is first used. It finds the Java class
		/// by the JNI name given here and caches the field and method IDs looked up on it. Every
		/// property below reads from it, so the name must match the Register attribute on the
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/ContextExtensionKt", typeof (ContextExtensionKt));

		/// <summary>
		/// Raw JNI handle of the Java class, read through the table on each access rather than
		/// stored in a field. Code in this assembly can use it for JNI calls on ContextExtensionKt.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// This override makes instance member lookups on this object use ContextExtensionKt's
		/// table instead of the one inherited from Java.Lang.Object.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType come from the same table as JniPeerMembers. The Java
		/// class and managed type reported for this object therefore always describe the same
		/// binding.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// ManagedPeerType is the type passed to XAPeerMembers above, here
		/// typeof(ContextExtensionKt).
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; transfer tells the base how to treat
		/// ownership of that reference. This is the only constructor and it is internal, so code
		/// outside this assembly cannot create instances directly.
		/// </summary>
		internal ContextExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='DrawableExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/DrawableExtensionKt", DoNotGenerateAcw=true)]
	public sealed class DrawableExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Same layout as ContextExtensionKt: this table is bound to DrawableExtensionKt's JNI
		/// name, and the class has no bound members beyond the peer plumbing.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/DrawableExtensionKt", typeof (DrawableExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal wrap-only constructor. With no public constructor, instances come only from
		/// existing Java references.
		/// </summary>
		internal DrawableExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='GlobalExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/GlobalExtensionKt", DoNotGenerateAcw=true)]
	public sealed class GlobalExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Table for GlobalExtensionKt. The class is sealed and exposes no methods, only the handle
		/// and type information the base class needs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/GlobalExtensionKt", typeof (GlobalExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing reference; no Java object is created here.
		/// </summary>
		internal GlobalExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='SizeExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/SizeExtensionKt", DoNotGenerateAcw=true)]
	public sealed class SizeExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Table bound to SizeExtensionKt's JNI name. The string must stay equal to the one in the
		/// Register attribute above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/SizeExtensionKt", typeof (SizeExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrap-only constructor, internal like the other extension wrappers.
		/// </summary>
		internal SizeExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='StringExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/StringExtensionKt", DoNotGenerateAcw=true)]
	public sealed class StringExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Table for StringExtensionKt, following the same pattern as the classes above.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/StringExtensionKt", typeof (StringExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Instances only come from wrapping existing Java references.
		/// </summary>
		internal StringExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='TextViewExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/TextViewExtensionKt", DoNotGenerateAcw=true)]
	public sealed class TextViewExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Table for the outer TextViewExtensionKt class. The nested WhenMappings class below keeps
		/// a separate table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/TextViewExtensionKt", typeof (TextViewExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrap-only constructor for the outer class.
		/// </summary>
		internal TextViewExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='TextViewExtensionKt.WhenMappings']"
		[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/TextViewExtensionKt$WhenMappings", DoNotGenerateAcw=true)]
		public sealed class WhenMappings : Java.Lang.Object {
			/// <summary>
			/// Java names a nested class by adding a dollar sign and the inner name, so this table
			/// targets TextViewExtensionKt$WhenMappings. Inside WhenMappings, the name _members
			/// refers to this field and hides the outer field, so every property in this class
			/// reports the nested Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/TextViewExtensionKt$WhenMappings", typeof (WhenMappings));

			/// <summary>
			/// Handle of the nested Java class, separate from the outer class_ref.
			/// </summary>
			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[DebuggerBrowsable (DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[DebuggerBrowsable (DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[DebuggerBrowsable (DebuggerBrowsableState.Never)]
			[EditorBrowsable (EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wrap-only constructor for the nested class.
			/// </summary>
			internal WhenMappings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}

namespace Com.Telmelor.Balloon.Extensions {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.extensions']/class[@name='ViewExtensionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/extensions/ViewExtensionKt", DoNotGenerateAcw=true)]
	public sealed class ViewExtensionKt : Java.Lang.Object {
		/// <summary>
		/// Table for ViewExtensionKt, with the same members as the other extension wrappers.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/extensions/ViewExtensionKt", typeof (ViewExtensionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing reference; instances cannot be created from C# outside this assembly.
		/// </summary>
		internal ViewExtensionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Internals {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.internals']/class[@name='DefinitionKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/internals/DefinitionKt", DoNotGenerateAcw=true)]
	public sealed class DefinitionKt : Java.Lang.Object {
		/// <summary>
		/// Table bound to DefinitionKt in the internals package. Only the namespace and JNI path
		/// differ from the extension wrappers.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/internals/DefinitionKt", typeof (DefinitionKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrap-only constructor.
		/// </summary>
		internal DefinitionKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Internals {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.internals']/class[@name='ViewPropertyKt']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/internals/ViewPropertyKt", DoNotGenerateAcw=true)]
	public sealed class ViewPropertyKt : Java.Lang.Object {
		/// <summary>
		/// Table for ViewPropertyKt in the internals package.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/internals/ViewPropertyKt", typeof (ViewPropertyKt));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrap-only constructor, internal.
		/// </summary>
		internal ViewPropertyKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Overlay {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayOval']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayOval", DoNotGenerateAcw=true)]
	public sealed class BalloonOverlayOval : global::Com.Telmelor.Balloon.Overlay.BalloonOverlayShape {
		/// <summary>
		/// BalloonOverlayOval derives from BalloonOverlayShape but still needs its own table.
		/// Without it, its members would resolve against the base shape class rather than this
		/// subclass.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayOval", typeof (BalloonOverlayOval));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayOval']/field[@name='INSTANCE']"
		[Register ("INSTANCE")]
		public static global::Com.Telmelor.Balloon.Overlay.BalloonOverlayOval? Instance {
			get {
				// The key is the field name, a dot, then the JNI type signature. The L...; form
				// declares an object field of type BalloonOverlayOval, and it must match the Java
				// declaration for the field lookup to find it.
				const string __id = "INSTANCE.Lcom/telmelor/balloon/overlay/BalloonOverlayOval;";
				// Reads the static field again on every access, with nothing cached on the managed
				// side. The result is a JNI local reference.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// TransferLocalRef passes the local reference into GetObject, which takes
				// ownership of it, so this getter does not release it.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Overlay.BalloonOverlayOval> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The new modifier hides BalloonOverlayShape.class_ref. Code that names
		/// BalloonOverlayOval.class_ref gets this subclass's Java class, not the base's.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor, and it is internal. Managed code gets the oval through Instance
		/// rather than through new.
		/// </summary>
		internal BalloonOverlayOval (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Overlay {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayRect']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayRect", DoNotGenerateAcw=true)]
	public sealed class BalloonOverlayRect : global::Com.Telmelor.Balloon.Overlay.BalloonOverlayShape {
		/// <summary>
		/// Table for BalloonOverlayRect, separate from the shape base's table for the same reason
		/// as the oval.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayRect", typeof (BalloonOverlayRect));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayRect']/field[@name='INSTANCE']"
		[Register ("INSTANCE")]
		public static global::Com.Telmelor.Balloon.Overlay.BalloonOverlayRect? Instance {
			get {
				// Field name INSTANCE with the object signature of BalloonOverlayRect, in the same
				// key format as the oval.
				const string __id = "INSTANCE.Lcom/telmelor/balloon/overlay/BalloonOverlayRect;";
				// Fetches the current value of the static field each time the property is read.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Ownership of the local reference moves to the returned wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.Overlay.BalloonOverlayRect> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base class_ref so that it reports BalloonOverlayRect's Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Internal wrap-only constructor; Instance is the public way in.
		/// </summary>
		internal BalloonOverlayRect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

namespace Com.Telmelor.Balloon.Overlay {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayRoundRect']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayRoundRect", DoNotGenerateAcw=true)]
	public sealed class BalloonOverlayRoundRect : global::Com.Telmelor.Balloon.Overlay.BalloonOverlayShape {
		/// <summary>
		/// Table for BalloonOverlayRoundRect. Unlike the oval and rect, this shape has public
		/// constructors and no INSTANCE field.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayRoundRect", typeof (BalloonOverlayRoundRect));

		/// <summary>
		/// Hides the base class_ref with this subclass's Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java round-rect. The public constructors below create new Java objects
		/// instead.
		/// </summary>
		internal BalloonOverlayRoundRect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// (FF)V names a Java constructor taking two floats and returning void. C# overload
		/// resolution picks it for float arguments, for example new BalloonOverlayRoundRect(8f,
		/// 8f).
		/// </summary>
		[Register (".ctor", "(FF)V", "")]
		public unsafe BalloonOverlayRoundRect (float radiusX, float radiusY) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is non-zero here only if this peer was already bound to a Java object before
			// the body ran. Returning in that case keeps a second Java object from being made.
			if (Handle != IntPtr.Zero)
				return;

			// Two stack slots hold the arguments in Java parameter order. They live until the
			// constructor returns, which covers both JNI calls that read them.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (radiusX);
			__args [1] = new JniArgumentValue (radiusY);
			// Passes GetType() for the type being built, which is always BalloonOverlayRoundRect
			// because the class is sealed. The new local reference is handed to this peer through
			// TransferLocalRef.
			SetHandle (
					_members.InstanceMethods.StartCreateInstance ("(FF)V", GetType (), __args).Handle,
					JniHandleOwnership.TransferLocalRef
				);

			// Runs the Java constructor after SetHandle, so the Java object is already bound to
			// this peer when the constructor runs. The signature must equal the one given to
			// StartCreateInstance.
			_members.InstanceMethods.FinishCreateInstance ("(FF)V", this, __args);
		}

		/// <summary>
		/// (II)V takes two ints. A call with int literals such as new BalloonOverlayRoundRect(8, 8)
		/// binds here, not to the float overload, so 8 and 8f reach different Java constructors.
		/// </summary>
		[Register (".ctor", "(II)V", "")]
		public unsafe BalloonOverlayRoundRect (int radiusXRes, int radiusYRes) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the float overload: skip creation when a Java object is already bound.
			if (Handle != IntPtr.Zero)
				return;

			// Two int slots, in the same order as the Java parameters.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (radiusXRes);
			__args [1] = new JniArgumentValue (radiusYRes);
			SetHandle (
					_members.InstanceMethods.StartCreateInstance ("(II)V", GetType (), __args).Handle,
					JniHandleOwnership.TransferLocalRef
					);

			// Completes construction with the int signature, matching the start call above.
			_members.InstanceMethods.FinishCreateInstance ("(II)V", this, __args);
		}

		/// <summary>
		/// Each read calls the Java getter getRadiusPair with no arguments, so null is passed as
		/// the argument pointer. InvokeNonvirtualObjectMethod calls the method as declared on this
		/// class, without virtual dispatch.
		/// </summary>
		public unsafe global::Kotlin.Pair? RadiusPair {
			[Register ("getRadiusPair", "()Lkotlin/Pair;", "")]
			get {
				const string __id = "getRadiusPair.()Lkotlin/Pair;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// The returned local reference is handed to the Kotlin.Pair wrapper, and nothing
				// is cached between reads.
				return global::Java.Lang.Object.GetObject<global::Kotlin.Pair> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Follows the same call pattern as RadiusPair but uses the separate Java getter
		/// getRadiusResPair, with its own method key.
		/// </summary>
		public unsafe global::Kotlin.Pair? RadiusResPair {
			[Register ("getRadiusResPair", "()Lkotlin/Pair;", "")]
			get {
				const string __id = "getRadiusResPair.()Lkotlin/Pair;";
				var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
				// Ownership of the result moves to the Pair wrapper through TransferLocalRef.
				return global::Java.Lang.Object.GetObject<global::Kotlin.Pair> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}

namespace Com.Telmelor.Balloon.Overlay {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon.overlay']/class[@name='BalloonOverlayShape']"
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayShape", DoNotGenerateAcw=true)]
	public abstract class BalloonOverlayShape : global::Java.Lang.Object {
		/// <summary>
		/// Table for the abstract base. Each concrete subclass above keeps its own table and hides
		/// class_ref.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayShape", typeof (BalloonOverlayShape));

		/// <summary>
		/// Handle of the abstract Java class. Subclasses declare their own class_ref with new.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Protected, so only subclasses, including the invoker below, can wrap an existing
		/// reference as this type.
		/// </summary>
		protected BalloonOverlayShape (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The constructor takes a Kotlin DefaultConstructorMarker. Because the class is abstract,
		/// it runs only as part of a subclass constructor.
		/// </summary>
		[Register (".ctor", "(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", "")]
		public unsafe BalloonOverlayShape (global::Kotlin.Jvm.Internal.DefaultConstructorMarker _constructor_marker)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a Java object is already bound to this peer.
			if (Handle != IntPtr.Zero)
				return;

			// The try/finally makes KeepAlive run even when one of the JNI calls throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null marker is sent as a null JNI reference (IntPtr.Zero). Otherwise the raw
				// handle is passed, and it must stay valid until both calls finish.
				__args [0] = new JniArgumentValue ((_constructor_marker == null) ? IntPtr.Zero : ((global::Java.Lang.Object) _constructor_marker).Handle);
				// Passes GetType() instead of the declared class, since the object under
				// construction is a subclass instance.
				SetHandle (
					_members.InstanceMethods.StartCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", GetType (), __args).Handle,
					JniHandleOwnership.TransferLocalRef
				);
				// Completes construction with the same marker signature used to start it.
				_members.InstanceMethods.FinishCreateInstance ("(Lkotlin/jvm/internal/DefaultConstructorMarker;)V", this, __args);
			} finally {
				// Keeps the marker wrapper reachable until this point. The GC then cannot collect
				// it while its raw handle is still in use in __args.
				global::System.GC.KeepAlive (_constructor_marker);
			}
		}
	}

	/// <summary>
	/// Registered under the same Java class as BalloonOverlayShape. It gives the runtime a concrete
	/// type to instantiate for a reference typed as this abstract class.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/overlay/BalloonOverlayShape", DoNotGenerateAcw=true)]
	internal class BalloonOverlayShapeInvoker : BalloonOverlayShape {
		/// <summary>
		/// Its own table is keyed to the invoker type, so ManagedPeerType reports
		/// BalloonOverlayShapeInvoker. ThresholdClass is not overridden and keeps the base's handle
		/// to the same Java class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/overlay/BalloonOverlayShape", typeof (BalloonOverlayShapeInvoker));

		/// <summary>
		/// Public wrap-only constructor; no Java object is created here.
		/// </summary>
		public BalloonOverlayShapeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }

		/// <summary>
		/// Reports the invoker's table, so instance lookups go through it.
		/// </summary>
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
	}
}
