/*
 * Converts a stored Realm process record into a business process and links it to its profile,
 * template, creator user and creator team through four injected converters. DoConversion first
 * passes each of those four related records, with its stored id, to CheckMissingEntity. It then
 * builds the process from the record's own fields and assigns each related entity as soon as its
 * conversion returns. A resolve step goes to the factory supplied by the base class; it awaits all
 * four related resolves together before synchronizing the process through the base class's
 * Synchronizer. A separate static helper looks up the parent id of a repository document in a
 * Realm instance, either by bundle link or by parent folder.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Document;
using Business.Contract.Model.Process;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Process;
using Common.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.Bundle;
using Data.RealmDatabase.Model.Document;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Realms;

namespace Business.Model.EntityConverter.Process
{
    internal class RealmProcessManagedEntityConverter : AbstractManagedEntityConverter<RealmProcess, IProcess>
    {
        private readonly IEntityConverter<RealmProcessProfile, IProcessProfile> _processProfileEntityConverter;
        private readonly IEntityConverter<RealmProcessTemplate, IProcessTemplate> _processTemplateEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;

        public RealmProcessManagedEntityConverter(IEntitySynchronizer<IProcess> processSynchronizer,
                                                  IEntityConverter<RealmUser, IUser> userEntityConverter,
                                                  IEntityConverter<RealmProcessProfile, IProcessProfile> processProfileEntityConverter,
                                                  IEntityConverter<RealmProcessTemplate, IProcessTemplate> processTemplateEntityConverter,
                                                  IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(processSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            processProfileEntityConverter.AssertNotNull(nameof(processProfileEntityConverter));
            processTemplateEntityConverter.AssertNotNull(nameof(processTemplateEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _processProfileEntityConverter = processProfileEntityConverter;
            _processTemplateEntityConverter = processTemplateEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IProcess> DoConversion(RealmProcess data, IConversionContext conversionContext, System.Func<IProcess, System.Func<System.Func<Task>, IUnresolvedEntity<IProcess>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // These checks come before Create and before any related conversion, and each pairs a
            // reference with the id stored beside it in the record.
            CheckMissingEntity(data.ProcessProfile, data.ProcessProfileId);
            CheckMissingEntity(data.ProcessTemplate, data.ProcessTemplateId);
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);

            var entity = Create(data);
            System.Func<System.Func<Task>, IUnresolvedEntity<IProcess>> unresolvedProcessFactory = unresolvedEntityFactory(entity);

            var unresolvedProcessProfile = _processProfileEntityConverter.Convert(data.ProcessProfile, conversionContext);
            entity.ProcessProfile = unresolvedProcessProfile.Entity;

            var unresolvedProcessTemplate = _processTemplateEntityConverter.Convert(data.ProcessTemplate, conversionContext);
            entity.ProcessTemplate = unresolvedProcessTemplate.Entity;

            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // The resolve step completes only after all four related resolves finish; a fault in
            // any of them propagates from the awaited WhenAll and skips synchronization.
            return unresolvedProcessFactory(async () =>
            {
                //wait resolve all unresolved entities
                await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(),
                                   unresolvedCreatedByTeam.ResolveAsync(),
                                   unresolvedProcessProfile.ResolveAsync(),
                                   unresolvedProcessTemplate.ResolveAsync());

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmProcess data)
        {
            return data.Id;
        }

        private Entity.Process.Process Create(RealmProcess data)
        {
            return new Entity.Process.Process(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Number = data.Number >= 0 ? (int?)data.Number : null,
                Coordinates = new PointD(data.X, data.Y),
                ExternalReference = data.ExternalReference,
                IsSynchronized = !data.NeedSync
            };
        }

        /// <summary>
        /// The id of a repository document's parent of the given type: the first bundle holding it,
        /// or else its parent folder.
        /// </summary>
        internal static string GenerateIdentifierFromEntityAndParentType(Realm realm, IDocumentFromRepository document, Type parentType)
        {
            var id = document.Id;
            // IsAssignableFrom is true when parentType is IBundle itself or a type that IBundle
            // derives from, so asking for an IBundle parent takes the bundle branch, and every
            // type for which it is false falls through to the folder lookup.
            if (parentType.IsAssignableFrom(typeof(IBundle)))
                return realm.All<RealmDocumentBundle>().Where(b => b.DocumentId == id).FirstOrDefault()?.BundleId;
            // Realm.Find returns null for an unknown id, so a document that is not stored yields
            // null rather than a folder id.
            return realm.Find<RealmDocument>(id)?.ParentFolderId;
        }
    }
}
