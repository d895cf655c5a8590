/*
 * Exposes the build constants of the Java class com/freshchat/consumer/sdk/BuildConfig as C#
 * constants, each tied to its Java field name by a Register attribute. They are C# consts, so
 * their values are compiled into the calling code rather than read from the loaded Java library at
 * run time. The static _members table binds the Java class name to this type and supplies the
 * handles that class_ref, JniPeerMembers, ThresholdClass and ThresholdType return. An instance
 * either wraps an existing Java reference or is created through the Java no-argument constructor.
 */
using System;
using Android.Runtime;

namespace Com.Freshchat.Consumer.Sdk
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/freshchat/consumer/sdk/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		/// <summary>
		/// The name in each Register attribute must match the Java static field that it mirrors.
		/// </summary>
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.freshchat.consumer.sdk";

		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		[global::Android.Runtime.Register ("BUILT_AT")]
		public const long BuiltAt = (long) 1700644686493;

		[global::Android.Runtime.Register ("DEBUG")]
		public const bool Debug = (bool) false;

		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";

		[global::Android.Runtime.Register ("SCM_BRANCH")]
		public const string ScmBranch = (string) "HEAD";

		[global::Android.Runtime.Register ("SCM_REV")]
		public const string ScmRev = (string) "009f521";

		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 610;

		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "6.1.0";

		/// <summary>
		/// The new modifier hides the base class's class_ref, so code in this type gets this Java
		/// class rather than java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Every JNI lookup in this class goes through this table, so the class path string must
		/// match the Java class exactly.
		/// </summary>
		static readonly Java.Interop.JniPeerMembers _members = new Android.Runtime.XAPeerMembers ("com/freshchat/consumer/sdk/BuildConfig", typeof (BuildConfig));

		/// <summary>
		/// The transfer value decides whether this wrapper takes ownership of javaReference or only
		/// borrows it.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.freshchat.consumer.sdk']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already bound to this wrapper, so creating
			// a second one is skipped.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The type from GetType is passed so a managed subclass can be matched to its own Java
			// type; the handle must be set before FinishCreateInstance runs the "()V" constructor.
			global::Java.Interop.JniObjectReference __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
