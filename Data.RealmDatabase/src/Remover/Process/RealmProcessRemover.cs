/*
 * Removes the records a process owns when the process is removed: its forms, controllers, user and
 * team participants, and inaccessible form percentage entries. Each kind goes through its own
 * injected remover with the process's removal type.
 */
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Process;
using Realms;

namespace Data.RealmDatabase.Remover.Process
{
    /// <summary>
    /// Removes a <see cref="RealmProcess"/> with what it owns.
    /// </summary>
    public class RealmProcessRemover : RealmObjectRemover<RealmProcess>
    {
        /// <summary>
        /// Forms are removed through a form remover. With RealmFormRemover, the removal of a
        /// process therefore also reaches each form's histories, comments, assignees, participants
        /// and subscribers.
        /// </summary>
        private readonly IRealmObjectRemover<RealmForm> _formRemover;
        private readonly IRealmObjectRemover<RealmProcessController> _processControllerRemover;
        private readonly IRealmObjectRemover<RealmProcessUserParticipant> _processUserParticipantRemover;
        private readonly IRealmObjectRemover<RealmProcessTeamParticipant> _processTeamParticipantRemover;
        private readonly IRealmObjectRemover<RealmInaccessibleFormPercentageComplete> _inaccessibleFormPercentageCompleteRemover;

        public RealmProcessRemover(IRealmObjectRemover<RealmForm> formRemover, IRealmObjectRemover<RealmProcessController> processControllerRemover, IRealmObjectRemover<RealmProcessUserParticipant> processUserParticipantRemover, IRealmObjectRemover<RealmProcessTeamParticipant> processTeamParticipantRemover, IRealmObjectRemover<RealmInaccessibleFormPercentageComplete> inaccessibleFormPercentageCompleteRemover)
        {
            _formRemover = formRemover;
            _processControllerRemover = processControllerRemover;
            _processUserParticipantRemover = processUserParticipantRemover;
            _processTeamParticipantRemover = processTeamParticipantRemover;
            _inaccessibleFormPercentageCompleteRemover = inaccessibleFormPercentageCompleteRemover;
        }

        /// <summary>
        /// Forms go first, each selected by its Process reference. The other kinds follow with the
        /// same kind of filter, so records that belong to other processes are left alone.
        /// </summary>
        protected override void RemoveOwned(Realm realm, RealmProcess record, RemovalType removalType)
        {
            RemoveOwned(realm, _formRemover, f => f.Process == record, removalType);
            RemoveOwned(realm, _processControllerRemover, c => c.Process == record, removalType);
            RemoveOwned(realm, _processUserParticipantRemover, p => p.Process == record, removalType);
            RemoveOwned(realm, _processTeamParticipantRemover, p => p.Process == record, removalType);
            RemoveOwned(realm, _inaccessibleFormPercentageCompleteRemover, p => p.Process == record, removalType);
        }
    }
}
