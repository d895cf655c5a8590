/*
 * Looks up a stored preset by id in the current project's Realm database and converts it to the
 * business-level IPreset model. The project context is resolved through the business context
 * manager on each call. The lookup and the conversion both run inside the delegate handed to the
 * project's realm service, so the Realm object is only read there. An id with no stored preset
 * yields a null result rather than an exception.
 */
using System;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Manager;
using Business.Contract.Model.Preset;
using Business.Contract.Service.Preset;
using Business.Extension.Context;
using Business.Model.EntityConverter;
using Common.Contract.Logger;
using Common.Extension;
using Data.RealmDatabase.Model.Preset;
using Realms;

namespace Business.Service.Preset
{
    internal class PresetService : IPresetService
    {
        private readonly ILogger _logger;
        private readonly IBusinessContextManager _businessContextManager;
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IEntityConverter<RealmPreset, IPreset> _presetEntityConverter;

        public PresetService(
            ILogger logger,
            IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmPreset, IPreset> presetEntityConverter)
        {
            logger.AssertNotNull(nameof(logger));
            businessContextManager.AssertNotNull(nameof(businessContextManager));
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            presetEntityConverter.AssertNotNull(nameof(presetEntityConverter));

            _logger = logger;
            _businessContextManager = businessContextManager;
            _projectContextProvider = projectContextProvider;
            _presetEntityConverter = presetEntityConverter;
        }

        public Task<IPreset> GetPresetAsync(string id)
        {
            // The project context is fetched per call, so the preset comes from whichever project
            // the business context manager currently resolves to.
            return _projectContextProvider
                .GetProjectContext(_businessContextManager)
                .ProjectRealmService
                .ExecuteInRealmThreadAsync(
                    realm =>
                    {
                        // A new conversion context is created for each lookup and disposed when
                        // the delegate returns, on the null path as well.
                        using (ConversionContext conversionContext = ConversionContext.CreateNew())
                        {
                            // Realm's Find returns null when no object has that primary key.
                            RealmPreset presetDb = realm.Find<RealmPreset>(id);
                            if (presetDb == null)
                            {
                                return null;
                            }

                            // The converter's result is resolved and waited on with .Result, so
                            // the converted preset is complete before the delegate returns.
                            IPreset preset = _presetEntityConverter.Convert(presetDb, conversionContext).ResolveAsync().Result;

                            return preset;
                        }
                    });
        }
    }
}
