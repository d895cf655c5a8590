/*
 * Reports whether device location is switched on by asking the Android location manager if the GPS
 * provider is enabled. The query runs on the main thread, and the context provider is called on
 * each check, so the answer comes from whatever context it returns at that moment.
 */
using System;
using System.Threading.Tasks;
using ApplicationService.Geolocation;
using Common.Contract.Logger;
using Common.Extension;
using Xamarin.Essentials;
using Context = Android.Content.Context;
using AndroidLocationManager = Android.Locations.LocationManager;

namespace ApplicationService.Android.Geolocation;

public class AndroidXamarinEssentialGeolocationServiceAdapter : BaseXamarinEssentialGeolocationServiceAdapter
{
  private readonly Func<Context> _contextProvider;

  public AndroidXamarinEssentialGeolocationServiceAdapter(
    ILogger logger,
    Func<Context> contextProvider) : base(logger)
  {
    contextProvider.AssertNotNull(nameof(contextProvider));
    _contextProvider = contextProvider;
  }

  public override Task<bool> IsLocationEnabledAsync()
  {
    return MainThread.InvokeOnMainThreadAsync(() =>
    {
      var manager = (AndroidLocationManager) _contextProvider().GetSystemService(Context.LocationService);
      return manager.IsProviderEnabled(AndroidLocationManager.GpsProvider);
    });
  }
}
