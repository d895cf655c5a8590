/*
 * Concrete subclass of the abstract MessageFragment, registered under the same Java class name. It
 * gives the runtime a type it can instantiate when wrapping a Java MessageFragment whose exact
 * class has no managed binding, and adds no members beyond its own peer table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Freshchat.Consumer.Sdk.Beans.Fragment;

	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk.beans.fragment']/class[@name='MessageFragment']"
[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/beans/fragment/MessageFragment", DoNotGenerateAcw = true)]
	internal class MessageFragmentInvoker : MessageFragment {
		/// <summary>
		/// Only wraps existing Java objects; it has no constructor that creates one.
		/// </summary>
		public MessageFragmentInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		/// <summary>
		/// Keyed to MessageFragmentInvoker, so ThresholdType reports this type rather than
		/// MessageFragment.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/freshchat/consumer/sdk/beans/fragment/MessageFragment", typeof (MessageFragmentInvoker));

		[EditorBrowsable (EditorBrowsableState.Never)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		public  override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

	}
