/*
 * Searches the project's Realm database for processes that match a filter written against the
 * IProcess abstraction, and returns them as aggregates that also carry each process's location and
 * drawing. SearchRealmEntities turns the filter into a Realm query through a RealmQueryBuilder.
 * The builder gets two registries: one maps each abstraction onto its Realm type, and one tells it
 * how a process reaches its drawing and its location. A subquery decorator wraps the builder
 * before the query runs. SearchProcessesAsync does this work on the project realm's thread and
 * sorts the results. Each result is turned into an IProcessAggregate by a delegate handed to a
 * lazy list adapter, not converted up front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Common.Field.History.MetaData;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Process;
using Business.Contract.Service.Search;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Business.Service.Search;
using Business.Service.Search.Query;

using Common.Contract.Converter;
using Common.Contract.Logger;
using Common.Extension;

using Data.RealmDatabase;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Projection;
using Data.RealmDatabase.Model.Projection.Status;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Service.Realm;

using Realms;

namespace Business.Service.Process
{
    internal partial class ProcessSearchService : IProcessSearchService, IRealmSearchService<RealmProcess, IProcess>
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        /// <summary>
        /// The process, location and drawing converters are used together to fill a single
        /// aggregate, and they share one ConversionContext.
        /// </summary>
        private readonly IEntityConverter<RealmProcess, IProcess> _processEntityConverter;
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;
        private readonly IEnumConverter<ScanningType> _scanningTypeEnumConverter;

        public ProcessSearchService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmProcess, IProcess> processEntityConverter,
            IEntityConverter<RealmLocation, ILocation> locationEntityConverter,
            IEntityConverter<RealmDrawing, IDrawing> drawingEntityConverter,
            IEnumConverter<ScanningType> scanningTypeEnumConverter)
        {
            // Every dependency is checked before any field is set.
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            processEntityConverter.AssertNotNull(nameof(processEntityConverter));
            locationEntityConverter.AssertNotNull(nameof(locationEntityConverter));
            drawingEntityConverter.AssertNotNull(nameof(drawingEntityConverter));
            scanningTypeEnumConverter.AssertNotNull(nameof(scanningTypeEnumConverter));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _processEntityConverter = processEntityConverter;
            _locationEntityConverter = locationEntityConverter;
            _drawingEntityConverter = drawingEntityConverter;
            _scanningTypeEnumConverter = scanningTypeEnumConverter;
        }

        /// <summary>
        /// Processes with no ReceivedDate count as DateTimeOffset.MaxValue, so in this descending
        /// order they come ahead of every received process. Ties are broken by the newest
        /// CreatedDate, so of two unreceived processes, the one created later comes first.
        /// </summary>
        public Task<IReadOnlyList<IProcessAggregate>> SearchProcessesAsync(
            ISearchWithFieldFilter<IProcess> processFilter)
        {
            return SearchProcessesAsync(
                processFilter,
                processes => processes
                    .OrderByDescending(s => s.ReceivedDate ?? DateTimeOffset.MaxValue)
                    .ThenByDescending(s => s.CreatedDate)
                    .ToList());
        }

        /// <summary>
        /// The realm passed in is read directly and the RealmProcess objects returned come from it,
        /// so both stay on that realm's thread. SearchProcessesAsync calls this from inside
        /// ExecuteInRealmThreadAsync.
        /// </summary>
        public IReadOnlyList<RealmProcess> SearchRealmEntities(Realm realm, ISearchWithFieldFilter<IProcess> filter)
        {
            RealmQueryBuilder<RealmProcess, IProcess> queryBuilder = new RealmQueryBuilder<RealmProcess, IProcess>(
                _logger,
                realm,
                GetAbstractionMappingRegistry(realm),
                GetAttachedPropertyMappingRegistry());

            // The project context is looked up on every call, so the subquery decorator uses the
            // current project's projection realm service.
            IProjectContext projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            RealmSubQueryRealmQueryBuilderDecorator<RealmProcess, IProcess> subQueryDecorator =
                BuildRealmSubQueryRealmQueryBuilderDecorator(realm, projectContext.ProjectProjectionRealmService);

            // ToList runs inside the timed scope, so the Debug timing covers both building the
            // query and executing it.
            using (_logger.Time(
                $"Searching processes : Building and executing Realm query", LogLevel.Debug))
            {
                return subQueryDecorator.Decorate(queryBuilder, filter).ToList();
            }
        }

        /// <summary>
        /// If sortingHandler is null, results keep the order the decorated query gives them.
        /// </summary>
        private Task<IReadOnlyList<IProcessAggregate>> SearchProcessesAsync(
            ISearchWithFieldFilter<IProcess> processFilter,
            Func<IReadOnlyList<RealmProcess>, IReadOnlyList<RealmProcess>> sortingHandler = null)
        {
            processFilter.AssertNotNull(nameof(processFilter));

            IProjectContext projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);
            IRealmService projectRealmService = projectContext.ProjectRealmService;

            // The lambda runs on the project realm's thread, and the returned task finishes with
            // the adapter the lambda builds.
            return projectRealmService.ExecuteInRealmThreadAsync(
                realm =>
                {
                    IReadOnlyList<RealmProcess> realmProcesses =
                        SearchRealmEntities(realm, processFilter);

                    if (sortingHandler != null)
                    {
                        // The handler returns a new list that replaces the query results. The
                        // default handler from the public overload returns a sorted List.
                        realmProcesses = sortingHandler?.Invoke(realmProcesses);
                    }

                    // The adapter is given the realm service, the RealmProcess list and the
                    // delegate below. Each aggregate is produced by that delegate, one
                    // RealmProcess at a time.
                    return (IReadOnlyList<IProcessAggregate>)new RealmLazyReadOnlyListAdapter<RealmProcess,
                               IProcessAggregate>(
                           projectRealmService,
                           realmProcesses,
                           async realmProcess =>
                           {
                               // One conversion context serves all three converters for a single
                               // process and is disposed once the aggregate is built.
                               using (ConversionContext conversionContext = ConversionContext.CreateNew())
                               {
                                   IUnresolvedEntity<IProcess> unresolvedProcess =
                                       _processEntityConverter.Convert(
                                           realmProcess,
                                           conversionContext);

                                   // A process with no location gets no location converter call,
                                   // and its aggregate's Location stays null. The drawing below
                                   // works the same way.
                                   IUnresolvedEntity<ILocation> unresolvedLocation =
                                       realmProcess.Location == null
                                           ? null
                                           : _locationEntityConverter.Convert(
                                               realmProcess.Location,
                                               conversionContext);

                                   IUnresolvedEntity<IDrawing> unresolvedDrawing =
                                       realmProcess.Drawing == null
                                           ? null
                                           : _drawingEntityConverter.Convert(
                                               realmProcess.Drawing,
                                               conversionContext);

                                   // The three resolutions run at the same time. A missing
                                   // location or drawing adds Task.CompletedTask in its place, and
                                   // a fault in any resolution faults the whole conversion.
                                   await Task.WhenAll(
                                       unresolvedProcess.ResolveAsync(),
                                       unresolvedLocation?.ResolveAsync() ?? Task.CompletedTask,
                                       unresolvedDrawing?.ResolveAsync() ?? Task.CompletedTask);

                                   // ProcessAggregate is a type nested in this partial class. The
                                   // resolved process goes both to its constructor and to its
                                   // Process property.
                                   ProcessSearchService.ProcessAggregate processAggregate =
                                       new ProcessSearchService.ProcessAggregate(
                                           unresolvedProcess.Entity)
                                       {
                                           Process = unresolvedProcess.Entity,
                                           Drawing = unresolvedDrawing?.Entity,
                                           Location = unresolvedLocation?.Entity
                                       };

                                   return (IProcessAggregate)processAggregate;
                               }
                           });
                });
        }

        /// <summary>
        /// Maps each abstraction the filters name onto its Realm type, property by property of the
        /// same name (or of the Realm name given). Every visitor reads the realm passed in, so a
        /// registry is built per search.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAbstractionMappingRegistry(Realm realm)
        {
            // Each visitor gets this same dictionary instance, so it can look up the mappings
            // added after it was created.
            var registry = new Dictionary<Type, ExpressionVisitor>();

            void Map<TEntity, TRealmEntity>(Func<IQueryable<TRealmEntity>> realmEntities, params (string Name, string RealmName)[] renamed)
            {
                // GetInterfaces does not include TEntity itself, so TEntity is added first. Only
                // names that the Realm type also has as a public property are kept, and Distinct
                // removes names shared by several interfaces.
                var names = new[] { typeof(TEntity) }.Concat(typeof(TEntity).GetInterfaces())
                    .SelectMany(t => t.GetProperties()).Select(p => p.Name)
                    .Where(n => typeof(TRealmEntity).GetProperty(n) != null).Distinct();
                // Renamed pairs are added after the same-name pairs. A renamed property must not
                // also exist by that name on the Realm type, or ToDictionary throws on the
                // duplicate key. Registry.Add throws if one abstraction is mapped twice.
                registry.Add(typeof(TEntity), new ConverterExpressionVisitor<TEntity, TRealmEntity>(registry, names.Select(n => (Name: n, RealmName: n)).Concat(renamed).ToDictionary(n => n.Name, n => n.RealmName), realmEntities));
            }

            Map<IProcess, RealmProcess>(() => realm.All<RealmProcess>());
            Map<IForm, RealmForm>(() => realm.All<RealmForm>());
            // Two abstractions map onto the same searchable interface and query the same
            // projection. On an interface type, GetProperty finds only the members that interface
            // declares itself.
            Map<IFormStatus, IRealmSearchableFormStatus>(() => realm.All<RealmFormStatusProjection>());
            Map<IProcessVirtualStatus, IRealmSearchableFormStatus>(() => realm.All<RealmFormStatusProjection>());
            Map<IFormStatusHistory, RealmFormStatusHistory>(() => realm.All<RealmFormStatusHistory>());
            Map<IVirtualAssignee<IForm>, RealmFormAssignee>(() => realm.All<RealmFormAssignee>());
            Map<IVirtualController<IProcess>, RealmProcessController>(() => realm.All<RealmProcessController>());
            Map<IVirtualFieldHistoryScanningInfo, RealmFormFieldScanningDataInputProjection>(() => realm.All<RealmFormFieldScanningDataInputProjection>());
            // The projection keeps an NFC scan's tag identifier as its Extra.
            Map<IVirtualFieldHistoryNFCScanningInfo, RealmFormFieldScanningDataInputProjection>(() => realm.All<RealmFormFieldScanningDataInputProjection>(), (nameof(IVirtualFieldHistoryNFCScanningInfo.TagIndentifier), nameof(RealmFormFieldScanningDataInputProjection.Extra)));
            Map<IVirtualLocationTag<IProcess>, RealmLocationTag>(() => realm.All<RealmLocationTag>());
            Map<IVirtualDrawingTag<IProcess>, RealmDrawingTag>(() => realm.All<RealmDrawingTag>());
            Map<IUser, RealmUser>(() => realm.All<RealmUser>());
            Map<ITeam, RealmTeam>(() => realm.All<RealmTeam>());
            Map<ILocation, RealmLocation>(() => realm.All<RealmLocation>());
            Map<IDrawing, RealmDrawing>(() => realm.All<RealmDrawing>());

            return registry;
        }

        /// <summary>
        /// The IDrawing and ILocation filters are reached from a RealmProcess through its Drawing
        /// and Location links. Unlike the abstraction registry, these converters do not depend on a
        /// realm, so nothing here is tied to one search.
        /// </summary>
        private IDictionary<Type, ExpressionVisitor> GetAttachedPropertyMappingRegistry()
        {
            // Construct the abstraction type to real type mapping and attached properties
            Dictionary<Type, ExpressionVisitor> mappingRegistry =
                new Dictionary<Type, ExpressionVisitor>();

            mappingRegistry.Add(
                typeof(IDrawing),
                new AttachedPropertyExpressionConverter<RealmProcess, RealmDrawing>(process => process.Drawing));

            mappingRegistry.Add(
                typeof(ILocation),
                new AttachedPropertyExpressionConverter<RealmProcess, RealmLocation>(process => process.Location));

            return mappingRegistry;
        }
    }
}
