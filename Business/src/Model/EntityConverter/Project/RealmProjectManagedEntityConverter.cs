/*
 * Maps a stored project to a project entity. Plain fields are copied, the stored time zone id is
 * looked up through TimeZoneConverter, and the tags are copied into a new list. The returned
 * unresolved entity has a resolver that only synchronizes the project and finishes synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Project;
using Business.Model.Entity.Project;
using Common.Extension;
using Data.RealmDatabase.Model.Project;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using TimeZoneConverter;

namespace Business.Model.EntityConverter.Project
{
    /// <summary>
    /// Converts a stored project; it has no linked records to resolve before synchronizing.
    /// </summary>
    internal class RealmProjectManagedEntityConverter : AbstractManagedEntityConverter<RealmProject, IProject>
    {
        /// <summary>
        /// Only the synchronizer is needed, and it is handed straight to the base class.
        /// </summary>
        public RealmProjectManagedEntityConverter(IEntitySynchronizer<IProject> projectSynchronizer) : base(projectSynchronizer)
        {
            
        }

        protected override IUnresolvedEntity<IProject> DoConversion(RealmProject data, IConversionContext conversionContext, System.Func<IProject, System.Func<System.Func<Task>, IUnresolvedEntity<IProject>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            
            var entity = Create(data);
            // The factory is called with the entity and then at once with the resolve delegate,
            // which syncs and returns a completed task.
            return unresolvedEntityFactory(entity)(() =>
            {
                entity.SynchronizeThrough(Synchronizer);

                return Task.CompletedTask;
            });
        }

        protected override string GetId(RealmProject data)
        {
            return data.Id;
        }

        private Entity.Project.Project Create(RealmProject data)
        {
            // An empty time zone id, or one TimeZoneConverter cannot map, leaves TimeZone null
            // instead of throwing, so callers must handle a project with no time zone.
            TimeZoneInfo timeZoneInfo;
            // The || short-circuits, so TryGetTimeZoneInfo is never called on a null or empty id.
            if (string.IsNullOrEmpty(data.TimeZone) || !TZConvert.TryGetTimeZoneInfo(data.TimeZone, out timeZoneInfo))
            {
                timeZoneInfo = null;
            }

            // Tags gets a new list filled with the stored tag strings rather than the stored
            // collection itself.
            return new Entity.Project.Project(data.Id)
            {
                Code = data.Code,
                DisplayName = data.DisplayName,
                Language = data.Language,
                TimeZone = timeZoneInfo,
                Current = data.Current,
                CreatedDate = data.CreatedDate,
                LogoUrl = data.LogoUrl,
                Tags = new List<string>(data.Tags)
            };
        }
    }
}
