/*
 * Reads library credits from a JSON array that a caller-supplied stream factory provides. Each
 * entry is mapped onto ILibraryCredit through JSON property names, and the whole list is returned
 * as an already-completed task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common.Extension;
using Newtonsoft.Json;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider
{
    public class DotnetProjectLicenseJsonLibraryCreditProvider : ILibraryCreditProvider
    {
        /// <summary>
        /// The factory is stored rather than called here, so each GetCreditsAsync call opens a
        /// fresh stream and the using blocks dispose it.
        /// </summary>
        public DotnetProjectLicenseJsonLibraryCreditProvider(Func<Stream> jsonFileStreamProvider)
        {
            jsonFileStreamProvider.AssertNotNull(nameof(jsonFileStreamProvider));
            _jsonFileStreamProvider = jsonFileStreamProvider;
        }

        public Task<IEnumerable<ILibraryCredit>> GetCreditsAsync()
        {
            using (var inputStream = _jsonFileStreamProvider())
            using (var streamReader = new StreamReader(inputStream))
            {
                // The whole file is read and deserialized into a List before the stream is
                // disposed; the lazy Cast then runs over that list. A JSON literal null yields a
                // null list, and Cast throws ArgumentNullException.
                return Task.FromResult(
                    JsonConvert.DeserializeObject<List<JsonLibraryCredit>>(streamReader.ReadToEnd()).Cast<ILibraryCredit>());
            }
        }

        readonly Func<Stream> _jsonFileStreamProvider;


        /// <summary>
        /// Maps the JSON keys onto ILibraryCredit members; for example, "PackageName" fills Title
        /// and "PackageUrl" fills ProjectUrl.
        /// </summary>
        class JsonLibraryCredit : ILibraryCredit
        {
            [JsonProperty("PackageName")]
            public string Title { get; set; }

            [JsonProperty("Description")]
            public string Description { get; set; }

            [JsonProperty("PackageUrl")]
            public string ProjectUrl { get; set; }

            [JsonProperty("PackageVersion")]
            public string Version { get; set; }

            [JsonProperty("LicenseUrl")]
            public string LicenseUrl { get; set; }

            [JsonProperty("LicenseType")]
            public string LicenseType { get; set; }

            [JsonProperty("LicenseText")]
            public string LicenseText { get; set; }
        }
    }
}
