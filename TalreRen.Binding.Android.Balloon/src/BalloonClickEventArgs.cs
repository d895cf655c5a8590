/*
 * Carries the Android view passed to a balloon click callback to managed event handlers.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	public class BalloonClickEventArgs : global::System.EventArgs {

		Android.Views.View view;
		public BalloonClickEventArgs (Android.Views.View view)
		{
			this.view = view;
		}

		public Android.Views.View View {
			get { return view; }
		}
	}
}
