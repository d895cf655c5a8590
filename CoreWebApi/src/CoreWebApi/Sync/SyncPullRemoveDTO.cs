/*
 * Holds, for each kind of record, the list of ids removed on the server, for a client to delete in
 * a sync pull. MessagePackObject(true) writes each list under its property name, so renaming a
 * property stops it from matching the data. The lists hold only id strings and no records. Every
 * list starts empty, so a kind with nothing removed still gives an empty list and not null for a
 * new instance.
 */
using System.Collections.Generic;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Ids of the records the server removed, one list a kind; the list names match those of
    /// SyncPullUpsertDTO.
    /// </summary>
    [MessagePackObject(true)]
    public class SyncPullRemoveDTO
    {
        /// <summary>
        /// Each entry is a record id. The same id may appear in more than one list, since each list
        /// covers a different kind.
        /// </summary>
        public List<string> DrawingSets { get; set; } = new List<string>();
        public List<string> Drawings { get; set; } = new List<string>();
        public List<string> Locations { get; set; } = new List<string>();
        public List<string> DrillDowns { get; set; } = new List<string>();
        public List<string> Issues { get; set; } = new List<string>();
        public List<string> Documents { get; set; } = new List<string>();
        public List<string> Bundles { get; set; } = new List<string>();
        public List<string> Processes { get; set; } = new List<string>();
        public List<string> Forms { get; set; } = new List<string>();
        /// <summary>
        /// Subscriber and participant lists name link records, not the users or teams themselves.
        /// </summary>
        public List<string> FormSubscribers { get; set; } = new List<string>();
        public List<string> IssueSubscribers { get; set; } = new List<string>();
        public List<string> IssueUserParticipants { get; set; } = new List<string>();
        public List<string> FormUserParticipants { get; set; } = new List<string>();
        public List<string> LocationTags { get; set; } = new List<string>();
        public List<string> DrawingTags { get; set; } = new List<string>();
        public List<string> FormProfiles { get; set; } = new List<string>();
        public List<string> ProcessProfiles { get; set; } = new List<string>();
        public List<string> IssueProfiles { get; set; } = new List<string>();
        public List<string> ProcessUserParticipants { get; set; } = new List<string>();
        public List<string> ProcessTeamParticipants { get; set; } = new List<string>();
        public List<string> FormTeamParticipants { get; set; } = new List<string>();
        public List<string> IssueTeamParticipants { get; set; } = new List<string>();
        public List<string> TeamUsers { get; set; } = new List<string>();
        public List<string> Teams { get; set; } = new List<string>();
        public List<string> TeamTags { get; set; } = new List<string>();
        public List<string> ProcessProfileTags { get; set; } = new List<string>();
        public List<string> IssueProfileTags { get; set; } = new List<string>();
        /// <summary>
        /// Ids of form completion entries that are no longer accessible, so the client deletes them
        /// like the removed ids in the other lists.
        /// </summary>
        public List<string> InaccessibleFormPercentageCompletes { get; set; } = new List<string>();
        /// <summary>
        /// An empty list means nothing of this kind was removed.
        /// </summary>
        public List<string> Dashboards { get; set; } = new List<string>();
    }
}
