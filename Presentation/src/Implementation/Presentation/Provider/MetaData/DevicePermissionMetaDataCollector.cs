/*
 * Reports the status of each configured device permission as attributes of a "DevicePermissions"
 * metadata entry. Each attribute is keyed by the permission's ToString name, and an empty
 * permission list gives an entry with no attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Permission;
using Common.Extension;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class DevicePermissionMetaDataCollector : IMetaDataCollector
    {
        private readonly IDevicePermissionService _devicePermissionService;
        private readonly IEnumerable<Permission> _permissionsToCheck;

        public DevicePermissionMetaDataCollector(IDevicePermissionService devicePermissionService, IEnumerable<Permission> permissionsToCheck)
        {
            devicePermissionService.AssertNotNull(nameof(devicePermissionService));
            permissionsToCheck.AssertNotNull(nameof(permissionsToCheck));
            _devicePermissionService = devicePermissionService;
            _permissionsToCheck = permissionsToCheck;
        }

        public async Task<MetaData> CollectMetaDataAsync()
        {
            Dictionary<String, String> attr = new Dictionary<string, string>();
            // Distinct stops a permission that is listed twice from reaching Dictionary.Add a
            // second time, which would throw on the duplicate key. The checks run one after
            // another, each awaited before the next starts.
            foreach (Permission permission in _permissionsToCheck.Distinct())
            {
                // The status value's ToString text becomes the attribute value.
                attr.Add(permission.ToString(), (await _devicePermissionService.CheckPermissionStatusAsync(permission)).ToString());
            }

            return new MetaData("DevicePermissions", attr);
        }
    }
}
