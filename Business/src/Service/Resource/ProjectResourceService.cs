/*
 * Loads every resource stored in a project's Realm database for a given user and project and
 * returns them as resolved resource models. The entities are read and converted on the project's
 * Realm thread. Conversion uses a converter built around a decorator that fixes the user and
 * project for resource lookups. The resolve calls run afterwards and are awaited together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Context.Project;
using Business.Contract.Model.Project;
using Business.Contract.Model.Resource;
using Business.Contract.Model.User;
using Business.Contract.Service.Resource;
using Business.Model.EntityConverter;
using Business.Resource;
using Common.Extension;
using Data.RealmDatabase.Model.Resource;
using Realms;

namespace Business.Service.Resource
{
    internal class ProjectResourceService : IProjectResourceService
    {
        private readonly IProjectContextProvider _projectContextProvider;
        private readonly IRealmEntityResourceIdentifier _realmEntityResourceIdentifier;
        private readonly Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>> _resourceEntityConverterFactory;

        /// <summary>
        /// Instantiates the project resource service.
        /// </summary>
        /// <param name="projectContextProvider"></param>
        /// <param name="realmEntityResourceIdentifier"></param>
        /// <param name="resourceEntityConverterFactory"></param>
        public ProjectResourceService(IProjectContextProvider projectContextProvider, IRealmEntityResourceIdentifier realmEntityResourceIdentifier, Func<IRealmEntityResourceIdentifier, IEntityConverter<RealmResource, IResource>> resourceEntityConverterFactory)
        {
            projectContextProvider.AssertNotNull(nameof(projectContextProvider));
            realmEntityResourceIdentifier.AssertNotNull(nameof(realmEntityResourceIdentifier));
            resourceEntityConverterFactory.AssertNotNull(nameof(resourceEntityConverterFactory));

            _projectContextProvider = projectContextProvider;
            _realmEntityResourceIdentifier = realmEntityResourceIdentifier;
            _resourceEntityConverterFactory = resourceEntityConverterFactory;
        }

        /// <summary>
        /// Returns a collection of all resources associated with the supplied user and project.
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<IResource>> GetAllProjectResourcesAsync(IUser user, IProject project)
        {
            // The converter is built on each call because the decorator binds this call's user and
            // project.
            var converter = _resourceEntityConverterFactory(new RealmEntityResourceIdentifierDecorator(_realmEntityResourceIdentifier, user, project));

            // Resolution runs on the converted models outside the Realm thread, and the results
            // keep the order of the stored entities.
            return await Task.WhenAll(
                (await _projectContextProvider.GetProjectContext(user, project).ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
                {
                    // ToList materialises the query inside the Realm thread, since Realm objects
                    // are bound to the thread that read them.
                    var realmResources = realm.All<RealmResource>().ToList();

                    // One conversion context is shared by all entities of this call and disposed
                    // once the list is built.
                    using (var conversionContext = ConversionContext.CreateNew())
                        return realmResources.Select(r => converter.Convert(r, conversionContext)).ToList();
                }))
                    .Select(u => u.ResolveAsync()));
        }

        /// <summary>
        /// A decorator for IEntityResourceIdentifier that passes in user and project context for all entities.
        /// </summary>
        private class RealmEntityResourceIdentifierDecorator : IRealmEntityResourceIdentifier
        {
            private readonly IRealmEntityResourceIdentifier _innerIdentifier;
            private readonly IUser _user;
            private readonly IProject _project;

            public RealmEntityResourceIdentifierDecorator(IRealmEntityResourceIdentifier innerIdentifier, IUser user, IProject project)
            {
                _innerIdentifier = innerIdentifier;
                _user = user;
                _project = project;
            }

            /// <summary>
            /// The one-argument overload fills in the user and project captured at construction.
            /// </summary>
            public IExtendedResourceDescription GetResourceDescription(IRealmObject entity)
            {
                return GetResourceDescription(entity, _user, _project);
            }

            public IExtendedResourceDescription GetResourceDescription(IRealmObject entity, IUser user, IProject project)
            {
                // The explicit overload passes its own arguments through and ignores the captured
                // ones.
                return _innerIdentifier.GetResourceDescription(entity, user, project);
            }
        }
    }
}
