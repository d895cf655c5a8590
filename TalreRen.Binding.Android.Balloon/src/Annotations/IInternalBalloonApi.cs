using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon.Annotations {

	/// <summary>
	/// The Java annotation interface of InternalBalloonApi.
	/// </summary>
	[global::Android.Runtime.Register ("com/telmelor/balloon/annotations/InternalBalloonApi", "", "Com.Telmelor.Balloon.Annotations.IInternalBalloonApiInvoker")]
	public partial interface IInternalBalloonApi : IJavaObject {
		global::Java.Lang.Class AnnotationType ();
	}
}
