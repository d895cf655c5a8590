using System.Collections.Generic;
using System.Reactive.Linq;
using System;

namespace ApplicationService.Contract.Connectivity
{
    /// <summary>
    /// Interface for connectivity related services
    /// </summary>
    public interface IConnectivityService
    {
        /// <summary>
        /// Gets the current network access.
        /// </summary>
        NetworkAccess CurrentNetworkAccess { get; }

        /// <summary>
        /// Gets the current connection profiles.
        /// </summary>
        IEnumerable<ConnectionProfile> CurrentConnectionProfiles { get; }

        /// <summary>
        /// Gets an observable which if observed will fetch the state of the network access on the device once subscribed to.
        /// </summary>
        IObservable<NetworkAccess> NetworkAccess { get; }

        /// <summary>
        /// Gets an observable which if observed will fetch the connection profiles of the device once subscribed to.
        /// </summary>
        IObservable<IEnumerable<ConnectionProfile>> ConnectionProfiles { get; }
    }

    /// <summary>
    /// The network access state.
    /// </summary>
    public enum NetworkAccess
    {
        /// <summary>
        /// Unknown state.
        /// </summary>
        Unknown,

        /// <summary>
        /// No network access.
        /// </summary>
        None,

        /// <summary>
        /// Just local access.
        /// </summary>
        Local,

        /// <summary>
        /// Constrained internet access,
        /// </summary>
        ConstrainedInternet,

        /// <summary>
        /// Full internet access.
        /// </summary>
        Internet
    }

    /// <summary>
    /// The connection profiles.
    /// </summary>
    public enum ConnectionProfile
    {
        /// <summary>
        /// Unknown profile. 
        /// </summary>
        Unknown,

        /// <summary>
        /// Bluetooth PAN.
        /// </summary>
        Bluetooth,

        /// <summary>
        /// Mobile data provider.
        /// </summary>
        Cellular,

        /// <summary>
        /// Ethernet.
        /// </summary>
        Ethernet,

        /// <summary>
        /// WiFi.
        /// </summary>
        WiFi,
    }
}
