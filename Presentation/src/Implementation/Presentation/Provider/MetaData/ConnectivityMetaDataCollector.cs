/*
 * Reports the current network access level and the active connection profiles as two attributes of
 * a "Connectivity" metadata entry. Two Convert overloads turn each enum into a fixed name and fall
 * back to "Unknown". The profiles are joined with commas in the order the service lists them, so
 * WiFi then Cellular gives "WiFi,Cellular". Nothing is awaited, and the result is wrapped in a
 * completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Connectivity;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class ConnectivityMetaDataCollector : IMetaDataCollector
    {
        private readonly IConnectivityService _connectivityService;

        public ConnectivityMetaDataCollector(IConnectivityService connectivityService)
        {
            connectivityService.AssertNotNull(nameof(connectivityService));
            _connectivityService = connectivityService;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            return Task.FromResult(new MetaData("Connectivity", new Dictionary<string, string>
            {
                {"NetworkAccess", Convert(_connectivityService.CurrentNetworkAccess) },
                {"ConnectionProfiles", string.Join(",", _connectivityService.CurrentConnectionProfiles.Select(Convert)) },
            }));
        }

        /// <summary>
        /// Chosen by overload resolution for NetworkAccess values. A value matching none of the
        /// four cases becomes "Unknown".
        /// </summary>
        private static string Convert(NetworkAccess networkAccess)
        {
            switch (networkAccess)
            {
                case NetworkAccess.None:
                    return "None";

                case NetworkAccess.Local:
                    return "Local";

                case NetworkAccess.ConstrainedInternet:
                    return "ConstrainedInternet";

                case NetworkAccess.Internet:
                    return "Internet";

                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Passed as a method group to Select, where the compiler picks this overload because the
        /// sequence holds ConnectionProfile values. Unmatched profiles become "Unknown" and still
        /// appear in the joined list.
        /// </summary>
        private static string Convert(ConnectionProfile connectionProfile)
        {
            switch (connectionProfile)
            {
                case ConnectionProfile.Bluetooth:
                    return "Bluetooth";

                case ConnectionProfile.Cellular:
                    return "Cellular";

                case ConnectionProfile.Ethernet:
                    return "Ethernet";

                case ConnectionProfile.WiFi:
                    return "WiFi";

                default:
                    return "Unknown";
            }
        }
    }
}
