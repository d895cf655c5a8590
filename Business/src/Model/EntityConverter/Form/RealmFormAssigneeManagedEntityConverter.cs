/*
 * Turns a stored form assignee record into a business entity. Create copies the flat fields, and
 * DoConversion links the creator user and team, an optional team, and the listed users through the
 * injected converters. It then returns a pending entity from the base-supplied factory. Its
 * resolve step waits for every nested conversion before attaching the entity to the synchronizer
 * given to the base constructor. A user id with no matching loaded user aborts the conversion with
 * an exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Business.Contract.Exceptions;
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
    internal class RealmFormAssigneeManagedEntityConverter : AbstractManagedEntityConverter<RealmFormAssignee, IFormAssignee>
    {
        /// <summary>
        /// User and team converters are shared across creator, team and assignee references, so the
        /// same conversion context flows into every nested conversion.
        /// </summary>
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;


        public RealmFormAssigneeManagedEntityConverter(IEntitySynchronizer<IFormAssignee> formAssigneeSynchronizer,
            IEntityConverter<RealmUser, IUser> userEntityConverter, IEntityConverter<RealmTeam, ITeam> teamEntityConverter)
            : base(formAssigneeSynchronizer)
        {
            // Rejects missing converters at construction, so DoConversion can use them without
            // further checks.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }


        /// <inheritdoc />
        protected override IUnresolvedEntity<IFormAssignee> DoConversion(RealmFormAssignee data, IConversionContext conversionContext,
            Func<IFormAssignee, Func<Func<Task>, IUnresolvedEntity<IFormAssignee>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));
            // The form is not converted here; only its presence is checked against FormId before
            // any entity is built.
            CheckMissingEntity(data.Form, data.FormId);

            FormAssignee entity = Create(data);
            // The factory is bound to the entity first, so the returned unresolved wrapper refers
            // to the same instance the following steps fill in.
            Func<Func<Task>, IUnresolvedEntity<IFormAssignee>> resolve = unresolvedEntityFactory(entity);

            // The creator user and team are converted without a null check, unlike Team below.
            var unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            var unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // Left null when there is no team, so the resolve step can fall back to a completed
            // task instead of calling a null reference.
            IUnresolvedEntity<ITeam> unresolvedTeam = null;
            if (data.Team != null)
            {
                unresolvedTeam = _teamEntityConverter.Convert(data.Team, conversionContext);
                entity.Team = unresolvedTeam.Entity;
            }

            var unresolvedUsers = new System.Collections.Generic.List<IUnresolvedEntity<IUser>>();
            // Users are taken in UserIds order, not Users order, and each id must match a loaded
            // user. For example, UserIds ["a","b"] with only "a" in Users throws
            // EntityNotFoundException for "b". A duplicated id is converted once per occurrence.
            foreach (string userId in data.UserIds)
            {
                RealmUser user = data.Users.Where(x => x.Id == userId).FirstOrDefault();
                if (user == null)
                {
                    throw new EntityNotFoundException(typeof(RealmUser), userId);
                }
                unresolvedUsers.Add(_userEntityConverter.Convert(user, conversionContext));
            }
            // Users is set as a read-only snapshot of the converted entities, so later changes to
            // unresolvedUsers do not reach the entity.
            entity.Users = unresolvedUsers.Select(x => x.Entity).ToList().AsReadOnly();

            return resolve(async () =>
            {
                // All nested resolutions run concurrently. The entity is attached to the
                // synchronizer only after every one of them completes, so a failing nested
                // resolution skips that step.
                await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(),
                    unresolvedCreatedByTeam.ResolveAsync(),
                    unresolvedTeam?.ResolveAsync() ?? Task.CompletedTask,
                    Task.WhenAll(unresolvedUsers.Select(x => x.ResolveAsync())));
                entity.SynchronizeThrough(Synchronizer);
            });
        }

        /// <inheritdoc />
        protected override string GetId(RealmFormAssignee data) => data.Id;

        private FormAssignee Create(RealmFormAssignee data)
        {
            // IsSynchronized is the inverse of NeedSync: a record flagged NeedSync true yields an
            // entity marked as not synchronized.
            var entity = new FormAssignee(data.Id)
            {
                IsSynchronized = !data.NeedSync,
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,
            };

            return entity;
        }
    }
}
