/*
 * Wraps Xamarin.Essentials connectivity in the app's own contract, translating platform enums to
 * contract enums. It exposes both a snapshot and a change stream for network access and for
 * connection profiles. Each stream subscribes to the static ConnectivityChanged event only while
 * observed and removes its handler when the subscription is disposed.
 */
using ApplicationService.Contract.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace ApplicationService.Connectivity
{
    public class XamarinEssentialsConnectivityServiceAdapter : IConnectivityService
    {
        public NetworkAccess CurrentNetworkAccess => Convert(Xamarin.Essentials.Connectivity.NetworkAccess);

        public IObservable<NetworkAccess> NetworkAccess
        {
            get
            {
                // The StartWith value is read when this getter runs, not at subscription, so a
                // stream kept for later subscription begins with access as it was when the stream
                // was created; DistinctUntilChanged then drops events that leave access unchanged.
                return Observable.FromEventPattern<Xamarin.Essentials.ConnectivityChangedEventArgs>(handler => Xamarin.Essentials.Connectivity.ConnectivityChanged += handler,
                                                                                                    handler => Xamarin.Essentials.Connectivity.ConnectivityChanged -= handler)
                                .Select(s => Convert(s.EventArgs.NetworkAccess))
                                .DistinctUntilChanged()
                                .StartWith(CurrentNetworkAccess);
            }
        }

        public IEnumerable<ConnectionProfile> CurrentConnectionProfiles => Xamarin.Essentials.Connectivity.ConnectionProfiles.Select(Convert).ToList();
        public IObservable<IEnumerable<ConnectionProfile>> ConnectionProfiles
        {
            get
            {
                return Observable.FromEventPattern<Xamarin.Essentials.ConnectivityChangedEventArgs>(handler => Xamarin.Essentials.Connectivity.ConnectivityChanged += handler,
                                                                                                    handler => Xamarin.Essentials.Connectivity.ConnectivityChanged -= handler)
                                .Select(s => s.EventArgs.ConnectionProfiles.Select(Convert).ToList())
                                .DistinctUntilChanged()
                                .StartWith(CurrentConnectionProfiles);
            }
        }

        /// <summary>
        /// Platform values with no listed match, including the platform's None, become None.
        /// </summary>
        private NetworkAccess Convert(Xamarin.Essentials.NetworkAccess networkAccess) => networkAccess switch
        {
            Xamarin.Essentials.NetworkAccess.Internet => Contract.Connectivity.NetworkAccess.Internet,
            Xamarin.Essentials.NetworkAccess.ConstrainedInternet => Contract.Connectivity.NetworkAccess.ConstrainedInternet,
            Xamarin.Essentials.NetworkAccess.Local => Contract.Connectivity.NetworkAccess.Local,
            Xamarin.Essentials.NetworkAccess.Unknown => Contract.Connectivity.NetworkAccess.Unknown,
            _ => Contract.Connectivity.NetworkAccess.None
        };

        /// <summary>
        /// Profiles not listed here map to Unknown.
        /// </summary>
        private ConnectionProfile Convert(Xamarin.Essentials.ConnectionProfile profile) => profile switch
        {
            Xamarin.Essentials.ConnectionProfile.Cellular => ConnectionProfile.Cellular,
            Xamarin.Essentials.ConnectionProfile.WiFi => ConnectionProfile.WiFi,
            Xamarin.Essentials.ConnectionProfile.Ethernet => ConnectionProfile.Ethernet,
            Xamarin.Essentials.ConnectionProfile.Bluetooth => ConnectionProfile.Bluetooth,
            _ => ConnectionProfile.Unknown
        };
    }
}
