/*
 * Turns a query-string reference into a location context by parsing it, reading an external
 * reference and a location id under any of three accepted key spellings, and searching locations
 * through the injected search service. The external reference is tried first: one match wins
 * outright, and several matches are narrowed by the location id. If that gives no result, the
 * location id alone is searched. Anything other than a single clear match ends in
 * LocationNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Service.Location;
using Business.Contract.Model.Location;
using Business.Contract.Model.Drawing;
using Business.Contract.Service.Search;
using Common.Extension;
using Presentation.Contract.Context;
using Presentation.Implementation.Context;
using Presentation.ViewModel.PlanViewer;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer
{
    public class PlanViewerNavigationLocationResolver: IPlanViewerLocationResolver
    {
        private readonly ILocationSearchService _locationSearchService;
        /// <summary>
        /// Invoked once per search to get the builder for that search's filter.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<ILocation>> _filterBuilderFactory;

        public PlanViewerNavigationLocationResolver(
            ILocationSearchService locationSearchService,
            Func<ISearchWithFieldFilterBuilder<ILocation>> filterBuilderFactory)
        {
            locationSearchService.AssertNotNull(nameof(locationSearchService));
            filterBuilderFactory.AssertNotNull(nameof(filterBuilderFactory));

            _locationSearchService = locationSearchService;
            _filterBuilderFactory = filterBuilderFactory;
        }
        
        public async Task<ILocationContext> ResolveLocationAsync(string data)
        {
            // Null or empty input fails here, before any parsing.
            data.Assert(nameof(data), s => !string.IsNullOrEmpty(s), "data cannot be null or empty");

            // Input that cannot be parsed as a query string is reported as a malformed URI.
            if (!data.TryParseQueryString(out var query, true))
            {
                throw new UriFormatException();
            }

            // Either value may be null when none of its accepted keys is present.
            string locationExternalReference = GetLocationExternalReferenceFromQuery(query);
            string locationId = GetLocationIdFromQuery(query);

            if(!string.IsNullOrEmpty(locationExternalReference))
            {
                var filterForExtRef = _filterBuilderFactory.Invoke()
                    .AddAttributeFilter(l => l.ExternalReference == locationExternalReference)
                    .Build();

                var locations = await _locationSearchService.SearchLocationsAsync(filterForExtRef);

                // A unique external-reference match is returned without consulting the location
                // id.
                if (locations.Count == 1)
                {
                    var locationSearchAggregate = locations.ElementAt(0);
                    return new LocationContext { Drawing = locationSearchAggregate.Drawing, Location = locationSearchAggregate.Location };
                }

                // With zero or several matches, the location id picks among them; e.g. two hits
                // with ids A and B and locationId B returns B. If none has that id, control falls
                // through to the id search.
                var locationSearchResult = locations.FirstOrDefault(l => l.Id == locationId);
                if (locationSearchResult != null)
                {
                    return new LocationContext { Drawing = locationSearchResult.Drawing, Location = locationSearchResult.Location };
                }
            }

            // Reached when no external reference was given or it gave no usable result; this
            // search must also find exactly one location.
            if (!string.IsNullOrEmpty(locationId))
            {
                var filterForLocationId = _filterBuilderFactory.Invoke()
                    .AddAttributeFilter(l => l.Id == locationId)
                    .Build();

                var locations = await _locationSearchService.SearchLocationsAsync(filterForLocationId);

                if (locations.Count == 1)
                {
                    var locationSearchAggregate = locations.ElementAt(0);
                    return new LocationContext { Drawing = locationSearchAggregate.Drawing, Location = locationSearchAggregate.Location };
                }
            }

            // If there are multiple results or the location was not found
            throw new LocationNotFoundException("Location not found");
        }

        private string GetLocationExternalReferenceFromQuery(IDictionary<string, string> query)
        {
            // Keys are checked in this order, so externalReference wins over external-reference
            // and ExtRef when several are present.
            if (query.ContainsKey("externalReference"))
            {
                return query["externalReference"];
            }

            if (query.ContainsKey("external-reference"))
            {
                return query["external-reference"];
            }

            if (query.ContainsKey("ExtRef"))
            {
                return query["ExtRef"];
            }

            return null;
        }

        private string GetLocationIdFromQuery(IDictionary<string, string> query)
        {
            // Same precedence rule as for the external reference: locationId, then location-id,
            // then LocID.
            if (query.ContainsKey("locationId"))
            {
                return query["locationId"];
            }

            if (query.ContainsKey("location-id"))
            {
                return query["location-id"];
            }

            if (query.ContainsKey("LocID"))
            {
                return query["LocID"];
            }

            return null;
        }
    }
}
