/*
 * Converts a stored Realm process profile into a business ProcessProfile entity, and waits until
 * its creator user and team are resolved before attaching it to its synchronizer. DoConversion
 * copies the plain fields through Create and passes the entity to the base class factory. It then
 * converts CreatedByUser and CreatedByTeam with the shared conversion context and assigns their
 * references at once. The callback given to the factory awaits both resolutions together and then
 * calls SynchronizeThrough.
 */
using Common.Extension;
using System;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Common.Contract.Converter;
using Data.RealmDatabase.Model.Process;
using EntitySynchronizer.Contract.Synchronizer;
using System.Linq;
using System.Collections.ObjectModel;
using Data.RealmDatabase.Model.User;
using Business.Contract.Model.User;
using Data.RealmDatabase.Model.Team;
using Business.Contract.Model.Team;
using EntitySynchronizer.Extensions;
using Business.Model.Entity.Process;

namespace Business.Model.EntityConverter.Process
{
    internal class RealmProcessProfileManagedEntityConverter : AbstractManagedEntityConverter<RealmProcessProfile, IProcessProfile>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmProcessProfileManagedEntityConverter(
            IEntitySynchronizer<IProcessProfile> processProfileSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(processProfileSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IProcessProfile> DoConversion(RealmProcessProfile data, IConversionContext conversionContext, Func<IProcessProfile, Func<Func<Task>, IUnresolvedEntity<IProcessProfile>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The entity is handed to the factory before its related user and team are converted.
            var unresolvedEntity = unresolvedEntityFactory(entity);

            // The user reference may still be unresolved at this point; only its Entity is needed
            // to fill the property.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            return unresolvedEntity(async () =>
            {
                // Both related resolutions run concurrently. If either task faults, WhenAll faults
                // and SynchronizeThrough is not reached.
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync()
                );

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmProcessProfile data)
        {
            return data.Id;
        }

        private ProcessProfile Create(RealmProcessProfile data)
        {
            // IsCurrent mirrors the stored Current flag. Tags keeps only each tag's Title, in a
            // new list wrapped read-only.
            return new ProcessProfile(data.Id)
            {
                IsCurrent = data.Current,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,

                ProcessTemplateCode = data.ProcessTemplateCode,
                Code = data.Code,
                Digits = data.Digits,
                Title = data.Title,
                Tags = new ReadOnlyCollection<string>(data.Tags.ToList().Select(x => x.Title).ToList())
            };
        }
    }
}
