/*
 * Manages comments on a form in the project's Realm database: observing them, counting them, and
 * adding, editing and removing them. Writes run on the project context's realm thread, the
 * converted entity is resolved after that call returns, and the matching created, updated or
 * deleted listener is told afterwards. The list and count streams both follow the children
 * observer for the form, so they refresh when it reports a change. Editing is limited to comments
 * still flagged NeedSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.User;
using Business.Contract.Service.Form;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.User;
using Data.RealmDatabase.Remover;
using DynamicData;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Form
{
	internal class FormCommentService : AbstractProjectContextedService, IFormCommentService
	{
		private readonly IEntityConverter<RealmFormComment, IFormComment> _formCommentEntityConverter;
		private readonly IEntityCreatedListener<IFormComment> _formCommentEntityCreatedListener;
		private readonly IEntityUpdatedListener<IFormComment> _formCommentEntityUpdatedListener;
		private readonly IEntityDeletedListener<IFormComment> _formCommentEntityDeletedListener;
		private readonly IChildrenObserver<IFormComment> _formCommentChildrenObserver;
		private readonly IEntityIdGenerator<IFormComment> _formCommentIdGenerator;
		private readonly IRealmObjectRemover<RealmFormComment> _realmFormCommentRemover;

		public FormCommentService(
			IBusinessContextManager businessContextManager,
			ICurrentProjectContextProvider currentProjectContextProvider,
			INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
			IEntityConverter<RealmFormComment, IFormComment> formCommentEntityConverter,
			IEntityCreatedListener<IFormComment> formCommentEntityCreatedListener,
			IEntityUpdatedListener<IFormComment> formCommentEntityUpdatedListener,
			IEntityDeletedListener<IFormComment> formCommentEntityDeletedListener,
			IChildrenObserver<IFormComment> formCommentChildrenObserver,
			IEntityIdGenerator<IFormComment> formCommentIdGenerator,
			IRealmObjectRemover<RealmFormComment> realmFormCommentRemover) : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
		{
			formCommentEntityConverter.AssertNotNull(nameof(formCommentEntityConverter));
			formCommentEntityCreatedListener.AssertNotNull(nameof(formCommentEntityCreatedListener));
			formCommentEntityUpdatedListener.AssertNotNull(nameof(formCommentEntityUpdatedListener));
			formCommentEntityDeletedListener.AssertNotNull(nameof(formCommentEntityDeletedListener));
			formCommentChildrenObserver.AssertNotNull(nameof(formCommentChildrenObserver));
			formCommentIdGenerator.AssertNotNull(nameof(formCommentIdGenerator));
			realmFormCommentRemover.AssertNotNull(nameof(realmFormCommentRemover));

			_formCommentEntityConverter = formCommentEntityConverter;
			_formCommentEntityCreatedListener = formCommentEntityCreatedListener;
			_formCommentEntityUpdatedListener = formCommentEntityUpdatedListener;
			_formCommentEntityDeletedListener = formCommentEntityDeletedListener;
			_formCommentChildrenObserver = formCommentChildrenObserver;
			_formCommentIdGenerator = formCommentIdGenerator;
			_realmFormCommentRemover = realmFormCommentRemover;
		}

		public IObservable<IEnumerable<IFormComment>> ObserveComments(IForm form)
		{
			var formCommentsObservable = _formCommentChildrenObserver.ObserveChildrenOf(form);
			// The query and conversion are passed as a factory, letting the helper run them again
			// when formCommentsObservable fires.
			return CreateEntityEventAwareObservableEntityCollection(() => SimpleRealmSearchAndBulkConvertWithErrorHandling<RealmFormComment, IFormComment>(c => c.FormId == form.Id, _formCommentEntityConverter), formCommentsObservable);
		}

		public IObservable<int> ObserveCommentCount(IForm form)
		{
			// StartWith gives an initial count at subscribe time and each later change recounts;
			// the count is computed synchronously within Select on each event.
			return _formCommentChildrenObserver.ObserveChildrenOf(form)
				.Select(_ => Unit.Default)
				.StartWith(Unit.Default)
				.Select(_ => GetCommentCount(form));
		}

		public async Task<IFormComment> AddCommentAsync(IForm form, CommentInfo commentInfo)
		{
			form.AssertNotNull(nameof(form));

			var comment = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				// A reply target is fetched only when InResponseOf and its Id are both non-null;
				// otherwise ReplyToComment and ReplyToCommentId stay null.
				var replyToComment = commentInfo.InResponseOf?.Id != null ? realm.Get<RealmFormComment>(commentInfo.InResponseOf.Id) : null;

				// The comment is built unmanaged, outside any write transaction, and becomes
				// persistent only when realm.Add runs inside Write below.
				var realmComment = new RealmFormComment
				{
					Id = _formCommentIdGenerator.NewId(),
					FormId = form.Id,
					Form = realm.Find<RealmForm>(form.Id),
					CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
					CreatedByUserId = CurrentUser.Id,
					CreatedByTeam = realm.Find<Data.RealmDatabase.Model.Team.RealmTeam>(CurrentTeam.Id),
					CreatedByTeamId = CurrentTeam.Id,
					CreatedDate = DateTimeOffset.Now,
					NeedSync = true,
					Value = commentInfo.Content,
					ReplyToComment = replyToComment,
					ReplyToCommentId = replyToComment?.Id
				};

				// Mentioned ids are copied into the list before Add; a null MentionedUsers leaves
				// it empty.
				if (commentInfo.MentionedUsers != null)
				{
					realmComment.MentionedUserIds.AddRange(commentInfo.MentionedUsers.Select(u => u.Id));
				}

				realm.Write(() =>
				{
					realm.Add(realmComment);
				});

				using (var conversionContext = ConversionContext.CreateNew())
				{
					return _formCommentEntityConverter.Convert(realmComment, conversionContext);
				}
			})).ResolveAsync();

			_formCommentEntityCreatedListener.EntityCreated(comment);

			return comment;
		}

		public async Task<IFormComment> UpdateCommentAsync(IFormComment comment, CommentUpdateInfo commentUpdateInfo)
		{
			comment.AssertNotNull(nameof(comment));

			var formComment = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				var realmComment = realm.Get<RealmFormComment>(comment.Id);
				// Only comments still marked NeedSync can be edited; a missing row or one with
				// NeedSync false throws before any write.
				if (realmComment == null || !realmComment.NeedSync)
				{
					throw new Exception("Cannot update a synced form comment.");
				}

				realm.Write(() =>
				{
					realmComment.Value = commentUpdateInfo.Content;
					// CreatedDate is reset to now on each edit, so the edit time replaces the
					// original creation time.
					realmComment.CreatedDate = DateTimeOffset.Now;

					// A null MentionedUsers keeps the existing mentions; a non-null list, even an
					// empty one, replaces them. Example: mentions [a, b] updated with [c] become
					// [c], and with an empty list they become empty.
					if (commentUpdateInfo.MentionedUsers != null)
					{
						realmComment.MentionedUserIds.Clear();
						realmComment.MentionedUserIds.AddRange(commentUpdateInfo.MentionedUsers.Select(u => u.Id));
					}
				});

				using (var conversionContext = ConversionContext.CreateNew())
				{
					return _formCommentEntityConverter.Convert(realmComment, conversionContext);
				}
			})).ResolveAsync();

			_formCommentEntityUpdatedListener.EntityUpdated(formComment);

			return formComment;
		}

		public async Task RemoveCommentAsync(IFormComment comment)
		{
			comment.AssertNotNull(nameof(comment));

			// The removal runs inside a write transaction on the realm thread, and the deleted
			// listener below is called only after it completes.
			await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
			{
				realm.Write(() =>
				{
					_realmFormCommentRemover.Remove(realm, realm.Find<RealmFormComment>(comment.Id));
				});
			});

			_formCommentEntityDeletedListener.EntityDeleted(comment);
		}

		private int GetCommentCount(IForm form)
		{
			return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThread(realm =>
			{
				// The count runs on the Realm query filtered by form id, without converting any
				// rows.
				return realm.All<RealmFormComment>().Where(c => c.FormId == form.Id).Count();
			});
		}
	}
}
