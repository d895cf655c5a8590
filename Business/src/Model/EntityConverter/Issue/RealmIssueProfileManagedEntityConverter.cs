/*
 * Turns a stored issue profile record into a business profile entity in two stages. Create copies
 * the scalar values and tag titles, then DoConversion registers the new entity with the factory
 * supplied by the base class and converts the creating user and team through the injected
 * converters. The returned unresolved entity already carries both linked entities, while its
 * deferred step awaits their resolution and only then wires the profile to the synchronizer given
 * to the base constructor. GetId returns the stored id for the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Business.Contract.Model;
using Business.Contract.Model.Common.Item.Template;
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
    /// <summary>
    /// Converts a stored issue profile into an IIssueProfile, linking the creating user and team
    /// through their own converters.
    /// </summary>
    class RealmIssueProfileManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueProfile, IIssueProfile>
    {
        #region Fields

        /// <summary>
        /// Converter for the creating user; its result supplies both the linked entity and the task
        /// awaited before synchronization.
        /// </summary>
        private readonly IEntityConverter<RealmUser, IUser> _userEntityConverter;
        private readonly IEntityConverter<RealmTeam, ITeam> _teamEntityConverter;

        #endregion

        public RealmIssueProfileManagedEntityConverter(
                IEntitySynchronizer<IIssueProfile> entitySynchronizer, 
                IEntityConverter<RealmUser, IUser> userEntityConverter,
                IEntityConverter<RealmTeam, ITeam> teamEntityConverter)
            : base(entitySynchronizer)
        {
            // Both dependencies are asserted here, so DoConversion calls them without checks of
            // its own.
            userEntityConverter.AssertNotNull(nameof(userEntityConverter));
            teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

            _userEntityConverter = userEntityConverter;
            _teamEntityConverter = teamEntityConverter;
        }

        protected override IUnresolvedEntity<IIssueProfile> DoConversion(
                RealmIssueProfile data,
                IConversionContext conversionContext,
                Func<IIssueProfile, Func<Func<Task>, IUnresolvedEntity<IIssueProfile>>> unresolvedEntityFactory)
        {
            data.AssertNotNull(nameof(data));

            // Creating and registering the profile first means the completion exists before the
            // user and team conversions start.
            IssueProfile entity = Create(data);
            var completion = unresolvedEntityFactory(entity);

            // The user and team are converted without null checks, so a profile missing either is
            // passed to those converters as null.
            IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
            // Assigned from the unresolved result, so the profile references its user even before
            // that user has finished resolving.
            entity.CreatedByUser = unresolvedCreatedByUser.Entity;

            IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
            entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

            // The completion takes the deferred resolve step and returns the unresolved wrapper
            // around the profile built above.
            return completion(
                    async () =>
                    {
                        // Both links must resolve before this profile is wired to its
                        // synchronizer.
                        await Task.WhenAll(
                                unresolvedCreatedByUser.ResolveAsync(),
                                unresolvedCreatedByTeam.ResolveAsync());

                        entity.SynchronizeThrough(Synchronizer);
                    });
        }

        protected override string GetId(RealmIssueProfile data)
        {
            return data.Id;
        }

        /// <summary>
        /// Copies scalar fields only; the stored Current flag becomes IsCurrent.
        /// </summary>
        private IssueProfile Create(RealmIssueProfile data)
        {
            // Tags keeps just the Title of each stored tag record, in stored order, in a read-only
            // list; tags titled A and B become the list [A, B].
            return new IssueProfile(data.Id)
            {
                CreatedDate = data.CreatedDate,
                ReceivedDate = data.ReceivedDate,

                Title = data.Title,

                Code = data.Code,
                Digits = data.Digits,

                IssueTemplateCode = data.IssueTemplateCode,

                IsCurrent = data.Current,

                Tags = new List<string>(data.Tags.ToList().Select(x => x.Title)).AsReadOnly()
            };
        }
    }
}
