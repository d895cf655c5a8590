using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Model.Location;
using Business.Contract.Service.Issue;
using Business.Contract.Service.Search;
using Business.Context.Project;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Service.Search;
using Business.Service.Search.Query;
using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;
using Realms;

namespace Business.Service.Issue
{
    internal partial class IssueSearchService : IIssueSearchService, IRealmSearchService<RealmIssue, IIssue>
    {
        private readonly ILogger _logger;

        /// <summary>
        /// This manager and the provider below are passed together to GetProjectContext on every
        /// search, so the project context is looked up per call and never cached in this object.
        /// </summary>
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;

        /// <summary>
        /// These three converters are used only inside the per-item delegate of the private
        /// SearchIssuesAsync, when a matched RealmIssue is turned into an aggregate.
        /// </summary>
        private readonly IEntityConverter<RealmIssue, IIssue> _issueEntityConverter;
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;

        private readonly IEnumConverter<ScanningType> _scanningTypeEnumConverter;

        /// <summary>
        /// Each dependency is checked with AssertNotNull before any field is assigned, so a missing
        /// registration shows up when the service is constructed rather than during the first
        /// search.
        /// </summary>
        public IssueSearchService(
            ILogger logger, 
            IBusinessContextManager businessContextManager, 
            IProjectContextProvider projectContextProvider, 
            IEntityConverter<RealmIssue, IIssue> issueEntityConverter,
            IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
            IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter, 
            IEnumConverter<ScanningType> scanningTypeEnumConverter)
        {
            logger.AssertNotNull(nameof(logger));

            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));

            issueEntityConverter.AssertNotNull(nameof(issueEntityConverter));
            locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
            drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));

            scanningTypeEnumConverter.AssertNotNull(nameof(scanningTypeEnumConverter));

            _logger = logger;

            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;

            _issueEntityConverter = issueEntityConverter;
            _locationEntityConverter = locationEntityConverter;
            _drawingEntityConverter = drawingEntityConverter;

            _scanningTypeEnumConverter = scanningTypeEnumConverter;
        }

        #region Private properties

        /// <summary>
        /// Maps each abstraction the filters name onto its Realm type, property by property of the
        /// same name (or of the Realm name given). Every visitor reads the realm passed in, so a
        /// registry is built per search.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAbstractionMappingRegistry(Realm realm)
        {
            var registry = new Dictionary<Type, ExpressionVisitor>();

            // Map reads the name pairs: the property names of TEntity plus every interface it
            // implements, kept only where TRealmEntity has a property of the same name, then the
            // explicit renamed pairs. A rename must name a property the Realm type lacks, because
            // ToDictionary throws on a key seen twice. Mapping the same TEntity twice also throws,
            // at registry.Add.
            void Map<TEntity, TRealmEntity>(Func<IQueryable<TRealmEntity>> realmEntities, params (string Name, string RealmName)[] renamed)
            {
                // Type.GetProperties on an interface returns only the properties it declares
                // itself, so the inherited interfaces are concatenated to reach inherited members.
                // Distinct drops names redeclared along that chain.
                var names = new[] { typeof(TEntity) }.Concat(typeof(TEntity).GetInterfaces())
                    .SelectMany(t => t.GetProperties()).Select(p => p.Name)
                    .Where(n => typeof(TRealmEntity).GetProperty(n) != null).Distinct();
                // Each visitor gets the registry itself, not a copy, so it can also reach types
                // that are added after it. The collection is passed as a Func, so no Realm query
                // is created at registration time.
                registry.Add(typeof(TEntity), new ConverterExpressionVisitor<TEntity, TRealmEntity>(registry, names.Select(n => (Name: n, RealmName: n)).Concat(renamed).ToDictionary(n => n.Name, n => n.RealmName), realmEntities));
            }

            Map<IIssue, RealmIssue>(() => realm.All<RealmIssue>());
            // Names are matched against the interface IRealmSearchableIssueStatus, while the rows
            // come from RealmIssueStatusProjection.
            Map<IIssueStatus, IRealmSearchableIssueStatus>(() => realm.All<RealmIssueStatusProjection>());
            Map<IIssueStatusHistory, RealmIssueStatusHistory>(() => realm.All<RealmIssueStatusHistory>());
            Map<IVirtualAssignee<IIssue>, RealmIssueAssignee>(() => realm.All<RealmIssueAssignee>());
            Map<IVirtualController<IIssue>, RealmIssueController>(() => realm.All<RealmIssueController>());
            // This mapping and the NFC mapping below read the same projection collection through
            // different abstractions.
            Map<IVirtualFieldHistoryScanningInfo, RealmIssueFieldScanningDataInputProjection>(() => realm.All<RealmIssueFieldScanningDataInputProjection>());
            // The projection keeps an NFC scan's tag identifier as its Extra.
            Map<IVirtualFieldHistoryNFCScanningInfo, RealmIssueFieldScanningDataInputProjection>(() => realm.All<RealmIssueFieldScanningDataInputProjection>(), (nameof(IVirtualFieldHistoryNFCScanningInfo.TagIndentifier), nameof(RealmIssueFieldScanningDataInputProjection.Extra)));
            Map<IVirtualLocationTag<IIssue>, RealmLocationTag>(() => realm.All<RealmLocationTag>());
            Map<IVirtualDrawingTag<IIssue>, RealmDrawingTag>(() => realm.All<RealmDrawingTag>());
            Map<IUser, RealmUser>(() => realm.All<RealmUser>());
            Map<ITeam, RealmTeam>(() => realm.All<RealmTeam>());
            Map<ILocation, RealmLocation>(() => realm.All<RealmLocation>());
            Map<IDrawing, RealmDrawing>(() => realm.All<RealmDrawing>());

            return registry;
        }

        /// <summary>
        /// Unlike the abstraction registry this one does not depend on a realm, though it is still
        /// rebuilt for every search.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAttachedPropertyMappingRegistry()
        {
            IDictionary<Type, ExpressionVisitor> attachedPropertyMappingRegistry = new Dictionary<Type, ExpressionVisitor>();
            // Pairs IDrawing and ILocation with the RealmIssue member that links an issue to them,
            // here Drawing and Location.
            attachedPropertyMappingRegistry.Add(typeof(IDrawing), new AttachedPropertyExpressionConverter<RealmIssue, RealmDrawing>(issue => issue.Drawing));
            attachedPropertyMappingRegistry.Add(typeof(ILocation), new AttachedPropertyExpressionConverter<RealmIssue, RealmLocation>(issue => issue.Location));
            return attachedPropertyMappingRegistry;
        }

        #endregion

        #region Search

        #region Ordered

        /// <summary>
        /// An issue with no ReceivedDate is treated as MaxValue, so it sorts ahead of every
        /// received issue. Ties, including among all unreceived issues, fall to the newer
        /// CreatedDate first.
        /// </summary>
        public Task<IReadOnlyList<IIssueAggregate>> SearchIssuesAsync(ISearchWithFieldFilter<IIssue> issueFilter)
        {
            // The sort is done in memory on the already materialised list, after the Realm query
            // has run.
            return SearchIssuesAsync(issueFilter, issues => issues.OrderByDescending(s => s.ReceivedDate ?? DateTimeOffset.MaxValue).ThenByDescending(s => s.CreatedDate).ToList());
        }

        #endregion

        #region Unordered

        /// <summary>
        /// Runs synchronously against the realm it is given and returns every match as a list. The
        /// private overload calls it from inside ExecuteInRealmThreadAsync.
        /// </summary>
        public IReadOnlyList<RealmIssue> SearchRealmEntities(Realm realm, ISearchWithFieldFilter<IIssue> issueFilter)
        {
            issueFilter.AssertNotNull(nameof(issueFilter));

            // The query builder gets registries built for this same realm, so their visitors query
            // the realm the search runs on.
            var query = new RealmQueryBuilder<RealmIssue, IIssue>(_logger, realm, GetAbstractionMappingRegistry(realm), GetAttachedPropertyMappingRegistry());

            IProjectContext projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            // The decorator is given the projection realm service from the same project context,
            // while the issue query itself runs on the realm passed in.
            var builderDecorator = BuildRealmSubQueryRealmQueryBuilderDecorator(realm, projectContext.ProjectProjectionRealmService);

            // ToList sits inside the timed scope, so the logged time covers executing the query as
            // well as building it.
            using (_logger.Time("Searching issues : Building and executing Realm query"))
            {
                return builderDecorator.Decorate(query, issueFilter).ToList();
            }
        }

        /// <summary>
        /// When sortingHandler is null, the results keep the order returned by SearchRealmEntities.
        /// </summary>
        private Task<IReadOnlyList<IIssueAggregate>> SearchIssuesAsync(
            ISearchWithFieldFilter<IIssue> issueFilter,
            Func<IReadOnlyList<RealmIssue>, IReadOnlyList<RealmIssue>> sortingHandler = null)
        {
            issueFilter.AssertNotNull(nameof(issueFilter));

            // The project context is resolved on the calling thread, before work moves to the
            // realm thread.
            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            var projectRealmService = projectContext.ProjectRealmService;

            // Every Realm read, sorting included, takes place inside this callback on the project
            // realm's thread.
            return projectRealmService.ExecuteInRealmThreadAsync<IReadOnlyList<IIssueAggregate>>(projectRealm =>
            {
                var realmIssues = SearchRealmEntities(projectRealm, issueFilter);

                if (sortingHandler != null)
                {
                    realmIssues = sortingHandler(realmIssues);
                }

                // Issues are not converted here; the adapter holds the RealmIssue list and the
                // realm service, and produces each aggregate through the delegate below.
                return new RealmLazyReadOnlyListAdapter<RealmIssue, IIssueAggregate>(projectRealmService,
                    realmIssues, async realmIssue =>
                {
                    // A single conversion context is shared by the issue, location and drawing
                    // conversions of one aggregate, and it is disposed once all three have been
                    // resolved.
                    using (var conversionContext = ConversionContext.CreateNew())
                    {
                        var unresolvedIssue = _issueEntityConverter.Convert(realmIssue, conversionContext);

                        // A missing Location or Drawing skips conversion and leaves the matching
                        // aggregate property null.
                        var unresolvedLocation = realmIssue.Location == null ? null : _locationEntityConverter.Convert(realmIssue.Location, conversionContext);
                        var unresolvedDrawing = realmIssue.Drawing == null ? null : _drawingEntityConverter.Convert(realmIssue.Drawing, conversionContext);

                        // The three resolutions run concurrently. An absent one is replaced by a
                        // completed task, so WhenAll never receives null.
                        await Task.WhenAll(
                            unresolvedIssue.ResolveAsync(),
                            unresolvedLocation?.ResolveAsync() ?? Task.CompletedTask,
                            unresolvedDrawing?.ResolveAsync() ?? Task.CompletedTask
                        );

                        // The resolved issue is passed to the constructor and is also assigned to
                        // Issue in the initializer.
                        return (IIssueAggregate)new IssueAggregate(unresolvedIssue.Entity)
                        {
                            Issue = unresolvedIssue.Entity,
                            Drawing = unresolvedDrawing?.Entity,
                            Location = unresolvedLocation?.Entity
                        };
                    }
                });
            });
        }

        #endregion

        #endregion
    }
}
