/*
 * Maps the strings "Physical" and "Virtual" to the matching DeviceType values by passing a fixed
 * two-entry dictionary to the generic key-value enum converter base.
 */
using System.Collections.Generic;
using ApplicationService.Contract.Device;
using Common.Converter.EnumConverter;

namespace Presentation.Implementation.ApplicationService.Device
{
    public class DeviceTypeEnumConverter : KeyValuePairEnumConverter<DeviceType>
    {
        public DeviceTypeEnumConverter() : base(new Dictionary<string, DeviceType>
        {
            { "Physical", DeviceType.Physical },
            { "Virtual", DeviceType.Virtual }
        })
        {
        }
    }
}
