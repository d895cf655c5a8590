/*
 * Turns a stored form comment into a business entity. Create copies the flat fields, including the
 * comment text. DoConversion links the creator user and team, the comment it replies to, and any
 * mentioned users, then returns a pending entity from the base-supplied factory. The reply target
 * is converted through this same converter's Convert, so a chain of replies is converted comment
 * by comment. Resolving first awaits the mentioned users, then the remaining references, and only
 * then attaches the entity to the synchronizer.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Form;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Form;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Form
{
    internal class RealmFormCommentManagedEntityConverter : AbstractManagedEntityConverter<RealmFormComment, IFormComment>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;


        public RealmFormCommentManagedEntityConverter(IEntitySynchronizer<IFormComment> formCommentSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter, IEntityConverter<RealmTeam, ITeam> teamEntityConverter)
            : base(formCommentSynchronizer)
        {
            // Converters are validated once here, so the conversion path does not re-check them.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }


        /// <inheritdoc />
        protected override IUnresolvedEntity<IFormComment> DoConversion(RealmFormComment data, IConversionContext conversionContext,
            Func<IFormComment, Func<Func<Task>, IUnresolvedEntity<IFormComment>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            // Creator user and team are both checked against their ids up front, before any
            // conversion, because both are converted unconditionally below.
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);

            FormComment entity = Create(data);
            // Binding the factory to the entity before nested conversions lets a reply chain that
            // reaches this comment again see the same instance.
            Func<Func<Task>, IUnresolvedEntity<IFormComment>> resolve = unresolvedEntityFactory(entity);

            IUnresolvedEntity<IFormComment> replyToCommentUnresolvedEntity = null;
            if (data.ReplyToComment != null)
            {
                // Recursion through the base Convert, with the shared conversion context, rather
                // than a separate converter.
                replyToCommentUnresolvedEntity = Convert(data.ReplyToComment, conversionContext);
                entity.ReplyToComment = replyToCommentUnresolvedEntity.Entity;
            }

            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedMentionedUsers = new System.Collections.Generic.List<IUnresolvedEntity<IUser>>();
            foreach (string mentionedUserId in data.MentionedUserIds)
            {
                // Mentioned users are looked up by id in the record's database instance, not taken
                // from a preloaded list. The result goes to the converter without a null check
                // here.
                var realmMentionedUser = data.Realm.Find<RealmUser>(mentionedUserId);
                IUnresolvedEntity<IUser> unresolvedMentionedUser = _userEntityConverter.Convert(realmMentionedUser, conversionContext);
                unresolvedMentionedUsers.Add(unresolvedMentionedUser);
                // MentionedUserList keeps the order of MentionedUserIds. Duplicate ids add
                // duplicate entries.
                entity.MentionedUserList.Add(unresolvedMentionedUser.Entity);
            }

            return resolve(async () =>
            {
                // Mentioned users are awaited here, so synchronization begins only after they
                // resolve.
                await Task.WhenAll(unresolvedMentionedUsers.ConvertAll(u => u.ResolveAsync()));
                // This second group starts only after the first finishes, so resolution happens in
                // two sequential phases rather than all at once. A missing reply target
                // contributes a completed task.
                await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync(),
                    replyToCommentUnresolvedEntity?.ResolveAsync() ?? Task.CompletedTask);
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <inheritdoc />
        protected override string GetId(RealmFormComment data) => data.Id;

        private FormComment Create(RealmFormComment data)
        {
            // IsSynchronized mirrors the negation of NeedSync, and Value carries the comment text
            // unchanged.
            var entity = new FormComment(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Value = data.Value,
            };

            return entity;
        }
    }
}
