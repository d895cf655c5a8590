/*
 * Routes each device permission call to a per-permission handler looked up in a dictionary. Any
 * permission with no entry goes to a fallback handler. Check, request and rationale calls all
 * share that lookup. Opening app settings takes no permission to route on, so it always goes to
 * the fallback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ApplicationService.Contract.Permission;
using Common.Extension;

namespace ApplicationService.Permission
{
	public class DispatcherDevicePermissionService : IDevicePermissionService
	{
		private readonly IDictionary<Contract.Permission.Permission, IDevicePermissionService> _permissionServiceMapping;
		private readonly IDevicePermissionService _fallbackDevicePermissionService;

		public DispatcherDevicePermissionService(IDictionary<Contract.Permission.Permission, IDevicePermissionService> permissionServiceMapping,
			IDevicePermissionService fallbackDevicePermissionService)
		{
			// Both dependencies are checked here, so the lookup and fallback paths never meet a
			// null later. The dictionary is kept by reference, so changes the caller makes to it
			// change routing.
			permissionServiceMapping.AssertNotNull(nameof(permissionServiceMapping));
			fallbackDevicePermissionService.AssertNotNull(nameof(fallbackDevicePermissionService));
			
			_permissionServiceMapping = permissionServiceMapping;
			_fallbackDevicePermissionService = fallbackDevicePermissionService;
		}

		public Task<PermissionStatus> CheckPermissionStatusAsync(Contract.Permission.Permission permission)
		{
			return GetDevicePermissionService(permission)
				.CheckPermissionStatusAsync(permission);
		}

		public bool OpenAppSettings()
		{
			return _fallbackDevicePermissionService
				.OpenAppSettings();
		}

		public Task<PermissionStatus> RequestPermissionAsync(Contract.Permission.Permission permission)
		{
			return GetDevicePermissionService(permission)
				.RequestPermissionAsync(permission);
		}

		public Task<bool> ShouldShowRequestPermissionRationaleAsync(Contract.Permission.Permission permission)
		{
			return GetDevicePermissionService(permission)
				.ShouldShowRequestPermissionRationaleAsync(permission);
		}

		/// <summary>
		/// Example: if the mapping holds an entry only for permission A, a request for A uses that
		/// entry and a request for B uses the fallback. An empty mapping sends every call to the
		/// fallback.
		/// </summary>
		private IDevicePermissionService GetDevicePermissionService(Contract.Permission.Permission permission)
		{
			if (_permissionServiceMapping.TryGetValue(permission, out var devicePermissionService))
			{
				return devicePermissionService;
			}

			return _fallbackDevicePermissionService;
		}
	}
}
