/*
 * Turns a stored issue-assignee record into an IssueAssignee entity whose linked users and teams
 * are attached at once but finish resolving later. DoConversion builds the bare entity through
 * Create and hands it to the supplied factory. It then converts the creator user, creator team,
 * optional team and every assigned user through the injected converters. It returns an unresolved
 * entity whose callback awaits all those resolutions together before binding the entity to the
 * synchronizer. GetId gives the base converter the record's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    internal class RealmIssueAssigneeManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueAssignee, IIssueAssignee>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmIssueAssigneeManagedEntityConverter(IEntitySynchronizer<IIssueAssignee> issueAssigneeSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(issueAssigneeSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IIssueAssignee> DoConversion(RealmIssueAssignee data, IConversionContext conversionContext, Func<IIssueAssignee, Func<Func<Task>, IUnresolvedEntity<IIssueAssignee>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            // The factory is applied to the bare entity before any link is converted; the
            // constructor it returns is kept until the end, where it wraps the resolution
            // callback.
            Func<Func<Task>, IUnresolvedEntity<IIssueAssignee>> unresolvedEntityConstructor = unresolvedEntityFactory(entity);

            IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // Team is optional: it stays null when the record has none, and the callback then
            // substitutes Task.CompletedTask so WhenAll still receives a task.
            IUnresolvedEntity<ITeam> unresolvedTeam = null;
            if (data.Team != null)
            {
                unresolvedTeam = _teamEntityConverter.Convert(data.Team, conversionContext);
                entity.Team = unresolvedTeam.Entity;
            }

            // Each assigned user is converted in the record's order and kept for resolution; an
            // empty Users collection yields an empty read-only list and nothing extra to await.
            var unresolvedUsers = new List<IUnresolvedEntity<IUser>>();
            foreach (RealmUser realmUser in data.Users)
                unresolvedUsers.Add(_userEntityConverter.Convert(realmUser, conversionContext));

            // The list is built once from the converted entities, so Users holds the same user
            // objects whose resolution the callback awaits.
            entity.Users = new ReadOnlyCollection<IUser>(unresolvedUsers.Select(x => x.Entity).ToList());

            return unresolvedEntityConstructor(async () =>
            {
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync()
                    , unresolvedCreatedByTeam.ResolveAsync()
                    , unresolvedTeam?.ResolveAsync() ?? Task.CompletedTask
                    , Task.WhenAll(unresolvedUsers.Select(x => x.ResolveAsync()))
                ); 
                // Binding to the synchronizer runs only after every linked user and team has
                // finished resolving.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmIssueAssignee data)
        {
            return data.Id;
        }

        private IssueAssignee Create(RealmIssueAssignee data)
        {
            // A record flagged NeedSync is marked as not yet synchronized, and a record without
            // the flag as synchronized.
            return new IssueAssignee(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate
            };
        }
    }
}
