/*
 * Turns a stored issue subscriber into a domain subscriber. It copies the sync flag and dates,
 * then converts the creating user, the creating team and the subscribed user in the shared
 * conversion context and attaches them unresolved. The returned unresolved entity awaits the three
 * resolutions before synchronizing the subscriber.
 */
using System;
using System.Threading.Tasks;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Model.Entity.Issue;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using EntitySynchronizer.Contract.Synchronizer;
using EntitySynchronizer.Extensions;

// ReSharper disable ConvertToUsingDeclaration

namespace Business.Model.EntityConverter.Issue
{
	internal class RealmIssueSubscriberManagedEntityConverter : AbstractManagedEntityConverter<RealmIssueSubscriber, IIssueSubscriber>
	{
		/// <summary>
		/// Serves both CreatedByUser and the subscribed User.
		/// </summary>
		private readonly IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> _userEntityConverter;
		private readonly IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> _teamEntityConverter;

		public RealmIssueSubscriberManagedEntityConverter(IEntitySynchronizer<IIssueSubscriber> issueSubscriberSynchronizer, IEntityConverter<Data.RealmDatabase.Model.User.RealmUser, IUser> userEntityConverter, IEntityConverter<Data.RealmDatabase.Model.Team.RealmTeam, ITeam> teamEntityConverter) : base(issueSubscriberSynchronizer)
		{
			userEntityConverter.AssertNotNull(nameof(userEntityConverter));
			teamEntityConverter.AssertNotNull(nameof(teamEntityConverter));
			
			_userEntityConverter = userEntityConverter;
			_teamEntityConverter = teamEntityConverter;
		}

		protected override IUnresolvedEntity<IIssueSubscriber> DoConversion(RealmIssueSubscriber data, IConversionContext conversionContext, Func<IIssueSubscriber, Func<Func<Task>, IUnresolvedEntity<IIssueSubscriber>>> unresolvedEntityFactory)
		{
			data.AssertNotNull(nameof(data));

			// Only the id, dates and sync flag are set here; the related users and team follow.
			IssueSubscriber entity = Create(data);
			// The entity goes to the factory before its relations are converted; the resolve step
			// is supplied on return.
			Func<Func<Task>, IUnresolvedEntity<IIssueSubscriber>> resolveTask = unresolvedEntityFactory.Invoke(entity);

			// Each related entity is attached at once from its unresolved wrapper, and resolution
			// waits for the deferred step.
			IUnresolvedEntity<IUser> unresolvedCreatedByUser = _userEntityConverter.Convert(data.CreatedByUser, conversionContext);
			entity.CreatedByUser = unresolvedCreatedByUser.Entity;
			
			IUnresolvedEntity<ITeam> unresolvedCreatedByTeam = _teamEntityConverter.Convert(data.CreatedByTeam, conversionContext);
			entity.CreatedByTeam = unresolvedCreatedByTeam.Entity;
			
			// Uses the same user converter as CreatedByUser, here with the subscribed user.
			IUnresolvedEntity<IUser> unresolvedUser = _userEntityConverter.Convert(data.User, conversionContext);
			entity.User = unresolvedUser.Entity;

			return resolveTask.Invoke(async () =>
			{
				// All three resolve together; a faulted one makes the await throw, so
				// synchronization is skipped.
				await Task.WhenAll(unresolvedCreatedByUser.ResolveAsync(), unresolvedCreatedByTeam.ResolveAsync(), unresolvedUser.ResolveAsync());

				entity.SynchronizeThrough(Synchronizer);
			});
		}

		protected override string GetId(RealmIssueSubscriber data)
		{
			return data.Id;
		}
		
		private IssueSubscriber Create(RealmIssueSubscriber data)
		{
			// IsSynchronized is the inverse of the stored NeedSync flag; the dates are copied
			// unchanged.
			var entity = new IssueSubscriber(data.Id)
			{
				IsSynchronized = !data.NeedSync,
				CreatedDate = data.CreatedDate,
				ReceivedDate = data.ReceivedDate,
			};

			return entity;
		}
	}
}
