/*
 * Exposes the Java enum class com/telmelor/balloon/PlacementType to managed code as a
 * Java.Lang.Enum subclass. Each static constant property and method resolves a Java member by a
 * "name.signature" string through the one shared _members object, calls it over JNI, and wraps the
 * returned local reference as a managed PlacementType. The overrides near the middle hand the same
 * _members to the base binding machinery, so inherited calls resolve against this Java class as
 * well.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Telmelor.Balloon;

// Metadata.xml XPath class reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']"
[global::Android.Runtime.Register ("com/telmelor/balloon/PlacementType", DoNotGenerateAcw=true)]
public sealed class PlacementType : global::Java.Lang.Enum {
	// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/field[@name='ALIGNMENT']"
	[global::Android.Runtime.Register ("ALIGNMENT")]
	public static global::Com.Telmelor.Balloon.PlacementType Alignment {
		get {
			// The lookup key is the field name, a dot, then its JNI type signature; a mismatch in
			// either part fails the lookup at runtime.
			global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("ALIGNMENT.Lcom/telmelor/balloon/PlacementType;");
			// TransferLocalRef gives the local reference to the wrapper, so the caller must not
			// delete it; each read of the property does a new JNI field lookup.
			return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.PlacementType> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/field[@name='CENTER']"
	[global::Android.Runtime.Register ("CENTER")]
	public static global::Com.Telmelor.Balloon.PlacementType Center {
		get {
			global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("CENTER.Lcom/telmelor/balloon/PlacementType;");
			return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.PlacementType> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	// Metadata.xml XPath field reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/field[@name='DROPDOWN']"
	[global::Android.Runtime.Register ("DROPDOWN")]
	public static global::Com.Telmelor.Balloon.PlacementType Dropdown {
		get {
			global::Java.Interop.JniObjectReference __ret = _members.StaticFields.GetObjectValue ("DROPDOWN.Lcom/telmelor/balloon/PlacementType;");
			return global::Java.Lang.Object.GetObject<Com.Telmelor.Balloon.PlacementType> (__ret.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	/// <summary>
	/// Hides the base member of the same name and returns the JNI class handle held by _members,
	/// the same handle ThresholdClass returns.
	/// </summary>
	internal static new IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Suppress those warnings for every (generated) override site until we could reliably recognize `this` in ThresholdType.get that it is actually used only for Throwable instantiation.")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Returning the shared _members lets base Java.Lang.Object and Enum code invoke members on
		// this Java class rather than on a parent.
		get { return _members; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		// Same handle as class_ref, reported to the base type as the class boundary for its member
		// lookups.
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Suppress those warnings for every (generated) override site until we could reliably recognize `this` in ThresholdType.get that it is actually used only for Throwable instantiation.")]
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object; transfer states whether this wrapper takes ownership of
	/// javaReference, as GetObject does with TransferLocalRef.
	/// </summary>
	internal PlacementType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	public static new unsafe global::Kotlin.Enums.IEnumEntries Entries {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/method[@name='getEntries' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getEntries", "()Lkotlin/enums/EnumEntries;", "")]
		get {
			// Identifier is the method name, a dot, then the JNI signature, in the same form as
			// the field keys.
			const string __id = "getEntries.()Lkotlin/enums/EnumEntries;";
			// Passes null arguments because getEntries takes no parameters.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Java.Lang.Object.GetObject<Kotlin.Enums.IEnumEntries> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/telmelor/balloon/PlacementType;", "")]
	public static unsafe global::Com.Telmelor.Balloon.PlacementType ValueOf (string? value)
	{
		// Creates a Java string local reference from the managed string; the finally block deletes
		// it whether the call returns or throws.
		IntPtr native_value = JNIEnv.NewString (value);
		try {
			// One argument slot on the stack, with no heap allocation; it only has to live until
			// InvokeObjectMethod returns.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_value);
			var __id = "valueOf.(Ljava/lang/String;)Lcom/telmelor/balloon/PlacementType;";
			// Java enum valueOf matches names exactly, so "CENTER" yields Center while "center"
			// makes the Java side throw.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Telmelor.Balloon.PlacementType> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			JNIEnv.DeleteLocalRef (native_value);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.telmelor.balloon']/class[@name='PlacementType']/method[@name='values' and count(parameter)=0]"
	[global::Android.Runtime.Register ("values", "()[Lcom/telmelor/balloon/PlacementType;", "")]
	public static unsafe global::Com.Telmelor.Balloon.PlacementType[] Values ()
	{
		const string __id = "values.()[Lcom/telmelor/balloon/PlacementType;";
		var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
		// The returned Java array is converted into a managed PlacementType array, and
		// TransferLocalRef hands the array's local reference to that conversion.
		return (global::Com.Telmelor.Balloon.PlacementType[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Telmelor.Balloon.PlacementType))!;
	}

	/// <summary>
	/// Created once for the type and shared by every property and method above, binding the Java
	/// class name to PlacementType.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/telmelor/balloon/PlacementType", typeof (PlacementType));
}
