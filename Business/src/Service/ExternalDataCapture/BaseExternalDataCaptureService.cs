/*
 * Loads the external data capture templates attached to an item template from the project's Realm
 * database and returns them as business entities. Each subclass supplies only the query that picks
 * the Realm rows for one kind of item template. The base class resolves the project context, runs
 * that query on the realm thread, and converts every row and waits for those conversions there. A
 * continuation then logs and rethrows any failure, or turns the results into a read-only list.
 */
using Business.Contract.Manager;
using Business.Contract.Model;
using Business.Contract.Model.ExternalDataCapture;
using Business.Contract.Service.ExternalDataCapture;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using Common.Extension;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Business.Service.ExternalDataCapture
{
    /// <summary>
    /// TRealmMapping must be a Realm object that is also an external data capture template row, so
    /// the entity converter can turn it into IExternalDataCaptureTemplate.
    /// </summary>
    internal abstract class BaseExternalDataCaptureService<TItemTemplate, TRealmMapping> : IExternalDataCaptureService<TItemTemplate>
        where TItemTemplate : IEntity
        where TRealmMapping : class, Realms.IRealmObjectBase, Data.RealmDatabase.Model.ExternalDataCapture.IRealmExternalDataCaptureTemplate
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly Business.Context.Project.IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<TRealmMapping, IExternalDataCaptureTemplate> _externalDataCaptureTemplateEntityConverter;

        public BaseExternalDataCaptureService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            Business.Context.Project.IProjectContextProvider projectContextProvider,
            IEntityConverter<TRealmMapping, IExternalDataCaptureTemplate> externalDataCaptureTemplateEntityConverter)
        {
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            externalDataCaptureTemplateEntityConverter.AssertNotNull(nameof(externalDataCaptureTemplateEntityConverter));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _externalDataCaptureTemplateEntityConverter = externalDataCaptureTemplateEntityConverter;
        }

        public Task<IReadOnlyList<IExternalDataCaptureTemplate>> GetExternalDataCaptureTemplatesForAsync(TItemTemplate itemTemplate)
        {
            // The project context is looked up again on every call, so the query always runs
            // against the project the business context manager currently points at.
            var projectContext = _projectContextProvider.GetProjectContext(_businessContextManager);

            return projectContext.ProjectRealmService
                .ExecuteInRealmThreadAsync(realm =>
                {
                    // One conversion context is shared by every row converted in this call. It is
                    // disposed when the lambda returns, which happens only after the synchronous
                    // wait below, so all resolutions finish while it is still alive.
                    using var conversionContext = ConversionContext.CreateNew();
#pragma warning disable 4014 // Await here in realm thread
                    // ToList reads the query results on the realm thread before conversion starts.
                    // GetResult blocks that thread until every converted entity has resolved, so
                    // the whole resolution happens inside the realm thread rather than in the
                    // caller's context.
                    return Task.WhenAll(
                        GetAllExternalDataCaptureTemplates(realm, itemTemplate)
                        .ToList()
                        .Select(c => _externalDataCaptureTemplateEntityConverter.Convert(c, conversionContext).ResolveAsync())
                        ).GetAwaiter().GetResult();
#pragma warning restore 4014
                })
                .ContinueWith(t =>
                {
                    // A faulted task is logged, and then its AggregateException is rethrown as is,
                    // so the task returned to the caller faults with that AggregateException
                    // wrapping the original error.
                    if (t.IsFaulted)
                    {
                        _logger.Error(t.Exception);
                        throw t.Exception;
                    }
                    // Task.WhenAll yields an array. It is copied into a List before being exposed
                    // as IReadOnlyList, and an empty query gives an empty list.
                    return t.Result.ToList() as IReadOnlyList<IExternalDataCaptureTemplate>;
                });
        }

        /// <summary>
        /// Called on the realm thread with the live realm. It must return the mapping rows
        /// belonging to itemTemplate. The result may stay lazy because the base class materialises
        /// it.
        /// </summary>
        protected abstract IQueryable<TRealmMapping> GetAllExternalDataCaptureTemplates(Realms.Realm realm, TItemTemplate itemTemplate);
    }
}
