/*
 * Supplies the issue-specific data that BaseItemHistoryService works from: a change signal for an
 * issue, its status and field history records read from a Realm, and the field templates of its
 * issue template. Each query wraps Realm records in small private adapter classes so the base
 * class can read users, teams, dates and template attributes through shared wrapper interfaces.
 * The wrappers hold the live Realm objects, so the base class reads values straight from the
 * records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Extension.Model.Issue;
using Business.Contract.Manager;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Issue.Field;
using Business.Contract.Model.Issue.Status;
using Business.Contract.Model.Team;
using Business.Contract.Model.User;
using Business.Contract.Service.Issue;
using Business.Context.Project;
using Business.Extension;
using Business.Model.EntityConverter;
using Business.Service.ItemHistory;
using Common.Extension;
using Data.RealmDatabase.Model.Issue;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Issue
{
    internal class IssueHistoryService : BaseItemHistoryService<IIssue, IIssueStatusHistory, IIssueFieldHistory, RealmIssueStatusHistory, RealmIssueFieldHistory>, IIssueHistoryService
    {
        private readonly IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> _fieldTemplateEntityConverter;
        private readonly IChildrenObserver<IIssueStatusHistory> _issueStatusHistoryHistoryChildrenObserver;
        private readonly IChildrenObserver<IIssueFieldHistory> _issueFieldHistoryChildrenObserver;

        public IssueHistoryService(IBusinessContextManager businessContextManager, IProjectContextProvider projectContextProvider, IEntityConverter<RealmUser, IUser> userEntityConverter, IEntityConverter<RealmTeam, ITeam> teamEntityConverter, IEntityConverter<RealmIssueStatusHistory, IIssueStatusHistory> statusHistoryEntityConverter, IEntityConverter<RealmIssueFieldHistory, IIssueFieldHistory> fieldHistoryEntityConverter, IEntityConverter<RealmIssueFieldTemplate, IIssueFieldTemplate> fieldTemplateEntityConverter, IChildrenObserver<IIssueStatusHistory> issueStatusHistoryHistoryChildrenObserver, IChildrenObserver<IIssueFieldHistory> issueFieldHistoryChildrenObserver) : base(businessContextManager, projectContextProvider, userEntityConverter, teamEntityConverter, statusHistoryEntityConverter, fieldHistoryEntityConverter)
        {
            // Only the three dependencies not handed to the base constructor are checked here,
            // before they are stored.
            fieldTemplateEntityConverter.AssertNotNull(nameof(fieldTemplateEntityConverter));
            issueStatusHistoryHistoryChildrenObserver.AssertNotNull(nameof(issueStatusHistoryHistoryChildrenObserver));
            issueFieldHistoryChildrenObserver.AssertNotNull(nameof(issueFieldHistoryChildrenObserver));
            _fieldTemplateEntityConverter = fieldTemplateEntityConverter;
            _issueStatusHistoryHistoryChildrenObserver = issueStatusHistoryHistoryChildrenObserver;
            _issueFieldHistoryChildrenObserver = issueFieldHistoryChildrenObserver;
        }

        /// <summary>
        /// Both child observers are mapped to Unit and merged, so subscribers learn only that some
        /// status or field history of this issue changed, not which record.
        /// </summary>
        protected override IObservable<Unit> ObserveItemChanges(IIssue item)
        {
            IObservable<Unit> issueFieldHistoryObservable = _issueFieldHistoryChildrenObserver.ObserveChildrenOf<IIssue>(item).Select(_ => Unit.Default);
            IObservable<Unit> issueStatusHistoryObservable = _issueStatusHistoryHistoryChildrenObserver.ObserveChildrenOf<IIssue>(item).Select(_ => Unit.Default);
            return issueFieldHistoryObservable.Merge(issueStatusHistoryObservable);
        }

        protected override IList<IRealmStatusHistoryWrapper> GetRealmStatuses(Realm realm, IIssue item)
        {
            // The id is copied to a local so the Realm query filters on a plain string instead of
            // reading a property of the issue inside the expression.
            string issueId = item.Id;
            // ToList materializes the matching records so the ordering and wrapping run in memory.
            // Records with no ReceivedDate sort as DateTimeOffset.MaxValue, so they come after
            // every received one. CreatedDate breaks ties. For example, a record received at 10:00
            // comes before an unreceived record created at 09:00.
            return realm
                .All<RealmIssueStatusHistory>()
                .Where(h => h.IssueId == issueId)
                .ToList()
                .OrderBy(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                .ThenBy(h => h.CreatedDate)
                .Select<RealmIssueStatusHistory, IRealmStatusHistoryWrapper>(h => new RealmIssueStatusHistoryWrapper(h))
                .ToList();
        }

        protected override IList<IRealmFieldTemplateWrapper> GetRealmFieldTemplates(Realm realm, IIssue item)
        {
            // Templates are looked up by the issue's template id, so every field template of that
            // issue template is returned, not only those with history.
            string issueTemplateId = item.IssueTemplate.Id;
            // One conversion context is shared by every template converted in this call. Each
            // conversion is awaited synchronously through Result. The final ToList forces all
            // conversions to run before the using block disposes the context; a lazily returned
            // sequence would convert after disposal.
            using (ConversionContext conversionContext = ConversionContext.CreateNew())
            {
                return realm
                    .All<RealmIssueFieldTemplate>()
                    .Where(h => h.IssueTemplateId == issueTemplateId)
                    .ToList()
                    .Select<RealmIssueFieldTemplate, IRealmFieldTemplateWrapper>(h => new RealmIssueFieldTemplateWrapper(h, _fieldTemplateEntityConverter.Convert(h, conversionContext).ResolveAsync().Result))
                    .ToList();
            }
        }

        /// <summary>
        /// Uses the same ordering as the status query: received records first by ReceivedDate,
        /// unreceived ones last, ties broken by CreatedDate.
        /// </summary>
        protected override IList<IRealmFieldHistoryWrapper> GetRealmFieldHistories(Realm realm, IIssue item)
        {
            string issueId = item.Id;
            return realm
                .All<RealmIssueFieldHistory>()
                .Where(h => h.IssueId == issueId)
                .ToList()
                .OrderBy(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                .ThenBy(h => h.CreatedDate)
                .Select<RealmIssueFieldHistory, IRealmFieldHistoryWrapper>(h => new RealmIssueFieldHistoryWrapper(h))
                .ToList();
        }

        /// <summary>
        /// Exposes the creator and dates of a status history record through the interface the base
        /// class reads.
        /// </summary>
        private class RealmIssueStatusHistoryWrapper : IRealmStatusHistoryWrapper
        {
            public RealmIssueStatusHistoryWrapper(RealmIssueStatusHistory statusHistory)
            {
                StatusHistory = statusHistory;
            }

            public RealmIssueStatusHistory StatusHistory { get; }

            public RealmUser CreatedByUser => StatusHistory.CreatedByUser;

            public RealmTeam CreatedByTeam => StatusHistory.CreatedByTeam;

            public DateTimeOffset CreatedDate => StatusHistory.CreatedDate;

            public DateTimeOffset? ReceivedDate => StatusHistory.ReceivedDate;
        }

        /// <summary>
        /// Pairs the Realm template with its converted contract model, which supplies the
        /// functional attributes.
        /// </summary>
        private class RealmIssueFieldTemplateWrapper : IRealmFieldTemplateWrapper
        {
            private readonly IIssueFieldTemplate _issueFieldTemplate;

            public RealmIssueFieldTemplateWrapper(RealmIssueFieldTemplate fieldTemplate, IIssueFieldTemplate issueFieldTemplate)
            {
                FieldTemplate = fieldTemplate;
                _issueFieldTemplate = issueFieldTemplate;
            }

            public RealmIssueFieldTemplate FieldTemplate { get; }

            public string Id => FieldTemplate.Id;

            /// <summary>
            /// Each read builds a new adapter and calls GetFunctionalAttributes again, so the
            /// result is never cached.
            /// </summary>
            public IFieldTemplateFunctionalAttributes FunctionalAttributes => new FieldTemplateIntrinsicAttributesAdapter(_issueFieldTemplate.GetFunctionalAttributes());
        }

        /// <summary>
        /// Adapts the extension's attribute value to the interface used by the base service,
        /// forwarding only the editable and computable flags.
        /// </summary>
        private class FieldTemplateIntrinsicAttributesAdapter : IFieldTemplateFunctionalAttributes
        {
            private readonly Contract.Extension.Model.Issue.IssueFieldTemplateExtensions.FieldTemplateFunctionalAttributes _fieldTemplateAttributes;

            public FieldTemplateIntrinsicAttributesAdapter(Contract.Extension.Model.Issue.IssueFieldTemplateExtensions.FieldTemplateFunctionalAttributes fieldTemplateAttributes)
            {
                _fieldTemplateAttributes = fieldTemplateAttributes;
            }

            public bool IsEditable => _fieldTemplateAttributes.IsEditable;

            public bool IsComputable => _fieldTemplateAttributes.IsComputable;
        }

        private class RealmIssueFieldHistoryWrapper : IRealmFieldHistoryWrapper
        {
            public RealmIssueFieldHistoryWrapper(RealmIssueFieldHistory fieldHistory)
            {
                FieldHistory = fieldHistory;
            }

            public RealmIssueFieldHistory FieldHistory { get; }
            public RealmUser CreatedByUser => FieldHistory.CreatedByUser;

            public RealmTeam CreatedByTeam => FieldHistory.CreatedByTeam;

            public DateTimeOffset CreatedDate => FieldHistory.CreatedDate;

            public DateTimeOffset? ReceivedDate => FieldHistory.ReceivedDate;

            /// <summary>
            /// Links each field history record to its template, matching the ids returned by
            /// GetRealmFieldTemplates.
            /// </summary>
            public string FieldTemplateId => FieldHistory.IssueFieldTemplateId;
        }
    }
}
