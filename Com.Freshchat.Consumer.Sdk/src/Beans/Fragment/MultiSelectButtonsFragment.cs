/*
 * Managed binding for a Java multi-select buttons fragment that derives from TemplateFragment and
 * adds no properties or methods of its own. It offers a constructor that wraps an existing Java
 * reference and a parameterless one that creates a new Java object through its own peer table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment;

// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MultiSelectButtonsFragment']"
[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/MultiSelectButtonsFragment", DoNotGenerateAcw=true)]
public class MultiSelectButtonsFragment : global::Com.Freshchat.Consumer.Sdk.Beans.Fragment.TemplateFragment
{
	/// <summary>
	/// Peer table keyed to this Java class, used by the parameterless constructor and class_ref.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/MultiSelectButtonsFragment", typeof (MultiSelectButtonsFragment));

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
	/// Wraps an existing Java object without creating one; transfer decides who owns the reference.
	/// </summary>
	protected MultiSelectButtonsFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MultiSelectButtonsFragment']/constructor[@name='MultiSelectButtonsFragment' and count(parameter)=0]"
	[Register (".ctor", "()V", "")]
	public unsafe MultiSelectButtonsFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		// Checks Handle before anything else, so a peer that already has a Java object skips
		// creation; unlike ImageFragment's constructor, there is no try/finally around the steps.
		if (Handle != IntPtr.Zero)
			return;

		const string __id = "()V";
		// The new object is bound with SetHandle before FinishCreateInstance completes the ()V
		// constructor, so this order must be kept.
		var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
		SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance (__id, this, null);
	}
}
