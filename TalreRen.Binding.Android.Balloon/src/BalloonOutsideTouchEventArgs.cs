/*
 * Bundles the view and the MotionEvent from an outside-touch callback into one EventArgs object,
 * storing both exactly as passed, null included.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	public class BalloonOutsideTouchEventArgs : global::System.EventArgs {

		Android.Views.View view;
		Android.Views.MotionEvent e;
		public BalloonOutsideTouchEventArgs (Android.Views.View view, Android.Views.MotionEvent e)
		{
			this.view = view;
			this.e = e;
		}

		public Android.Views.View View {
			get { return view; }
		}

		public Android.Views.MotionEvent Event {
			get { return e; }
		}
	}
}
