/*
 * Reports a fixed Google Play store name and leaves the distribution channel as Unknown.
 */
using ApplicationService.Contract.Application;

namespace ApplicationService.Android.Application;

public class AndroidGooglePlayAppStoreService : IAppStoreService
{
    public string AppStoreName => "Google playStore";

    public DistributionChannel DistributionChannel => DistributionChannel.Unknown;
}
