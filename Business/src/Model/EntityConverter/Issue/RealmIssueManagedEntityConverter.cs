/*
 * Turns a stored issue into a domain issue. It copies the scalar values and the coordinates, then
 * converts the template, profile, creating user and creating team through their own converters in
 * the shared conversion context. Each related entity is attached before it is resolved. The
 * returned unresolved entity awaits all four resolutions and then synchronizes the issue.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue;
using Common.Drawing;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

// ReSharper disable ConvertToUsingDeclaration

namespace Business.Model.EntityConverter.Issue
{
	internal class RealmIssueManagedEntityConverter : AbstractManagedEntityConverter<RealmIssue, IIssue>
	{
		/// <summary>
		/// These four converters each produce one related entity of an issue; all are checked for
		/// null in the constructor.
		/// </summary>
		private readonly IEntityConverter<RealmIssueTemplate, IIssueTemplate> _issueTemplateEntityConverter;
		private readonly IEntityConverter<RealmIssueProfile, IIssueProfile> _issueProfileEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

		public RealmIssueManagedEntityConverter(IEntityConverter<RealmIssueTemplate, IIssueTemplate> issueTemplateEntityConverter, IEntityConverter<RealmIssueProfile, IIssueProfile> issueProfileEntityConverter, IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter,
			IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter, IEntitySynchronizer<IIssue> entitySynchronizer) : base(entitySynchronizer)
		{
			issueTemplateEntityConverter.AssertNotNull(nameof(issueTemplateEntityConverter));
			issueProfileEntityConverter.AssertNotNull(nameof(issueProfileEntityConverter));
			userEntityConverter.AssertNotNull(nameof(userEntityConverter));
			teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));

			_issueTemplateEntityConverter = issueTemplateEntityConverter;
			_issueProfileEntityConverter = issueProfileEntityConverter;
			_userEntityConverter = userEntityConverter;
			_teamEntityConverter = teamEntityConverter;
		}

		protected override IUnresolvedEntity<IIssue> DoConversion(RealmIssue data, IConversionContext conversionContext, Func<IIssue, Func<Func<Task>, IUnresolvedEntity<IIssue>>> unresolvedEntityFactory)
		{
			data.AssertNotNull(nameof(data));

			// Only scalar values are set here; the relations are filled in by the conversions
			// below.
			Entity.Issue.Issue entity = Create(data);
			// The entity goes to the factory before the related conversions run, and the resolve
			// step is supplied at the end.
			Func<Func<Task>, IUnresolvedEntity<IIssue>> resolveTask = unresolvedEntityFactory.Invoke(entity);

			// Each Convert call yields an unresolved wrapper whose Entity is assigned at once,
			// while its ResolveAsync is deferred to the resolve step.
			IUnresolvedEntity<IIssueTemplate> unresolvedIssueTemplate = _issueTemplateEntityConverter.Convert(data.IssueTemplate, conversionContext);
			entity.IssueTemplate = unresolvedIssueTemplate.Entity;
			
			IUnresolvedEntity<IIssueProfile> unresolvedIssueProfile = _issueProfileEntityConverter.Convert(data.IssueProfile, conversionContext);
			entity.IssueProfile = unresolvedIssueProfile.Entity;
			
			IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
			entity.CreatedByUser = unresolvedCreatedByUser.Entity;
			
			IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
			entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;

			return resolveTask.Invoke(async () =>
			{
				// The four resolutions run together; if any of them faults, the awaited WhenAll
				// throws and the issue is not synchronized.
				await Task.WhenAll(unresolvedIssueTemplate.ResolveAsync(), unresolvedIssueProfile.ResolveAsync(), unresolvedCreatedByUser.ResolveAsync(), unresolvedCreatedByTeam.ResolveAsync());

				entity.SynchronizeThrough(Synchronizer);
			});
		}

		protected override string GetId(RealmIssue data)
		{
			return data.Id;
		}

		/// <summary>
		/// Copies the plain values from the stored issue, without touching related entities.
		/// </summary>
		private Entity.Issue.Issue Create(RealmIssue data)
		{
			// A negative stored number means no number: -1 becomes null and 7 stays 7.
			// IsSynchronized is the inverse of NeedSync, and X and Y form the coordinate point.
			var entity = new Entity.Issue.Issue(data.Id)
			{
				CreatedDate = data.CreatedDate,
				ReceivedDate = data.ReceivedDate,
				Number = data.Number < 0 ? (int?)null : data.Number,
				IsSynchronized = !data.NeedSync,
				Coordinates = new PointD(data.X, data.Y)
			};

			return entity;
		}
	}
}
