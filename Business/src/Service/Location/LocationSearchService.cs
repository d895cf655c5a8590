/*
 * Searches project locations stored in Realm and returns lists of location aggregates that are
 * converted item by item. Both public search methods resolve the project context and run their
 * work through ExecuteInRealmThreadAsync, and each calls SearchRealmEntities. SearchRealmEntities
 * builds a RealmQueryBuilder from an interface-to-Realm mapping registry, wraps it in a sub-query
 * decorator keyed on location id, and materializes the matches. The with-items variant also runs
 * the issue and process searches with their own filters, counts matches per location id, and can
 * drop locations that have no matches. Results are handed to a RealmLazyReadOnlyListAdapter with a
 * delegate that converts and resolves the location and its drawing and builds the aggregate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Location;
using Business.Contract.Service.Search;
using Business.Extension.Context;
using Business.Model;
using Business.Model.EntityConverter;
using Business.Service.Search;
using Business.Service.Search.Query;
using Common.Contract.Logger;
using Common.Extension;
using Common.Query;
using Data.RealmDatabase;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;
using Realms;

namespace Business.Service.Location
{
    /// <summary>
    /// Implements IRealmSearchService as well as the public contract, so callers holding an open
    /// realm can reuse SearchRealmEntities and get raw RealmLocation results instead of converted
    /// aggregates.
    /// </summary>
    internal class LocationSearchService :
        ILocationSearchService,
        IRealmSearchService<RealmLocation, ILocation>
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
        /// <summary>
        /// The issue and process search services are used only for their raw SearchRealmEntities
        /// results, evaluated against the same realm instance the location search uses.
        /// </summary>
        private readonly IRealmSearchService<RealmIssue, IIssue> _realmIssueSearchService;
        private readonly IRealmSearchService<RealmProcess, IProcess> _realmProcessSearchService;

        public LocationSearchService(ILogger logger,
                                     IBusinessContextManager businessContextManager,
                                     IProjectContextProvider projectContextProvider,
                                     IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
                                     IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter,
                                     IRealmSearchService<RealmIssue, IIssue> realmIssueSearchService,
                                     IRealmSearchService<RealmProcess, IProcess> realmProcessSearchService)
        {
            // Every dependency is checked before any field is assigned.
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
            drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
            realmIssueSearchService.AssertNotNull(nameof(realmIssueSearchService));
            realmProcessSearchService.AssertNotNull(nameof(realmProcessSearchService));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _locationEntityConverter = locationEntityConverter;
            _drawingEntityConverter = drawingEntityConverter;
            _realmIssueSearchService = realmIssueSearchService;
            _realmProcessSearchService = realmProcessSearchService;
            _locationEntityConverter = locationEntityConverter;
        }

        #region Public interfaces

        public Task<IReadOnlyList<ILocationSearchAggregate>> SearchLocationsAsync(
            ISearchWithFieldFilter<ILocation> locationFilter)
        {
            // Passes an identity handler, so the private overload keeps the order the Realm query
            // produced.
            return SearchLocationsAsync(locationFilter, locations => locations);
        }

        public Task<IReadOnlyList<ILocationSearchWithItemsAggregate>> SearchLocationsWithItemsAsync(
            ISearchWithFieldFilter<ILocation> locationFilter,
            ISearchWithFieldFilter<IIssue> issueFilter,
            ISearchWithFieldFilter<IProcess> processFilter,
            bool includeLocationWithNoItems = true)
        {
            locationFilter.AssertNotNull(nameof(locationFilter));

            // The project context is looked up on every call, so each search runs against the
            // realm service of the project that is current at that moment.
            var businessContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            var projectRealmService = businessContext.ProjectRealmService;

            // Every query and every read of projectRealm happens inside this callback, because
            // Realm objects are bound to the thread whose realm produced them.
            return projectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<ILocationSearchWithItemsAggregate>>(projectRealm =>
            {
                var locations = SearchRealmEntities(projectRealm, locationFilter);
                // The id set lets the count queries below discard issues and processes whose
                // location is not in the result, with one hash lookup per item.
                var realmLocationIdHashSet = new HashSet<string>(locations.Select(d => d.Id));

                // Example: locations A and B are found, and the issues match at A, A and C; C is
                // dropped by the id set, giving {A: 2}. B has no key, so later lookups for B read
                // 0.
                var issueCountPerLocationDic = _realmIssueSearchService.SearchRealmEntities(projectRealm, issueFilter)
                                                                       .Where(i =>
                                                                                  realmLocationIdHashSet.Contains(
                                                                                      i.LocationId))
                                                                       .GroupBy(i => i.LocationId)
                                                                       .ToDictionary(g => g.Key, g => g.Count());
                var processCountPerLocationDic = _realmProcessSearchService.SearchRealmEntities(projectRealm, processFilter)
                                                                           .Where(i =>
                                                                                      realmLocationIdHashSet.Contains(
                                                                                          i.LocationId))
                                                                           .GroupBy(i => i.LocationId)
                                                                           .ToDictionary(g => g.Key, g => g.Count());

                // With the flag false, a location stays only if at least one of its two counts is
                // above zero; in the example A (2 issues) stays and B (0, 0) is removed. ToList
                // fixes the filtered list before it is given to the adapter.
                if (!includeLocationWithNoItems)
                {
                    locations = locations
                                .Where(d =>
                                {
                                    string realmLocationId = d.Id;
                                    // TryGetValue sets the out value to 0 when the key is missing,
                                    // so locations without matches count as zero rather than
                                    // throwing.
                                    issueCountPerLocationDic.TryGetValue(realmLocationId, out int issueCount);
                                    processCountPerLocationDic.TryGetValue(realmLocationId, out int processCount);
                                    return issueCount > 0 || processCount > 0;

                                })
                                .ToList();
                }

                // The adapter gets the realm service, the raw location list and a conversion
                // delegate. The two count dictionaries are captured by this delegate and read
                // whenever a location is converted.
                return new RealmLazyReadOnlyListAdapter<RealmLocation, ILocationSearchWithItemsAggregate>(
                    projectRealmService, locations,
                    async realmLocation =>
                    {
                        // One conversion context is shared by the location and drawing conversions
                        // and is disposed once the aggregate has been built.
                        using (var conversionContext = ConversionContext.CreateNew())
                        {
                            var unresolvedLocation = _locationEntityConverter.Convert(realmLocation,
                                                                                      conversionContext);
                            var unresolvedDrawing = _drawingEntityConverter.Convert(realmLocation.Drawing,
                                                                                    conversionContext);

                            // Both resolutions run concurrently, and neither Entity is read until
                            // both have completed.
                            await Task.WhenAll(
                                unresolvedLocation.ResolveAsync(),
                                unresolvedDrawing.ResolveAsync());

                            // The counts are looked up again here because the filter above only
                            // decided whether a location is included; the aggregate needs the
                            // actual numbers.
                            string realmLocationId = realmLocation.Id;
                            issueCountPerLocationDic.TryGetValue(realmLocationId, out int issueCount);
                            processCountPerLocationDic.TryGetValue(realmLocationId, out int processCount);

                            // The resolved location is used both as the aggregate's root entity
                            // and as its Location property.
                            return new LocationSearchWithItemsAggregate(unresolvedLocation.Entity)
                            {
                                Location = unresolvedLocation.Entity,
                                Drawing = unresolvedDrawing.Entity,
                                MatchingIssueCount = issueCount,
                                MatchingProcessCount = processCount
                            };
                        }
                    });
            });
        }

        /// <summary>
        /// The caller supplies the realm, and the returned RealmLocation objects belong to it; both
        /// public methods call this inside ExecuteInRealmThreadAsync so the results are used on the
        /// realm's own thread.
        /// </summary>
        public IReadOnlyList<RealmLocation> SearchRealmEntities(Realms.Realm realm, ISearchWithFieldFilter<ILocation> filter)
        {
            // The builder rewrites ILocation filter expressions into RealmLocation queries through
            // the mapping registry, which is built for this specific realm.
            var realmQueryBuilder = new RealmQueryBuilder<RealmLocation, ILocation>(_logger,
                                                                          realm,
                                                                          GetAbstractionMappingRegistry(realm),
                                                                          GetAttachedPropertyMappingRegistry());

            // The decorator wraps the builder, using the location id on both the interface and the
            // Realm model.
            var realmSubQueryRealmQueryBuilderDecorator = BuildRealmSubQueryRealmQueryBuilderDecorator(realm);

            // The timing scope covers both building and running the query, because ToList forces
            // the query to execute inside it.
            using (_logger.Time("Searching locations : Building and executing Realm query"))
            {
                var resultRealmLocations =
                    realmSubQueryRealmQueryBuilderDecorator.Decorate(realmQueryBuilder, filter).ToList();

                return resultRealmLocations;
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Holds a resolved location and its drawing; each setter raises a property change only
        /// when the value actually differs.
        /// </summary>
        class LocationSearchAggregate : BaseAggregate<ILocation>, ILocationSearchAggregate
        {
            private ILocation _location;
            private IDrawing _drawing;

            public LocationSearchAggregate(ILocation rootEntity) : base(rootEntity)
            {
            }

            public ILocation Location
            {
                get => _location;
                set
                {
                    // The static object.Equals treats two nulls as equal, so setting null on a
                    // property that is already null raises no notification.
                    if (Equals(_location, value))
                    {
                        return;
                    }

                    _location = value;
                    OnPropertyChanged(nameof(Location));
                }
            }

            public IDrawing Drawing
            {
                get => _drawing;
                set
                {
                    if (Equals(_drawing, value))
                    {
                        return;
                    }

                    _drawing = value;
                    OnPropertyChanged(nameof(Drawing));
                }
            }
        }


        /// <summary>
        /// Adds the matching issue and process counts to the base aggregate and raises a change
        /// only when an integer value differs.
        /// </summary>
        class LocationSearchWithItemsAggregate : LocationSearchAggregate, ILocationSearchWithItemsAggregate
        {
            private int _matchingIssueCount;
            private int _matchingProcessCount;

            public LocationSearchWithItemsAggregate(ILocation rootEntity) : base(rootEntity)
            {
            }

            public int MatchingIssueCount
            {
                get => _matchingIssueCount;
                set
                {
                    if (_matchingIssueCount == value)
                        return;

                    _matchingIssueCount = value;
                    OnPropertyChanged(nameof(MatchingIssueCount));
                }
            }

            public int MatchingProcessCount
            {
                get => _matchingProcessCount;
                set
                {
                    if (_matchingProcessCount == value)
                        return;

                    _matchingProcessCount = value;
                    OnPropertyChanged(nameof(MatchingProcessCount));
                }
            }
        }

        /// <summary>
        /// When sortingHandler is omitted it is null, and the list stays in query order; otherwise
        /// its returned list replaces the query result before conversion.
        /// </summary>
        private Task<IReadOnlyList<ILocationSearchAggregate>> SearchLocationsAsync(
            ISearchWithFieldFilter<ILocation> locationFilter,
            Func<IReadOnlyList<RealmLocation>, IReadOnlyList<RealmLocation>> sortingHandler = default)
        {
            locationFilter.AssertNotNull(nameof(locationFilter));

            var businessContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            var projectRealmService = businessContext.ProjectRealmService;

            return projectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<ILocationSearchAggregate>>(projectRealm =>
            {
                var locations = SearchRealmEntities(projectRealm, locationFilter);

                if (sortingHandler != default)
                {
                    locations = sortingHandler(locations);
                }

                return new RealmLazyReadOnlyListAdapter<RealmLocation, ILocationSearchAggregate>(
                    projectRealmService, locations,
                    async realmLocation =>
                    {
                        // The conversion steps here mirror the with-items delegate, except that no
                        // counts are attached.
                        using (var conversionContext = ConversionContext.CreateNew())
                        {
                            var unresolvedLocation = _locationEntityConverter.Convert(realmLocation,
                                                                                      conversionContext);
                            var unresolvedDrawing = _drawingEntityConverter.Convert(realmLocation.Drawing,
                                                                                    conversionContext);

                            await Task.WhenAll(
                                unresolvedLocation.ResolveAsync(),
                                unresolvedDrawing.ResolveAsync());

                            return new LocationSearchAggregate(unresolvedLocation.Entity)
                            {
                                Location = unresolvedLocation.Entity,
                                Drawing = unresolvedDrawing.Entity
                            };
                        }
                    });
            });
        }

        /// <summary>
        /// Maps each interface type to a visitor that rewrites its members to the named Realm
        /// properties. Only the properties listed in each dictionary are mapped. Every visitor
        /// receives the same registry instance, so entries added after it was constructed are still
        /// visible to it. Each visitor is also given a factory over realm.All for its Realm type,
        /// bound to the realm passed in.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAbstractionMappingRegistry(Realms.Realm realm)
        {
            var mappingRegistry = new Dictionary<Type, ExpressionVisitor>();
            mappingRegistry.Add(
                typeof(IUser),
                new ConverterExpressionVisitor<IUser, RealmUser>(mappingRegistry,
                                                                 new Dictionary<string, string>
                                                                 {
                                                                     {nameof(IUser.Id), nameof(RealmUser.Id)},
                                                                     {
                                                                         nameof(IUser.DisplayName),
                                                                         nameof(RealmUser.DisplayName)
                                                                     },
                                                                 },
                                                                 () => realm.All<RealmUser>()));
            mappingRegistry.Add(
                typeof(ITeam),
                new ConverterExpressionVisitor<ITeam, RealmTeam>(mappingRegistry,
                                                                 new Dictionary<string, string>
                                                                 {
                                                                     {nameof(ITeam.Id), nameof(RealmTeam.Id)},
                                                                     {
                                                                         nameof(ITeam.Name),
                                                                         nameof(RealmTeam.Name)
                                                                     },
                                                                 },
                                                                 () => realm.All<RealmTeam>()));
            // The location entry maps Id, Title, CreatedByUser, CreatedDate and ExternalReference;
            // CreatedByUser is an IUser, and the IUser entry added above sits in the same
            // registry.
            mappingRegistry.Add(
                typeof(ILocation),
                new ConverterExpressionVisitor<ILocation, RealmLocation>(mappingRegistry,
                                                                         new Dictionary<string, string>
                                                                         {
                                                                             {
                                                                                 nameof(ILocation.Id),
                                                                                 nameof(RealmLocation.Id)
                                                                             },
                                                                             {
                                                                                 nameof(ILocation.Title),
                                                                                 nameof(RealmLocation.Title)
                                                                             },
                                                                             {
                                                                                 nameof(ILocation.CreatedByUser),
                                                                                 nameof(RealmLocation.CreatedByUser)
                                                                             },
                                                                             {
                                                                                 nameof(ILocation.CreatedDate),
                                                                                 nameof(RealmLocation.CreatedDate)
                                                                             },
                                                                             {
                                                                                 nameof(ILocation.ExternalReference),
                                                                                 nameof(RealmLocation.ExternalReference)
                                                                             },
                                                                         },
                                                                         () => realm.All<RealmLocation>()));
            return mappingRegistry;
        }

        /// <summary>
        /// Returns a new, empty dictionary on every call, so the query builder gets no
        /// attached-property mappings.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAttachedPropertyMappingRegistry()
        {
            var attachedPropertyMappingRegistry = new Dictionary<Type, ExpressionVisitor>();

            return attachedPropertyMappingRegistry;
        }

        /// <summary>
        /// Builds the decorator with selectors that read the id from the interface and from the
        /// Realm model, and passes 200 as the third argument.
        /// </summary>
        private RealmSubQueryRealmQueryBuilderDecorator<RealmLocation, ILocation>
            BuildRealmSubQueryRealmQueryBuilderDecorator(Realms.Realm projectRealm)
        {
            return new RealmSubQueryRealmQueryBuilderDecorator<RealmLocation, ILocation>(
                location => location.Id,
                realmLocation => realmLocation.Id,
                200);
        }

        #endregion
    }
}
