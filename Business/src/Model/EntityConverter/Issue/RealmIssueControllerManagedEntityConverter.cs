/*
 * Converts a stored issue-controller record into an IssueController entity linked to its creator
 * user, creator team and team. DoConversion creates the entity from the record's id and dates and
 * gets the wrapping constructor from the supplied factory. It converts the three links with the
 * injected user and team converters and returns an unresolved entity. That entity's callback
 * awaits the three resolutions together and then binds the entity to the synchronizer.
 */
using System;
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
    internal class RealmIssueControllerManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueController, IIssueController>
    {
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        public RealmIssueControllerManagedEntityConverter(IEntitySynchronizer<IIssueController> controllerSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter) : base(controllerSynchronizer)
        {
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IIssueController> DoConversion(RealmIssueController data, IConversionContext conversionContext, Func<IIssueController, Func<Func<Task>, IUnresolvedEntity<IIssueController>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);

            // The factory receives the entity before its links are set; the returned constructor
            // is used last to attach the resolution callback.
            Func<Func<Task>, IUnresolvedEntity<IIssueController>> unresolvedEntityConstructor = unresolvedEntityFactory(entity);

            IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // Team is converted with no null branch, and its resolution is always awaited in the
            // callback alongside the creator links.
            IUnresolvedEntity<ITeam> unresolvedTeam = _teamEntityConverter.Convert(data.Team, conversionContext);
            entity.Team = unresolvedTeam.Entity;

            return unresolvedEntityConstructor(async () =>
            {
                await Task.WhenAll(
                    unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync(),
                    unresolvedTeam.ResolveAsync()
                );
                // Synchronization is attached only after all three links have resolved.
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmIssueController data)
        {
            return data.Id;
        }

        private IssueController Create(RealmIssueController data)
        {
            // IsSynchronized is the inverse of the record's NeedSync flag.
            return new IssueController(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate
            };
        }
    }
}
