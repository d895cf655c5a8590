/*
 * Reads, creates, edits and deletes the comments attached to an issue. Comments are stored as
 * RealmIssueComment objects in the current project's Realm and handed out as converted
 * IIssueComment entities. Each write runs inside a callback on the Realm thread and converts the
 * stored object before leaving that thread. The converted result is then resolved, and only after
 * that is the matching created, updated or deleted listener notified. The observation methods
 * react to the children observer for the given issue, so a fresh list or count is produced when
 * that issue's comments change; edits are allowed only while a comment still has NeedSync set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Service.Issue;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Provider;
using Business.Service.ErrorTracking;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using DynamicData;
using EntitySynchronizer.Contract.Listener;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Issue
{
    internal class IssueCommentService : AbstractProjectContextedService, IIssueCommentService
    {
        private readonly IEntityConverter<RealmIssueComment, IIssueComment> _issueCommentEntityConverter;
        private readonly IEntityCreatedListener<IIssueComment> _issueCommentEntityCreatedListener;
        private readonly IEntityUpdatedListener<IIssueComment> _issueCommentEntityUpdatedListener;
        private readonly IEntityDeletedListener<IIssueComment> _issueCommentEntityDeletedListener;
        private readonly IChildrenObserver<IIssueComment> _issueCommentChildrenObserver;
        private readonly IEntityIdGenerator<IIssueComment> _issueCommentIdGenerator;
        private readonly Data.RealmDatabase.Remover.IRealmObjectRemover<RealmIssueComment> _realmIssueCommentRemover;

        public IssueCommentService(IBusinessContextManager businessContextManager,
            ICurrentProjectContextProvider currentProjectContextProvider,
            INonCriticalServiceErrorTrackingService nonCriticalServiceErrorTrackingService,
            IEntityConverter<RealmIssueComment, IIssueComment> issueCommentEntityConverter,
            IEntityCreatedListener<IIssueComment> issueCommentEntityCreatedListener,
            IEntityUpdatedListener<IIssueComment> issueCommentEntityUpdatedListener,
            IEntityDeletedListener<IIssueComment> issueCommentEntityDeletedListener,
            IChildrenObserver<IIssueComment> issueCommentChildrenObserver,
            IEntityIdGenerator<IIssueComment> issueCommentIdGenerator,
            Data.RealmDatabase.Remover.IRealmObjectRemover<RealmIssueComment> realmIssueCommentRemover)
            : base(businessContextManager, currentProjectContextProvider, nonCriticalServiceErrorTrackingService)
        {
            issueCommentEntityConverter.AssertNotNull(nameof(issueCommentEntityConverter));
            issueCommentEntityCreatedListener.AssertNotNull(nameof(issueCommentEntityCreatedListener));
            issueCommentEntityUpdatedListener.AssertNotNull(nameof(issueCommentEntityUpdatedListener));
            issueCommentEntityDeletedListener.AssertNotNull(nameof(issueCommentEntityDeletedListener));
            issueCommentChildrenObserver.AssertNotNull(nameof(issueCommentChildrenObserver));
            issueCommentIdGenerator.AssertNotNull(nameof(issueCommentIdGenerator));
            realmIssueCommentRemover.AssertNotNull(nameof(realmIssueCommentRemover));

            _issueCommentEntityConverter = issueCommentEntityConverter;
            _issueCommentEntityCreatedListener = issueCommentEntityCreatedListener;
            _issueCommentEntityUpdatedListener = issueCommentEntityUpdatedListener;
            _issueCommentEntityDeletedListener = issueCommentEntityDeletedListener;
            _issueCommentChildrenObserver = issueCommentChildrenObserver;
            _issueCommentIdGenerator = issueCommentIdGenerator;
            _realmIssueCommentRemover = realmIssueCommentRemover;
        }

        /// <summary>
        /// The search is passed as a delegate rather than as its result, so it can be run again
        /// whenever the children stream for this issue emits; it matches comments only by IssueId.
        /// </summary>
        public IObservable<IEnumerable<IIssueComment>> ObserveComments(IIssue issue)
        {
            var entityCreatedObservable = _issueCommentChildrenObserver
                .ObserveChildrenOf<IIssue>(issue);

            return CreateEntityEventAwareObservableEntityCollection(
                () => SimpleRealmSearchAndBulkConvertWithErrorHandling<RealmIssueComment, IIssueComment>(
                    c => c.IssueId == issue.Id,
                    _issueCommentEntityConverter),
                entityCreatedObservable);
        }

        /// <summary>
        /// StartWith makes the current count arrive as soon as a subscriber attaches, and each
        /// later child event triggers a recount. For example, an issue with 3 comments emits 3 at
        /// once, then 4 after a comment is added.
        /// </summary>
        public IObservable<int> ObserveCommentCount(IIssue issue)
        {
            return _issueCommentChildrenObserver.ObserveChildrenOf<IIssue>(issue)
                .Select(_ => Unit.Default)
                .StartWith(Unit.Default)
                .Select(_ => GetCommentCount(issue));
        }

        public async Task<IIssueComment> AddCommentAsync(IIssue issue, CommentInfo commentInfo)
        {
            issue.AssertNotNull(nameof(issue));

            // The inner await yields the converted but unresolved comment returned from the Realm
            // thread; ResolveAsync is then awaited outside that callback.
            var comment = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                // The reply link is looked up only when both InResponseOf and its Id are non-null;
                // otherwise RepliedComment and RepliedCommentId stay null.
                var inResponseOf = commentInfo.InResponseOf?.Id != null
                    ? realm.Get<RealmIssueComment>(commentInfo.InResponseOf.Id)
                    : null;

                // Each relation is stored both as an object link and as a raw id. Realm's Find
                // returns null when no local object matches, and in that case only the id field
                // carries the reference.
                var realmComment = new RealmIssueComment
                {
                    Id = _issueCommentIdGenerator.NewId(),
                    IssueId = issue.Id,
                    Issue = realm.Find<RealmIssue>(issue.Id),
                    CreatedByUser = realm.Find<RealmUser>(CurrentUser.Id),
                    CreatedByUserId = CurrentUser.Id,
                    CreatedByTeam = realm.Find<RealmTeam>(CurrentTeam.Id),
                    CreatedByTeamId = CurrentTeam.Id,
                    CreatedDate = DateTimeOffset.Now,
                    NeedSync = true,
                    Value = commentInfo.Content,
                    RepliedComment = inResponseOf,
                    RepliedCommentId = inResponseOf?.Id,
                };

                // A null mention list leaves MentionedUserIds empty.
                if (commentInfo.MentionedUsers != null)
                {
                    realmComment.MentionedUserIds.AddRange(commentInfo.MentionedUsers.Select(u => u.Id));
                }

                // Only the Add needs the write transaction, because the object is unmanaged until
                // it is added.
                realm.Write(() => { realm.Add(realmComment); });

                // Conversion happens while realmComment is still usable on this thread, and the
                // context is disposed when the callback returns.
                using var conversionContext = ConversionContext.CreateNew();
                return _issueCommentEntityConverter.Convert(realmComment, conversionContext);
            })).ResolveAsync();

            // The listener fires only after the write and resolution succeed; an exception from
            // either skips the notification.
            _issueCommentEntityCreatedListener.EntityCreated(comment);

            return comment;
        }

        public async Task<IIssueComment> UpdateCommentAsync(IIssueComment comment, CommentUpdateInfo commentUpdateInfo)
        {
            comment.AssertNotNull(nameof(comment));

            var updatedComment = await (await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(
                realm =>
                {
                    // A missing comment and one that has already synced (NeedSync false) both
                    // throw the same exception, so only local, unsynced comments can be edited.
                    var realmComment = realm.Get<RealmIssueComment>(comment.Id);
                    if (realmComment == null || !realmComment.NeedSync)
                    {
                        throw new Exception("Cannot update a synced issue comment.");
                    }
                    realm.Write(() =>
                    {
                        realmComment.Value = commentUpdateInfo.Content;
                        // Editing overwrites CreatedDate with the edit time, so the original
                        // creation time is lost.
                        realmComment.CreatedDate = DateTimeOffset.Now;
                        // A null mention list keeps the existing mentions, while an empty list
                        // clears them all.
                        if (commentUpdateInfo.MentionedUsers != null)
                        {
                            realmComment.MentionedUserIds.Clear();
                            realmComment.MentionedUserIds.AddRange(
                                commentUpdateInfo.MentionedUsers.Select(u => u.Id));
                        }
                    });

                    using var conversionContext = ConversionContext.CreateNew();
                    return _issueCommentEntityConverter.Convert(realmComment, conversionContext);
                })).ResolveAsync();

            _issueCommentEntityUpdatedListener.EntityUpdated(updatedComment);

            return updatedComment;
        }

        public async Task RemoveCommentAsync(IIssueComment comment)
        {
            comment.AssertNotNull(nameof(comment));

            await CurrentProjectContext.ProjectRealmService.ExecuteInRealmThreadAsync(realm =>
            {
                realm.Write(() =>
                {
                    _realmIssueCommentRemover.Remove(realm,
                        realm.Find<RealmIssueComment>(comment.Id));
                });
            });
            // The deleted listener receives the caller's comment object, not a re-read copy, once
            // the write task has completed.
            _issueCommentEntityDeletedListener.EntityDeleted(comment);
        }

        /// <summary>
        /// Counts through the synchronous ExecuteInRealmThread, so each count emission waits for
        /// this query. Replies are counted too, because only IssueId is filtered.
        /// </summary>
        private int GetCommentCount(IIssue issue)
        {
            return CurrentProjectContext.ProjectRealmService.ExecuteInRealmThread(realm =>
                realm.All<RealmIssueComment>().Where(c => c.IssueId == issue.Id).Count());
        }
    }
}
