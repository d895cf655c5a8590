/*
 * Turns a stored RealmIssueStatusHistory record into an IIssueStatusHistory entity whose creating
 * user, creating team and issue status come from three injected converters. DoConversion first
 * builds the entity from the record's plain values, then hands it to the base-supplied factory. It
 * converts each reference with the same conversion context and attaches the not-yet-resolved
 * referenced entities at once. The returned unresolved entity defers the rest: resolving it waits
 * for all three references in parallel, and only then synchronizes the entity through the base
 * class's Synchronizer.
 */
using System.Threading.Tasks;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;
using Common.Extension;

namespace Business.Model.EntityConverter.Issue
{
    internal class RealmIssueStatusHistoryManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory>
    {
        #region Fields

        private readonly IEntityConverter<RealmIssueStatus, IIssueStatus> _issueStatusEntityConverter;
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        #endregion

        #region Constructors

        public RealmIssueStatusHistoryManagedEntityConverter(
            IEntityConverter<RealmIssueStatus, IIssueStatus> issueStatusEntityConverter,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter, IEntitySynchronizer<IIssueStatusHistory> entitySynchronizer)
            : base(entitySynchronizer)
        {
            issueStatusEntityConverter.AssertNotNull(nameof(issueStatusEntityConverter));
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            _issueStatusEntityConverter = issueStatusEntityConverter;
            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        #endregion

        protected override IUnresolvedEntity<IIssueStatusHistory> DoConversion(RealmIssueStatusHistory data, IConversionContext conversionContext, System.Func<IIssueStatusHistory, System.Func<System.Func<Task>, IUnresolvedEntity<IIssueStatusHistory>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            var entity = Create(data);
            // The factory takes the entity now and returns a function that pairs it with the
            // deferred resolve step built at the end of this method.
            var unresolvedEntityFunction = unresolvedEntityFactory(entity);

            // The Entity of each unresolved result is assigned right away, so the history object
            // already points at its user, team and status before they are resolved; all three
            // conversions share the caller's conversionContext.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedIssueStatus = _issueStatusEntityConverter.Convert(data.IssueStatus, conversionContext);
            entity.IssueStatus = unresolvedIssueStatus.Entity;
            
            return unresolvedEntityFunction(async () =>
            {
                // Synchronization runs only after all three references have resolved; if any
                // resolve task faults, awaiting Task.WhenAll rethrows and SynchronizeThrough is
                // not reached.
                await Task.WhenAll(unresolvedIssueStatus.ResolveAsync(), unresolvedCreatedByUser.ResolveAsync(), unresolvedCreatedByTeam.ResolveAsync());
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <summary>
        /// The base class identifies the record by its Id, the same value Create passes to the
        /// IssueStatusHistory constructor.
        /// </summary>
        protected override string GetId(RealmIssueStatusHistory data)
        {
            return data.Id;
        }

        private IssueStatusHistory Create(RealmIssueStatusHistory data)
        {
            var entity = new IssueStatusHistory(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                IsSynchronized = !data.NeedSync,
                Note = data.Note
            };

            return entity;
        }
    }
}
