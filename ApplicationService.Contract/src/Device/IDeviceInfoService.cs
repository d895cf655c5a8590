/*
 * Read-only contract describing the current device: its platform, idiom, model, maker, name, OS
 * version, physical or virtual type, and its current and preferred cultures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ApplicationService.Contract.Device
{
    public interface IDeviceInfoService
    {
        /// <summary>
        /// Platform, Idiom and Type each fall back to an Unknown zero value.
        /// </summary>
        Platform Platform { get; }

        Idiom Idiom { get; }

        string Model { get; }

        string Manufacturer { get; }

        string Name { get; }

        string OsVersion { get; }

        DeviceType Type { get; }

        CultureInfo CurrentCultureInfo { get; }

        IEnumerable<CultureInfo> PreferedCultureInfos { get; }
    }
}
