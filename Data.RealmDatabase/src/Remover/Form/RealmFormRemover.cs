/*
 * Removes the records a form owns when the form is removed: status and field histories, comments,
 * assignees, user and team participants, and subscribers. Each kind goes through its own injected
 * remover, so removing a child can in turn remove what that child owns. The removal type the form
 * was removed with is passed unchanged to every child.
 */
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.Field;
using Data.RealmDatabase.Model.Form.FormStatus;
using Realms;

namespace Data.RealmDatabase.Remover.Form
{
    /// <summary>
    /// Removes a <see cref="RealmForm"/> with what it owns.
    /// </summary>
    public class RealmFormRemover : RealmObjectRemover<RealmForm>
    {
        /// <summary>
        /// There is one remover for each record type a form owns. Adding an owned type to the model
        /// needs a field here, a constructor parameter and a call in RemoveOwned, or its records
        /// stay behind.
        /// </summary>
        private readonly IRealmObjectRemover<RealmFormStatusHistory> _formStatusHistoryRemover;
        private readonly IRealmObjectRemover<RealmFormFieldHistory> _formFieldHistoryRemover;
        private readonly IRealmObjectRemover<RealmFormComment> _formCommentRemover;
        private readonly IRealmObjectRemover<RealmFormAssignee> _formAssigneeRemover;
        private readonly IRealmObjectRemover<RealmFormUserParticipant> _formUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmFormTeamParticipant> _formTeamParticipantRemover;
        private readonly IRealmObjectRemover<RealmFormSubscriber> _formSubscriberRemover;

        public RealmFormRemover(IRealmObjectRemover<RealmFormStatusHistory> formStatusHistoryRemover, IRealmObjectRemover<RealmFormFieldHistory> formFieldHistoryRemover, IRealmObjectRemover<RealmFormComment> formCommentRemover, IRealmObjectRemover<RealmFormAssignee> formAssigneeRemover, IRealmObjectRemover<RealmFormUserParticipant> formUserParticipantRemover, IRealmObjectRemover<RealmFormTeamParticipant> formTeamParticipantRemover, IRealmObjectRemover<RealmFormSubscriber> formSubscriberRemover)
        {
            _formStatusHistoryRemover = formStatusHistoryRemover;
            _formFieldHistoryRemover = formFieldHistoryRemover;
            _formCommentRemover = formCommentRemover;
            _formAssigneeRemover = formAssigneeRemover;
            _formUserParticipantRemover = formUserParticipantRemover;
            _formTeamParticipantRemover = formTeamParticipantRemover;
            _formSubscriberRemover = formSubscriberRemover;
        }

        /// <summary>
        /// Each call gives the inherited helper a filter that compares the child's Form reference
        /// to this record, so only this form's records are selected. The seven kinds are handled
        /// one after the other, in field order.
        /// </summary>
        protected override void RemoveOwned(Realm realm, RealmForm record, RemovalType removalType)
        {
            RemoveOwned(realm, _formStatusHistoryRemover, h => h.Form == record, removalType);
            RemoveOwned(realm, _formFieldHistoryRemover, h => h.Form == record, removalType);
            RemoveOwned(realm, _formCommentRemover, c => c.Form == record, removalType);
            RemoveOwned(realm, _formAssigneeRemover, a => a.Form == record, removalType);
            RemoveOwned(realm, _formUserParticipantRemover, p => p.Form == record, removalType);
            RemoveOwned(realm, _formTeamParticipantRemover, p => p.Form == record, removalType);
            RemoveOwned(realm, _formSubscriberRemover, s => s.Form == record, removalType);
        }
    }
}
