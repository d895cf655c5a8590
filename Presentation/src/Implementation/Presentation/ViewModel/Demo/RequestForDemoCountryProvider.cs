/*
 * Turns the device's specific cultures into country entries for the demo request form. Each
 * culture yields a RegionInfo, and regions sharing an English name collapse into one. Each
 * remaining region becomes a Country carrying its name, two-letter code and dialing prefix.
 * Regions that fail to convert are filtered out, and the result is fixed as an array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Common.Extension;

using Newtonsoft.Json;

using PhoneNumbers;

using Presentation.ViewModel.Demo;

namespace Presentation.Implementation.Presentation.ViewModel.Demo {
    /// <summary>
    /// Builds the country list once, on first access, from the specific cultures installed on the
    /// device.
    /// </summary>
    public class RequestForDemoCountryProvider {

        /// <summary>
        /// A Lazy built from a factory uses ExecutionAndPublication, so concurrent first reads run
        /// the culture scan only once.
        /// </summary>
        private readonly Lazy<IEnumerable<RequestForDemoViewModel.ICountry>> _countries;

        public IEnumerable<RequestForDemoViewModel.ICountry> Countries => _countries.Value;

        public RequestForDemoCountryProvider() {
            // Several cultures share a region: en-US and es-US both give United States, which
            // DistinctBy reduces to a single entry.
            _countries = new Lazy<IEnumerable<RequestForDemoViewModel.ICountry>>(() =>
                CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                           .Select(ci => new RegionInfo(ci.Name))
                           .DistinctBy(ri => ri.EnglishName)
                           .Select(ri => {
                               // Regions that the phone library or RegionInfo cannot handle are
                               // dropped rather than failing the whole list.
                               try {
                                   return new Country {
                                       DisplayName = ri.EnglishName,
                                       CountryCode = ri.TwoLetterISORegionName,
                                       PhoneNumberPrefix = $"+{PhoneNumberUtil.GetInstance().GetCountryCodeForRegion(ri.TwoLetterISORegionName)}"
                                   };
                               } catch { }
                               // Null marks a dropped region for the Where filter below.
                               return null;
                           })
                           .Where(c => (c != null))
                           .ToArray());
        }

        private class Country : RequestForDemoViewModel.ICountry {
            public string CountryCode { get; set; }
            public string DisplayName { get; set; }
            public string PhoneNumberPrefix { get; set; }
        }
    }
}
