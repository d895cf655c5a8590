/*
 * Converts RealmLocalLinkedDocument records into LinkedDocument entities flagged as not
 * synchronized. It follows the same steps as the shared RealmDocument converter, written out for
 * this source type: create the entity, convert and attach its creating user and team, then hand
 * the factory a callback that waits for both to resolve before synchronizing the entity.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Document;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Document;
using Common.EnumConverter;
using Common.Extension;
using Data.RealmDatabase.Model.Document;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Document
{
    internal class RealmLocalLinkedDocumentManagedEntityConverter : AbstractManagedEntityConverter<RealmLocalLinkedDocument, ILinkedDocument>
    {
        private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;


        public RealmLocalLinkedDocumentManagedEntityConverter(IEntitySynchronizer<ILinkedDocument> documentEntitySynchronizer, IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter, IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(documentEntitySynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<ILinkedDocument> DoConversion(RealmLocalLinkedDocument data, IConversionContext conversionContext, Func<ILinkedDocument, Func<Func<Task>, IUnresolvedEntity<ILinkedDocument>>> unresolvedEntityFactory)
        {
            // Fails fast on a null record, before anything is created or handed to the factory.
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            var createUnresolved = unresolvedEntityFactory.Invoke(entity);

            var unresolvedUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedUser.Entity;

            var unresolvedTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedTeam.Entity;

            // The two resolves run side by side, and synchronization runs only once both have
            // completed without error.
            return createUnresolved.Invoke(async () =>
            {
                await Task.WhenAll(
                    unresolvedUser.ResolveAsync(),
                    unresolvedTeam.ResolveAsync());

                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmLocalLinkedDocument data)
        {
            return data.Id;
        }

        /// <summary>
        /// Unlike the RealmDocument converters there is no folder case: the format always comes
        /// from the resource's MIME type. The resource is dereferenced directly for
        /// LastModifiedDate and FileFormat, so each local record needs one, although FileSize still
        /// falls back to 0 without it. LastModifiedDate takes the resource's received date, else
        /// its created date; trailing slashes are trimmed before the file name is taken from
        /// DisplayName.
        /// </summary>
        private LinkedDocument Create(RealmLocalLinkedDocument data)
        {
            return new LinkedDocument(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                SyncedDate = data.SyncedDate,
                LastModifiedDate = data.DocumentResource.ReceivedDate ?? data.DocumentResource.CreatedDate,
                Name = System.IO.Path.GetFileName(data.DisplayName?.TrimEnd('/') ?? String.Empty),
                FileSize = (int)(data.DocumentResource?.FileSize ?? 0L),
                FileFormat = FileFormatTypeConverter.FromMimeType(data.DocumentResource.MimeType),
                IsSynchronized = false
            };
        }
    }
}
