/*
 * Gives a generic item-history base service the form-specific data it needs: a form's status
 * histories, field histories and field templates read from a Realm, plus a signal whenever the
 * form's history children change. Each protected override takes a Realm and a form and filters by
 * the form's id, or by its template's id for templates. Each one materializes the matches and
 * wraps every Realm object in a small private adapter that exposes the user, team, date and id
 * properties the base interfaces declare. The change signal merges two children observers into one
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Business.Contract.Extension.Model.Form;
using Business.Contract.Manager;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Service.Form;
using Business.Context.Project;
using Business.Model.EntityConverter;
using Business.Service.ItemHistory;
using Common.Extension;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Team;
using Data.RealmDatabase.Model.User;
using EntitySynchronizer.Contract.Observer;
using Realms;

namespace Business.Service.Form
{
    internal class FormHistoryService : BaseItemHistoryService<IForm, IFormStatusHistory, IFormFieldHistory, RealmFormStatusHistory, RealmFormFieldHistory>,
        IFormHistoryService
    {
        private readonly IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> _fieldTemplateEntityConverter;
        private readonly IChildrenObserver<IFormStatusHistory> _formStatusHistoryHistoryChildrenObserver;
        private readonly IChildrenObserver<IFormFieldHistory> _formFieldHistoryChildrenObserver;

        public FormHistoryService(IBusinessContextManager businessContextManager,
            IProjectContextProvider projectContextProvider,
            IEntityConverter<RealmUser, Contract.Model.User.IUser> userEntityConverter,
            IEntityConverter<RealmTeam, Contract.Model.Team.ITeam> teamEntityConverter,
            IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> statusHistoryEntityConverter,
            IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> fieldHistoryEntityConverter,
            IEntityConverter<RealmFormFieldTemplate, IFormFieldTemplate> fieldTemplateEntityConverter,
            IChildrenObserver<IFormStatusHistory> formStatusHistoryHistoryChildrenObserver,
            IChildrenObserver<IFormFieldHistory> formFieldHistoryChildrenObserver)
            : base(businessContextManager, projectContextProvider, userEntityConverter, teamEntityConverter,
                statusHistoryEntityConverter, fieldHistoryEntityConverter)
        {
            // Every dependency is checked before any field is assigned, so a null argument is
            // caught at construction rather than on first use.
            fieldTemplateEntityConverter.AssertNotNull(nameof(fieldTemplateEntityConverter));
            formStatusHistoryHistoryChildrenObserver.AssertNotNull(nameof(formStatusHistoryHistoryChildrenObserver));
            formFieldHistoryChildrenObserver.AssertNotNull(nameof(formFieldHistoryChildrenObserver));

            _fieldTemplateEntityConverter = fieldTemplateEntityConverter;
            _formStatusHistoryHistoryChildrenObserver = formStatusHistoryHistoryChildrenObserver;
            _formFieldHistoryChildrenObserver = formFieldHistoryChildrenObserver;
        }

        protected override IObservable<Unit> ObserveItemChanges(IForm item)
        {
            // Each notification is mapped to Unit.Default because only the fact of a change
            // matters. Erasing the element types also lets the two streams, one of field histories
            // and one of status histories, be merged into one.
            var formFieldHistoryChanges = _formFieldHistoryChildrenObserver.ObserveChildrenOf(item)
                .Select(_ => Unit.Default);
            var formStatusHistoryChanges = _formStatusHistoryHistoryChildrenObserver.ObserveChildrenOf(item)
                .Select(_ => Unit.Default);

            return formFieldHistoryChanges
                .Merge(formStatusHistoryChanges);
        }

        protected override IList<IRealmStatusHistoryWrapper> GetRealmStatuses(Realm realm, IForm item)
        {
            var formId = item.Id;
            // The query is materialized with ToList first, so the sort runs in memory. Entries
            // with no ReceivedDate sort as DateTimeOffset.MaxValue and so come last, and ties are
            // broken by CreatedDate. Example: A received 10:00, B not received, C received 09:00
            // gives the order C, A, B.
            return realm.All<RealmFormStatusHistory>()
                .Where(h => h.FormId == formId)
                .ToList()
                .OrderBy(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                .ThenBy(h => h.CreatedDate)
                .Select(h => new RealmFormStatusHistoryWrapper(h))
                .ToList<IRealmStatusHistoryWrapper>();
        }

        protected override IList<IRealmFieldTemplateWrapper> GetRealmFieldTemplates(Realm realm, IForm item)
        {
            // Field templates belong to the form's template, not to the form, so they are filtered
            // by the template id.
            var formTemplateId = item.FormTemplate.Id;
            // One conversion context is shared by every template converted in this call. The final
            // ToList inside the using block forces the lazy Select to finish all conversions
            // before the context is disposed.
            using (var conversionContext = ConversionContext.CreateNew())
            {
                return realm.All<RealmFormFieldTemplate>()
                    .Where(h => h.FormTemplateId == formTemplateId)
                    .ToList()
                    .Select(h => new RealmFormFieldTemplateWrapper(h,
                        _fieldTemplateEntityConverter.Convert(h, conversionContext).ResolveAsync().Result))
                    .ToList<IRealmFieldTemplateWrapper>();
            }
        }

        protected override IList<IRealmFieldHistoryWrapper> GetRealmFieldHistories(Realm realm, IForm item)
        {
            var formId = item.Id;
            // Uses the same filter-then-sort-in-memory order as status histories: received entries
            // first by ReceivedDate, unreceived ones last, ties broken by CreatedDate.
            return realm.All<RealmFormFieldHistory>()
                .Where(h => h.FormId == formId)
                .ToList()
                .OrderBy(h => h.ReceivedDate ?? DateTimeOffset.MaxValue)
                .ThenBy(h => h.CreatedDate)
                .Select(h => new RealmFormFieldHistoryWrapper(h))
                .ToList<IRealmFieldHistoryWrapper>();
        }

        /// <summary>
        /// Each property reads through to the wrapped Realm object on every access, so values
        /// reflect that object's current state rather than a copy taken at wrap time.
        /// </summary>
        private class RealmFormStatusHistoryWrapper : IRealmStatusHistoryWrapper
        {
            public RealmFormStatusHistoryWrapper(RealmFormStatusHistory statusHistory)
            {
                StatusHistory = statusHistory;
            }

            public RealmFormStatusHistory StatusHistory { get; }
            public RealmUser CreatedByUser => StatusHistory.CreatedByUser;
            public RealmTeam CreatedByTeam => StatusHistory.CreatedByTeam;
            public DateTimeOffset CreatedDate => StatusHistory.CreatedDate;
            public DateTimeOffset? ReceivedDate => StatusHistory.ReceivedDate;
        }

        /// <summary>
        /// Pairs the Realm template, which supplies the Id, with its converted model, which
        /// supplies the functional attributes.
        /// </summary>
        private class RealmFormFieldTemplateWrapper : IRealmFieldTemplateWrapper
        {
            private readonly IFormFieldTemplate _formFieldTemplate;

            public RealmFormFieldTemplateWrapper(RealmFormFieldTemplate fieldTemplate, IFormFieldTemplate formFieldTemplate)
            {
                FieldTemplate = fieldTemplate;
                _formFieldTemplate = formFieldTemplate;
            }

            public RealmFormFieldTemplate FieldTemplate { get; }
            public string Id => FieldTemplate.Id;

            /// <summary>
            /// A new adapter is built, and GetFunctionalAttributes is called again, on every read
            /// of this property.
            /// </summary>
            public IFieldTemplateFunctionalAttributes FunctionalAttributes =>
                new FieldTemplateIntrinsicAttributesAdapter(_formFieldTemplate.GetFunctionalAttributes());
        }

        /// <summary>
        /// Adapts the attribute type returned by the FormFieldTemplateExtensions helper to the
        /// IFieldTemplateFunctionalAttributes interface, passing through IsEditable and
        /// IsComputable unchanged.
        /// </summary>
        private class FieldTemplateIntrinsicAttributesAdapter : IFieldTemplateFunctionalAttributes
        {
            private readonly FormFieldTemplateExtensions.FieldTemplateFunctionalAttributes _fieldTemplateAttributes;

            public FieldTemplateIntrinsicAttributesAdapter(FormFieldTemplateExtensions.FieldTemplateFunctionalAttributes
                fieldTemplateAttributes)
            {
                _fieldTemplateAttributes = fieldTemplateAttributes;
            }

            public bool IsEditable => _fieldTemplateAttributes.IsEditable;

            public bool IsComputable => _fieldTemplateAttributes.IsComputable;
        }

        private class RealmFormFieldHistoryWrapper : IRealmFieldHistoryWrapper
        {
            public RealmFormFieldHistoryWrapper(RealmFormFieldHistory fieldHistory)
            {
                FieldHistory = fieldHistory;
            }

            public RealmFormFieldHistory FieldHistory { get; }
            public RealmUser CreatedByUser => FieldHistory.CreatedByUser;
            public RealmTeam CreatedByTeam => FieldHistory.CreatedByTeam;
            public DateTimeOffset CreatedDate => FieldHistory.CreatedDate;
            public DateTimeOffset? ReceivedDate => FieldHistory.ReceivedDate;
            /// <summary>
            /// Exposes the Realm field's FormFieldTemplateId under the interface's FieldTemplateId
            /// name. Its value can be compared with RealmFormFieldTemplateWrapper.Id, which comes
            /// from the template's own Id.
            /// </summary>
            public string FieldTemplateId => FieldHistory.FormFieldTemplateId;
        }
    }
}
