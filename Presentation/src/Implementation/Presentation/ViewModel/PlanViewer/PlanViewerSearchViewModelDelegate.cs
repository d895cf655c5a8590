/*
 * Keeps the plan viewer's search mode as a per-project preference and runs drawing or location
 * searches whose results come back as titled groups of result item view models. The mode is stored
 * as text under one fixed key. The two private Convert overloads turn the enum into that text and
 * back, so a value written by SetSearchModeAsync reads back through GetSearchModeAsync.
 * SearchAsync builds filters from the injected builder factories and calls the search service for
 * the chosen mode. It then groups, sorts and maps the results into view models with the injected
 * factories. Apart from the readonly dependencies set in the constructor, the class keeps no state
 * between calls.
 */
using Business.Contract.Service.Drawing;
using Business.Contract.Service.Location;
using Business.Contract.Service.Project;
using Business.Contract.Service.Search;
using Common.Collection;
using Common.Contract.Storage;
using Common.Extension;
using Presentation.ViewModel.PlanViewer;
using Presentation.ViewModel.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Presentation.Implementation.Presentation.ViewModel.PlanViewer
{
    public class PlanViewerSearchViewModelDelegate : IPlanViewerSearchViewModelDelegate
    {
        #region Fields

        /// <summary>
        /// Fixed key for the stored mode text. If it changes, modes saved under the old key are no
        /// longer found, so GetSearchModeAsync returns Drawing.
        /// </summary>
        private const string _planViewerSearchModeProjectPreferenceStorageKey = "planViewerSearchModeProjectPreferenceStorageKey";

        private readonly IProjectPreferenceStorageService _projectPreferenceStorageService;

        private readonly IDrawingSearchService _drawingSearchService;

        private readonly ILocationSearchService _locationSearchService;

        /// <summary>
        /// SearchAsync calls each builder factory on every search, so filters added for one search
        /// text are built on a builder taken for that call alone.
        /// </summary>
        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Drawing.IDrawing>> _drawingSearchFilterBuilderFactory;

        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Location.ILocation>> _locationSearchFilterBuilderFactory;

        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Issue.IIssue>> _issueSearchFilterBuilderFactory;

        private readonly Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> _processSearchFilterBuilderFactory;

        /// <summary>
        /// Wraps each drawing's image resource before it goes to the drawing result item factory.
        /// </summary>
        private readonly Func<global::Business.Contract.Model.Resource.IResource, ResourceViewModel> _resourceViewModelFactory;

        /// <summary>
        /// The int argument receives the drawing's matching issue count plus its matching process
        /// count.
        /// </summary>
        private readonly Func<global::Business.Contract.Model.Drawing.IDrawing, IResourceViewModel, int, DrawingSearchResultItemViewModel> _drawingSearchResultItemViewModelFactory;

        /// <summary>
        /// The int argument receives the location's matching issue count plus its matching process
        /// count, as in the drawing case.
        /// </summary>
        private readonly Func<global::Business.Contract.Model.Drawing.IDrawing, global::Business.Contract.Model.Location.ILocation, int, LocationSearchResultItemViewModel> _locationSearchResultItemViewModelFactory;
        #endregion

        #region Constructors

        public PlanViewerSearchViewModelDelegate(
            IProjectPreferenceStorageService projectPreferenceStorageService,
            IDrawingSearchService drawingSearchService,
            Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Drawing.IDrawing>> drawingSearchFilterBuilderFactory,
            ILocationSearchService locationSearchService,
            Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Location.ILocation>> locationSearchFilterBuilderFactory,
            Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Issue.IIssue>> issueSearchFilterBuilderFactory,
            Func<ISearchWithFieldFilterBuilder<global::Business.Contract.Model.Process.IProcess>> processSearchFilterBuilderFactory,
            Func<global::Business.Contract.Model.Resource.IResource, ResourceViewModel> resourceViewModelFactory,
            Func<global::Business.Contract.Model.Drawing.IDrawing, IResourceViewModel, int, DrawingSearchResultItemViewModel>
                drawingSearchResultItemViewModelFactory,
            Func<global::Business.Contract.Model.Drawing.IDrawing, global::Business.Contract.Model.Location.ILocation, int, LocationSearchResultItemViewModel>
                locationSearchResultItemViewModelFactory)
        {
            // All ten arguments go through AssertNotNull before any field is assigned.
            projectPreferenceStorageService.AssertNotNull(nameof(projectPreferenceStorageService));
            drawingSearchService.AssertNotNull(nameof(drawingSearchService));
            drawingSearchFilterBuilderFactory.AssertNotNull(nameof(drawingSearchFilterBuilderFactory));
            locationSearchService.AssertNotNull(nameof(locationSearchService));
            locationSearchFilterBuilderFactory.AssertNotNull(nameof(locationSearchFilterBuilderFactory));
            issueSearchFilterBuilderFactory.AssertNotNull(nameof(issueSearchFilterBuilderFactory));
            processSearchFilterBuilderFactory.AssertNotNull(nameof(processSearchFilterBuilderFactory));
            resourceViewModelFactory.AssertNotNull(nameof(resourceViewModelFactory));
            drawingSearchResultItemViewModelFactory.AssertNotNull(nameof(drawingSearchResultItemViewModelFactory));
            locationSearchResultItemViewModelFactory.AssertNotNull(nameof(locationSearchResultItemViewModelFactory));

            _projectPreferenceStorageService = projectPreferenceStorageService;
            _drawingSearchService = drawingSearchService;
            _drawingSearchFilterBuilderFactory = drawingSearchFilterBuilderFactory;
            _locationSearchService = locationSearchService;
            _locationSearchFilterBuilderFactory = locationSearchFilterBuilderFactory;
            _issueSearchFilterBuilderFactory = issueSearchFilterBuilderFactory;
            _processSearchFilterBuilderFactory = processSearchFilterBuilderFactory;
            _resourceViewModelFactory = resourceViewModelFactory;
            _drawingSearchResultItemViewModelFactory = drawingSearchResultItemViewModelFactory;
            _locationSearchResultItemViewModelFactory = locationSearchResultItemViewModelFactory;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Falls back to Drawing when nothing is stored or the stored text names no known mode, so
        /// a missing or unreadable preference never fails the call.
        /// </summary>
        public async Task<SearchMode> GetSearchModeAsync()
        {
            // RestoreAsync is reached only after ContainsAsync reports the key, so a project with
            // no saved mode goes straight to the Drawing default.
            var doesContain = await _projectPreferenceStorageService.ContainsAsync(
                _planViewerSearchModeProjectPreferenceStorageKey);
            if (doesContain)
            {
                var raw = await _projectPreferenceStorageService.RestoreAsync(
                    _planViewerSearchModeProjectPreferenceStorageKey);
                // Resolves to the string overload. For example, stored text "Location" gives
                // SearchMode.Location, while "location" gives null and so falls through to
                // Drawing.
                var value = Convert(raw);
                if (value != null)
                {
                    return value.Value;
                }
            }

            return SearchMode.Drawing;
        }

        /// <summary>
        /// An existing entry is removed before saving, so the key only ever holds the last mode
        /// written.
        /// </summary>
        public async Task SetSearchModeAsync(SearchMode searchMode)
        {
            var doesContain = await _projectPreferenceStorageService.ContainsAsync(
                _planViewerSearchModeProjectPreferenceStorageKey);
            if (doesContain)
            {
                await _projectPreferenceStorageService.RemoveAsync(_planViewerSearchModeProjectPreferenceStorageKey);
            }

            // Resolves to the enum overload. For example, SearchMode.Location is saved as the text
            // "Location", which the string overload maps back on the next read.
            await _projectPreferenceStorageService.SaveAsync(
                _planViewerSearchModeProjectPreferenceStorageKey,
                Convert(searchMode));
        }

        /// <summary>
        /// Returns an empty list for a mode other than Drawing or Location. Each group's key is a
        /// title, so two groups with equal titles but different ids stay separate entries with the
        /// same key.
        /// </summary>
        public async Task<IReadOnlyList<IGrouping<string, BaseSearchResultItemViewModel>>>
            SearchAsync(SearchMode searchMode, string searchText)
        {
            var result = new List<IGrouping<string, BaseSearchResultItemViewModel>>();

            if (searchMode == SearchMode.Drawing)
            {
                // A builder with no filter added leaves the drawing search unrestricted by title.
                var drawingSearchFilterBuilder = _drawingSearchFilterBuilderFactory();
                // An empty or null search text adds no filter, so every drawing is returned.
                if (!string.IsNullOrEmpty(searchText))
                {
                    // A drawing matches when either its own title or its drawing set's title
                    // contains the text, ignoring case.
                    drawingSearchFilterBuilder.AddAttributeFilter(
                        d => d.Title.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                            d.DrawingSet.Title.Contains(
                                searchText,
                                StringComparison.InvariantCultureIgnoreCase));
                }

                // The issue and process builders get no filters, so the counts cover every issue
                // and process the services return for each item.
                var issueSearchFilterBuilder = _issueSearchFilterBuilderFactory();
                var processSearchFilterBuilder = _processSearchFilterBuilderFactory();

                // Results are grouped by drawing set, and sets are compared by Id through
                // LambdaEqualityComparer, so separate set objects with the same Id fall into one
                // group. Groups are ordered by the set's Sort and items within a group by the
                // drawing's Sort. For example, drawings A (set S1, Sort 2), B (set S1, Sort 1) and
                // C (set S2), with S2.Sort below S1.Sort, give the groups [S2: C] and [S1: B, A].
                var drawingResults =
                    from g in (
                            await _drawingSearchService.SearchDrawingsWithItemsAsync(
                                drawingSearchFilterBuilder.Build(),
                                issueSearchFilterBuilder.Build(),
                                processSearchFilterBuilder.Build(),
                                true))
                        .GroupBy(
                            d => d.Drawing.DrawingSet,
                            LambdaEqualityComparer.Create<global::Business.Contract.Model.Drawing.IDrawingSet, string>(ds => ds.Id, null))
                    orderby g.Key.Sort
                    select new Grouping<string, BaseSearchResultItemViewModel>
                           {
                               // The Id is used only to build the groups. The set's Title becomes
                               // the visible key.
                               Key = g.Key.Title,
                               Values = (from d in g
                                         orderby d.Drawing.Sort
                                         select _drawingSearchResultItemViewModelFactory(d.Drawing,
                                                                                         _resourceViewModelFactory(
                                                                                             d.Drawing.DrawingImageResource),
                                                                                         d.MatchingIssueCount + d.MatchingProcessCount)).ToList()
                           };

                result.AddRange(drawingResults);
            }
            else if (searchMode == SearchMode.Location)
            {
                var locationSearchFilterBuilder = _locationSearchFilterBuilderFactory();
                // An empty or null search text adds no filter, so every location is returned.
                if (!string.IsNullOrEmpty(searchText))
                {
                    locationSearchFilterBuilder.AddAttributeFilter(l => l.Title.Contains(searchText, StringComparison.InvariantCultureIgnoreCase));
                }

                var issueSearchFilterBuilder = _issueSearchFilterBuilderFactory();
                var processSearchFilterBuilder = _processSearchFilterBuilderFactory();

                // Locations are grouped by their drawing, compared by drawing Id, and groups are
                // ordered by the drawing's Sort. Within a group, items are ordered by the mapped
                // view model's Title rather than by a sort field. For example, a location with 3
                // matching issues and 2 matching processes is created with a count of 5.
                var locationResults =
                    from g in (
                            await _locationSearchService.SearchLocationsWithItemsAsync(
                                locationSearchFilterBuilder.Build(),
                                issueSearchFilterBuilder.Build(),
                                processSearchFilterBuilder.Build(),
                                true))
                        .GroupBy(
                            l => l.Drawing,
                            LambdaEqualityComparer.Create<global::Business.Contract.Model.Drawing.IDrawing, string>(ds => ds.Id, null))
                    orderby g.Key.Sort
                    select new Grouping<string, BaseSearchResultItemViewModel>
                           {
                               // As with drawing sets, the drawing's Title is the visible key, so
                               // two drawings with equal titles give two groups with the same key.
                               Key = g.Key.Title,
                               Values = (from l in g
                                         select _locationSearchResultItemViewModelFactory(l.Drawing, l.Location, l.MatchingIssueCount + l.MatchingProcessCount)).OrderBy
                                         (vm => vm.Title).ToList()
                           };

                result.AddRange(locationResults);
            }

            // A new list is built on every call, so callers never share one result list.
            return result;
        }

        /// <summary>
        /// Uses nameof for each member, so the stored text stays identical to the case labels in
        /// the string overload and the two overloads cannot drift apart.
        /// </summary>
        private static string Convert(SearchMode searchMode)
        {
            switch (searchMode)
            {
                case SearchMode.Drawing: return nameof(SearchMode.Drawing);
                case SearchMode.Location: return nameof(SearchMode.Location);
                // Unknown modes are stored as an empty string, which reads back as null and so as
                // Drawing.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive on the enum member names written by the other
        /// overload; anything else yields null.
        /// </summary>
        private static SearchMode? Convert(string searchMode)
        {
            switch (searchMode)
            {
                case nameof(SearchMode.Drawing): return SearchMode.Drawing;
                case nameof(SearchMode.Location): return SearchMode.Location;
                // Null input also lands here, because a null string matches no case label. So the
                // empty string written for unknown modes and a null restore both give null.
                default: return null;
            }
        }
        #endregion
    }
}
