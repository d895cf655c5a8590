/*
 * Searches drawings stored in the project's Realm database by turning a field filter on IDrawing
 * into a Realm query, then wraps each matching drawing in a search aggregate. Each public search
 * method first gets the project context on the caller's thread, then does all Realm work inside
 * ExecuteInRealmThreadAsync on the project realm service. SearchRealmEntities builds the query
 * from two mapping registries and a sub-query decorator. The with-items variant also runs the
 * injected issue and process searches against the same realm, counts the matches per drawing id,
 * and can drop drawings that have no matches. Each RealmDrawing is converted to an aggregate by a
 * delegate that resolves the drawing in its own ConversionContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Drawing;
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
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;
using Realms;

namespace Business.Service.Drawing
{
    /// <summary>
    /// Implements both the public drawing search contract and the Realm-level search contract, so
    /// callers that already hold a Realm can get raw RealmDrawing results from SearchRealmEntities.
    /// </summary>
    internal class DrawingSearchService : IDrawingSearchService, IRealmSearchService<RealmDrawing, IDrawing>
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// Turns a RealmDrawing into an unresolved IDrawing whose Entity is read only after
        /// ResolveAsync has completed.
        /// </summary>
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
        /// <summary>
        /// The issue and process searches are used only by SearchDrawingsWithItemsAsync, to count
        /// matching items per drawing in the same realm.
        /// </summary>
        private readonly IRealmSearchService<RealmIssue, IIssue> _realmIssueSearchService;
        private readonly IRealmSearchService<RealmProcess, IProcess> _realmProcessSearchService;

        public DrawingSearchService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter,
            IRealmSearchService<RealmIssue, IIssue> realmIssueSearchService,
            IRealmSearchService<RealmProcess, IProcess> realmProcessSearchService)
        {
            // Every dependency is asserted before it is stored, so a missing registration fails at
            // construction rather than during the first search.
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
            realmIssueSearchService.AssertNotNull(nameof(realmIssueSearchService));
            realmProcessSearchService.AssertNotNull(nameof(realmProcessSearchService));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _drawingEntityConverter = drawingEntityConverter;
            _realmIssueSearchService = realmIssueSearchService;
            _realmProcessSearchService = realmProcessSearchService;

            _drawingEntityConverter = drawingEntityConverter;
        }


        public Task<IReadOnlyList<IDrawingSearchAggregate>> SearchDrawingsAsync(ISearchWithFieldFilter<IDrawing> drawingFilter)
        {
            // Passes an identity handler, so results keep the order produced by
            // SearchRealmEntities.
            return SearchDrawingsAsync(drawingFilter, drawings => drawings);
        }

        public Task<IReadOnlyList<IDrawingSearchWithItemsAggregate>> SearchDrawingsWithItemsAsync(
            ISearchWithFieldFilter<IDrawing> drawingFilter,
            ISearchWithFieldFilter<IIssue> issueFilter,
            ISearchWithFieldFilter<IProcess> processFilter,
            bool includeDrawingWithNoItems = true)
        {
            // Only drawingFilter is asserted here; issueFilter and processFilter are passed
            // unchecked to the issue and process search services.
            drawingFilter.AssertNotNull(nameof(drawingFilter));

            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            var projectRealmService = projectContext.ProjectRealmService;

            // The drawing, issue and process queries and the dictionaries below are all built
            // inside this callback, so every Realm object is read on the realm thread.
            return projectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<IDrawingSearchWithItemsAggregate>>(
                projectRealm =>
                {

                    var realmDrawings = SearchRealmEntities(projectRealm, drawingFilter);
                    // A hash set gives constant-time membership checks while filtering issues and
                    // processes; duplicate ids collapse into one entry.
                    var realmDrawingIdHashSet = new HashSet<string>(realmDrawings.Select(d => d.Id));

                    // Counts only issues that match issueFilter and also belong to a drawing in
                    // this result. For example, matching issues on drawings A, A and B, with B
                    // filtered out, give {A: 2}. Drawings without matching issues get no key.
                    var issueCountPerDrawingDic = _realmIssueSearchService
                        .SearchRealmEntities(projectRealm, issueFilter)
                        .Where(i => realmDrawingIdHashSet.Contains(i.DrawingId))
                        .GroupBy(i => i.DrawingId)
                        .ToDictionary(g => g.Key,  g => g.Count());

                    // Same counting as for issues, keyed by each matching process's DrawingId.
                    var processCountPerDrawingDic = _realmProcessSearchService
                        .SearchRealmEntities(projectRealm, processFilter)
                        .Where(i => realmDrawingIdHashSet.Contains(i.DrawingId))
                        .GroupBy(i => i.DrawingId)
                        .ToDictionary(g => g.Key,  g => g.Count());

                    // When the flag is false, drawings with neither a matching issue nor a
                    // matching process are removed. With the default of true, every filtered
                    // drawing is kept, including those with zero counts.
                    if (!includeDrawingWithNoItems)
                    {
                        realmDrawings = realmDrawings
                            .Where(d =>
                            {
                                var id = d.Id;

                                // TryGetValue leaves the count at 0 when the id is missing, so a
                                // drawing absent from both dictionaries fails the test below.
                                issueCountPerDrawingDic.TryGetValue(id, out var issueCount);
                                processCountPerDrawingDic.TryGetValue(id, out var processCount);

                                return issueCount > 0 || processCount > 0;
                            })
                            .ToList();
                    }

                    // The count dictionaries are captured by the converter delegate, so the counts
                    // for a drawing are looked up when that item is converted.
                    return new RealmLazyReadOnlyListAdapter<RealmDrawing, IDrawingSearchWithItemsAggregate>(
                        projectRealmService,
                        realmDrawings,
                        async realmDrawing =>
                        {
                            // Each drawing gets its own ConversionContext, which is disposed once
                            // its aggregate has been built.
                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                var unresolvedDrawing = _drawingEntityConverter.Convert(realmDrawing, conversionContext);
                                // Resolution must finish before Entity is read for the aggregate.
                                await unresolvedDrawing.ResolveAsync();

                                var id = realmDrawing.Id;
                                // An id missing from a dictionary yields 0, so drawings kept only
                                // because the flag is true report zero counts.
                                issueCountPerDrawingDic.TryGetValue(id, out var issueCount);
                                processCountPerDrawingDic.TryGetValue(id, out var processCount);

                                return new DrawingSearchWithItemsAggregate(unresolvedDrawing.Entity) {Drawing = unresolvedDrawing.Entity, MatchingIssueCount = issueCount, MatchingProcessCount = processCount};
                            }
                        });
                });
        }

        /// <summary>
        /// The query builder translates the IDrawing filter into a Realm query over RealmDrawing,
        /// and the decorator wraps that builder. ToList runs inside the timing scope, so the logged
        /// time covers both building and executing the query.
        /// </summary>
        public IReadOnlyList<RealmDrawing> SearchRealmEntities(Realm realm, ISearchWithFieldFilter<IDrawing> filter)
        {
            // New registries are built on every call because their query-source lambdas capture
            // this particular realm.
            var expressionConverter = new RealmQueryBuilder<RealmDrawing, IDrawing>(_logger, realm, GetAbstractionMappingRegistry(realm), GetAttachedPropertyMappingRegistry());

            var decorator = BuildRealmSubQueryRealmQueryBuilderDecorator(realm);

            using (_logger.Time("Searching drawings : Building and executing Realm query"))
            {
                return decorator
                    .Decorate(expressionConverter, filter)
                    .ToList();
            }
        }

        /// <summary>
        /// The optional sortingHandler receives the materialised drawing list and may return a
        /// reordered one; null keeps the query order.
        /// </summary>
        private Task<IReadOnlyList<IDrawingSearchAggregate>> SearchDrawingsAsync(ISearchWithFieldFilter<IDrawing> drawingFilter, Func<IReadOnlyList<RealmDrawing>, IReadOnlyList<RealmDrawing>> sortingHandler = null)
        {
            drawingFilter.AssertNotNull(nameof(drawingFilter));
            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            var projectRealmService = projectContext.ProjectRealmService;

            return projectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<IDrawingSearchAggregate>>(
                projectRealm =>
                {
                    // The drawings are fetched on the realm thread, and the same
                    // projectRealmService is then handed to the adapter.
                    var realmDrawings = SearchRealmEntities(projectRealm, drawingFilter);

                    if (sortingHandler != null)
                    {
                        realmDrawings = sortingHandler(realmDrawings);
                    }

                    return new RealmLazyReadOnlyListAdapter<RealmDrawing, IDrawingSearchAggregate>(
                        projectRealmService,
                        realmDrawings,
                        async realmDrawing =>
                        {
                            using (var conversionContext = ConversionContext.CreateNew())
                            {
                                var unresolvedDrawing = _drawingEntityConverter.Convert(realmDrawing, conversionContext);
                                await unresolvedDrawing.ResolveAsync();

                                return new DrawingSearchAggregate(unresolvedDrawing.Entity) {Drawing = unresolvedDrawing.Entity};
                            }
                        });
                });
        }

        /// <summary>
        /// Maps filter expressions on interface types to their Realm types. Each visitor is given
        /// the registry it is stored in, so it can reach the visitors for other types, such as
        /// IUser for IDrawing.CreatedByUser. Only the listed property names are mapped.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAbstractionMappingRegistry(Realm realm)
        {
            var registry = new Dictionary<Type, ExpressionVisitor>();

            registry.Add(
                typeof(IUser),
                new ConverterExpressionVisitor<IUser, RealmUser>(
                    registry,
                    new Dictionary<string, string>
                    {
                        {nameof(IUser.Id), nameof(RealmUser.Id)},
                        {nameof(IUser.DisplayName), nameof(RealmUser.DisplayName)}
                    },
                    () => realm.All<RealmUser>()));

            registry.Add(
                typeof(ITeam),
                new ConverterExpressionVisitor<ITeam, RealmTeam>(
                    registry,
                    new Dictionary<string, string>
                    {
                        {nameof(ITeam.Id), nameof(RealmTeam.Id)},
                        {nameof(ITeam.Name), nameof(RealmTeam.Name)}
                    },
                    () => realm.All<RealmTeam>()));

            // IDrawing maps Id, Title, CreatedByUser and CreatedDate onto the RealmDrawing
            // properties of the same names.
            registry.Add(
                typeof(IDrawing),
                new ConverterExpressionVisitor<IDrawing, RealmDrawing>(
                    registry,
                    new Dictionary<string, string>
                    {
                        {nameof(IDrawing.Id), nameof(RealmDrawing.Id)},
                        {nameof(IDrawing.Title), nameof(RealmDrawing.Title)},
                        {nameof(IDrawing.CreatedByUser), nameof(RealmDrawing.CreatedByUser)},
                        {nameof(IDrawing.CreatedDate), nameof(RealmDrawing.CreatedDate)}
                    },
                    () => realm.All<RealmDrawing>()));

            registry.Add(
                typeof(IDrawingSet),
                new ConverterExpressionVisitor<IDrawingSet, RealmDrawingSet>(
                    registry,
                    new Dictionary<string, string>
                    {
                        {nameof(IDrawingSet.Id), nameof(RealmDrawingSet.Id)},
                        {nameof(IDrawingSet.Title), nameof(RealmDrawingSet.Title)},
                    },
                    () => realm.All<RealmDrawingSet>()));

            return registry;
        }

        /// <summary>
        /// Registers IDrawingSet as an attached property that is reached from a RealmDrawing
        /// through its DrawingSet link. Filters on a drawing's set are therefore expressed through
        /// that link.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAttachedPropertyMappingRegistry()
        {
            var registry = new Dictionary<Type, ExpressionVisitor>
            {
                {typeof(IDrawingSet), new AttachedPropertyExpressionConverter<RealmDrawing, RealmDrawingSet>(drawing => drawing.DrawingSet)}
            };

            return registry;
        }

        /// <summary>
        /// The decorator pairs the IDrawing Id with the RealmDrawing Id as matching keys, and takes
        /// 200 as its numeric argument.
        /// </summary>
        private RealmSubQueryRealmQueryBuilderDecorator<RealmDrawing, IDrawing> BuildRealmSubQueryRealmQueryBuilderDecorator(
            Realm projectRealm)
        {
            var decorator = new RealmSubQueryRealmQueryBuilderDecorator<RealmDrawing, IDrawing>(
                drawing => drawing.Id,
                realmDrawing => realmDrawing.Id,
                200);
            return decorator;
        }

        /// <summary>
        /// A search aggregate rooted on the drawing. The Drawing property is set after construction
        /// through the base class's PublicSetProperty, together with its property name.
        /// </summary>
        private class DrawingSearchAggregate : BaseAggregate<IDrawing>, IDrawingSearchAggregate
        {
            private IDrawing _drawing;

            public DrawingSearchAggregate(IDrawing rootEntity) : base(rootEntity) { }

            public IDrawing Drawing
            {
                get => _drawing;
                set => PublicSetProperty(ref _drawing, value, nameof(Drawing));
            }
        }

        /// <summary>
        /// Adds the matching issue and process counts. Both are set in SearchDrawingsWithItemsAsync
        /// from the per-drawing dictionaries and default to 0.
        /// </summary>
        private class DrawingSearchWithItemsAggregate : DrawingSearchAggregate, IDrawingSearchWithItemsAggregate
        {
            private int _matchingIssueCount;
            private int _matchingProcessCount;

            public DrawingSearchWithItemsAggregate(IDrawing rootEntity) : base(rootEntity) { }

            public int MatchingIssueCount
            {
                get => _matchingIssueCount;
                set => PublicSetProperty(ref _matchingIssueCount, value, nameof(MatchingIssueCount));
            }

            public int MatchingProcessCount
            {
                get => _matchingProcessCount;
                set => PublicSetProperty(ref _matchingProcessCount, value, nameof(MatchingProcessCount));
            }
        }
    }
}
