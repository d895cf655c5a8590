/*
 * Converts a stored form status history record into a business FormStatusHistory whose creating
 * user, creating team and form status are converted by three injected converters. The history's
 * reference properties are filled with the nested entities at once. Its resolver step waits for
 * all three nested entities to resolve before it synchronizes the history. The references are
 * checked, the entity is built and the nested conversions run in that order.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Form.FormStatus;
using Business.Model.EntityConverter.Form.FormStatus;
using Common.Extension;
using Common.TransformedEntity.Contract;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

namespace Business.Model.EntityConverter.Form.FormStatus
{
    internal class RealmFormStatusHistoryManagedEntityConverter : AbstractManagedEntityConverter<RealmFormStatusHistory,
        IFormStatusHistory>
    {
        private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;

        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;

        public RealmFormStatusHistoryManagedEntityConverter(
            IEntitySynchronizer<IFormStatusHistory> formStatusHistorySynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter,
            IEntityConverter<RealmTeam, ITeam> teamEntityConverter,
            IEntityConverter<RealmFormStatus, IFormStatus> formStatusEntityConverter) : base(formStatusHistorySynchronizer)
        {
            // Only the three nested converters are checked here; the synchronizer goes straight to
            // the base constructor.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
            formStatusEntityConverter.AssertNotNull(nameof(formStatusEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
            _formStatusEntityConverter = formStatusEntityConverter;
        }

        protected override IUnresolvedEntity<IFormStatusHistory> DoConversion(RealmFormStatusHistory data,
            IConversionContext conversionContext,
            Func<IFormStatusHistory, Func<Func<Task>, IUnresolvedEntity<IFormStatusHistory>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            // All three reference checks run before the entity is built or any nested converter is
            // called. Each check pairs a related object from the record with its stored id.
            CheckMissingEntity(data.CreatedByUser, data.CreatedByUserId);
            CheckMissingEntity(data.CreatedByTeam, data.CreatedByTeamId);
            CheckMissingEntity(data.FormStatus, data.FormStatusId);

            var entity = Create(data);
            // The outer factory step is applied before the nested conversions, but the resolver
            // delegate is supplied only at the end.
            var unresolvedEntityFactoryResult = unresolvedEntityFactory(entity);

            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            // References are assigned from each nested result's Entity straight away, before those
            // results are resolved, so the history holds them while they are still unresolved.
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            var unresolvedFormStatus = _formStatusEntityConverter.Convert(data.FormStatus, conversionContext);
            entity.FormStatus = unresolvedFormStatus.Entity;

            // Resolving the history starts all three nested resolutions together and awaits them
            // through Task.WhenAll, then synchronizes the history itself. If any nested resolve
            // faults, the await throws and the history is not synchronized.
            return unresolvedEntityFactoryResult(async () =>
            {
                await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(), unresolvedCreatedByTeam.ResolveAsync(),
                    unresolvedFormStatus.ResolveAsync());
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        protected override string GetId(RealmFormStatusHistory data)
        {
            return data.Id;
        }

        private FormStatusHistory Create(RealmFormStatusHistory data)
        {
            return new FormStatusHistory(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
                IsSynchronized = !data.NeedSync,
                Note = data.Note
            };
        }
    }
}
