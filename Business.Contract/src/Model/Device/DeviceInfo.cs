/*
 * Mutable value type of seven device description strings; assigning the struct copies all seven
 * fields.
 */
using System;

namespace Business.Contract.Model.Device
{
    public struct DeviceInfo
    {
        public String Device;
        public String DeviceName;
        public String DeviceType;
        public String Idiom;
        public String Manufacturer;
        public String Platform;
        public String Version;
    }
}
