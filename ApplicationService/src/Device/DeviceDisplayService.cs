/*
 * Exposes the screen keep-on flag and the display orientation through Xamarin.Essentials. Its
 * orientation values are translated into the application's own DisplayOrientation.
 */
using System;
using System.Reactive.Linq;
using ApplicationService.Contract.Device;
using Xamarin.Essentials;
using DisplayOrientation = ApplicationService.Contract.Device.DisplayOrientation;

namespace ApplicationService.Device {
	public class DeviceDisplayService : IDeviceDisplayService {
		public Boolean KeepScreenOn { 
			get => DeviceDisplay.KeepScreenOn;
			set => DeviceDisplay.KeepScreenOn = value;
		}

		public DisplayOrientation GetCurrentOrientation() {
			var xamarinDisplayOrientation = DeviceDisplay.MainDisplayInfo.Orientation;
			return this.MapXamarinToAppServiceDisplayOrientation(xamarinDisplayOrientation);
		}

		/// <summary>
		/// The starting value is read when this method is called, not on each subscription. Each
		/// subscription attaches its own event handler. Display changes that keep the same
		/// orientation are dropped before mapping, but the first event can still repeat the
		/// starting value.
		/// </summary>
		public IObservable<DisplayOrientation> ObserveCurrentOrientation() {
			return Observable
				.FromEventPattern<DisplayInfoChangedEventArgs>(
					handler => DeviceDisplay.MainDisplayInfoChanged += handler,
					handler => DeviceDisplay.MainDisplayInfoChanged -= handler)
				.Select(ep => ep.EventArgs.DisplayInfo.Orientation)
				.DistinctUntilChanged()
				.Select(ori => this.MapXamarinToAppServiceDisplayOrientation(ori))
				.StartWith(this.GetCurrentOrientation());
		}

		private DisplayOrientation MapXamarinToAppServiceDisplayOrientation(Xamarin.Essentials.DisplayOrientation xamarinDisplayOrientation) {
			switch (xamarinDisplayOrientation) {
				case Xamarin.Essentials.DisplayOrientation.Portrait:
					return DisplayOrientation.Portrait;
				case Xamarin.Essentials.DisplayOrientation.Landscape:
					return DisplayOrientation.Landscape;
			}

			// Any platform orientation other than portrait or landscape becomes Unknown.
			return DisplayOrientation.Unknown;
		}
	}
}
