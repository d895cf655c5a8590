/*
 * Converts a stored issue comment into an IssueComment entity carrying its text, author user and
 * team, the comment it replies to and the users it mentions. DoConversion creates the entity and
 * obtains the wrapping constructor from the factory. It converts each link through the injected
 * user and team converters or, for the replied comment, through this converter's own Convert, and
 * returns an unresolved entity. That entity's callback awaits every collected resolution together
 * and only then binds the entity to the synchronizer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Issue
{
    internal class RealmIssueCommentManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueComment, IIssueComment>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmIssueCommentManagedEntityConverter(IEntitySynchronizer<IIssueComment> issueCommentSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(issueCommentSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IIssueComment> DoConversion(RealmIssueComment data, IConversionContext conversionContext, Func<IIssueComment, Func<Func<Task>, IUnresolvedEntity<IIssueComment>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            Func<Func<Task>, IUnresolvedEntity<IIssueComment>> unresolvedEntityConstructor = unresolvedEntityFactory(entity);

            // A reply is converted recursively by this same converter, so a chain of replies is
            // walked one nested call per link; a top-level comment leaves this null and
            // contributes a completed task to the callback.
            IUnresolvedEntity<IIssueComment> replyOfCommentUnresolvedEntity = null;
            if (data.RepliedComment != null)
            {
                replyOfCommentUnresolvedEntity = Convert(data.RepliedComment, conversionContext);
                entity.RepliedComment = replyOfCommentUnresolvedEntity.Entity;
            }

            IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedMentionedUsers = new List<IUnresolvedEntity<IUser>>();
            // Mentions are stored only as ids, so each is looked up in the record's own Realm with
            // Find<RealmUser> before conversion; the converted user is both added to
            // MentionedUserList and kept for resolution.
            foreach (string id in data.MentionedUserIds)
            {
                IUnresolvedEntity<IUser> unresolvedEntity = _userEntityConverter.Convert(data.Realm.Find<RealmUser>(id), conversionContext);
                unresolvedMentionedUsers.Add(unresolvedEntity);
                entity.MentionedUserList.Add(unresolvedEntity.Entity);
            }

            return unresolvedEntityConstructor(async () =>
            {
                // Enumerable.Append builds one sequence: all mention resolutions, then the creator
                // user, the replied comment or a completed task, and the creator team; WhenAll
                // waits for every one regardless of that order.
                await Task.WhenAll(
                    unresolvedMentionedUsers.Select(u => u.ResolveAsync())
                    .Append(unresolvedCreatedByUser.ResolveAsync())
                    .Append(replyOfCommentUnresolvedEntity?.ResolveAsync() ?? Task.CompletedTask)
                    .Append(unresolvedCreatedByTeam.ResolveAsync())
                );
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmIssueComment data)
        {
            return data.Id;
        }

        private IssueComment Create(RealmIssueComment data)
        {
            // Value copies the comment text as stored, and NeedSync is inverted into
            // IsSynchronized.
            return new IssueComment(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                Value = data.Value
            };
        }
    }
}
