/*
 * Wraps the content view from the initialized callback so managed EventHandler subscribers receive
 * it as event data.
 */
using System;
using Android.Runtime;

namespace Com.Telmelor.Balloon {
	public class BalloonInitializedEventArgs : global::System.EventArgs {

		Android.Views.View contentView;
		public BalloonInitializedEventArgs (Android.Views.View contentView)
		{
			this.contentView = contentView;
		}

		public Android.Views.View ContentView {
			get { return contentView; }
		}
	}
}
