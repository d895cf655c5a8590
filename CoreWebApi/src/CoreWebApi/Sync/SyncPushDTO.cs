/*
 * Defines the payload of a sync push, with one list per entity kind that can be sent up. It covers
 * locations, issues, processes and forms, with their histories, comments, subscribers, assignees,
 * participants and controllers, plus link events, linked documents and resources. It covers a
 * subset of the kinds in the pull payload. Every list starts empty, so a kind with nothing to send
 * is written as an empty array.
 */
using MessagePack;
using System.Collections.Generic;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncPushDTO
    {
        public List<SyncLocationDTO> Locations { get; set; } = new List<SyncLocationDTO>();
        public List<SyncLocationTagDTO> LocationTags { get; set; } = new List<SyncLocationTagDTO>();

        /// <summary>
        /// Issue records are grouped with their dependent history, comment, subscriber and assignee
        /// lists.
        /// </summary>
        public List<SyncIssueDTO> Issues { get; set; } = new List<SyncIssueDTO>();
        public List<SyncIssueFieldHistoryDTO> IssueFieldHistories { get; set; } = new List<SyncIssueFieldHistoryDTO>();
        public List<SyncIssueStatusHistoryDTO> IssueStatusHistories { get; set; } = new List<SyncIssueStatusHistoryDTO>();
        public List<SyncIssueCommentDTO> IssueComments { get; set; } = new List<SyncIssueCommentDTO>();
        public List<SyncIssueSubscriberDTO> IssueSubscribers { get; set; } = new List<SyncIssueSubscriberDTO>();
        public List<SyncIssueAssigneeDTO> IssueAssignees { get; set; } = new List<SyncIssueAssigneeDTO>();


        public List<SyncProcessDTO> Processes { get; set; } = new List<SyncProcessDTO>();
        public List<SyncFormDTO> Forms { get; set; } = new List<SyncFormDTO>();
        public List<SyncFormFieldHistoryDTO> FormFieldHistories { get; set; } = new List<SyncFormFieldHistoryDTO>();
        public List<SyncFormStatusHistoryDTO> FormStatusHistories { get; set; } = new List<SyncFormStatusHistoryDTO>();
        public List<SyncFormSubscriberDTO> FormSubscribers { get; set; } = new List<SyncFormSubscriberDTO>();
        public List<SyncFormCommentDTO> FormComments { get; set; } = new List<SyncFormCommentDTO>();
        public List<SyncFormAssigneeDTO> FormAssignees { get; set; } = new List<SyncFormAssigneeDTO>();

        /// <summary>
        /// These user participant lists use the keys IssueParticipants, FormParticipants and
        /// ProcessParticipants. The pull payload uses IssueUserParticipants and similar names for
        /// the same DTO types, so the two payloads differ in their map keys.
        /// </summary>
        public List<SyncIssueUserParticipantDTO> IssueParticipants { get; set; } = new List<SyncIssueUserParticipantDTO>();
        public List<SyncFormUserParticipantDTO> FormParticipants { get; set; } = new List<SyncFormUserParticipantDTO>();
        public List<SyncProcessUserParticipantDTO> ProcessParticipants { get; set; } = new List<SyncProcessUserParticipantDTO>();

        public List<SyncIssueTeamParticipantDTO> IssueTeamParticipants { get; set; } = new List<SyncIssueTeamParticipantDTO>();
        public List<SyncFormTeamParticipantDTO> FormTeamParticipants { get; set; } = new List<SyncFormTeamParticipantDTO>();
        public List<SyncProcessTeamParticipantDTO> ProcessTeamParticipants { get; set; } = new List<SyncProcessTeamParticipantDTO>();

        public List<SyncProcessControllerDTO> ProcessControllers { get; set; } = new List<SyncProcessControllerDTO>();
        public List<SyncIssueControllerDTO> IssueControllers { get; set; } = new List<SyncIssueControllerDTO>();

        public List<SyncEventDTO> LinkEvents { get; set; } = new List<SyncEventDTO>();
        /// <summary>
        /// Documents travel under LinkedDocuments here but under Documents in the pull payload,
        /// with the same SyncDocumentDTO type.
        /// </summary>
        public List<SyncDocumentDTO> LinkedDocuments { get; set; } = new List<SyncDocumentDTO>();
        public List<SyncResourceDTO> Resources { get; set; } = new List<SyncResourceDTO>();
    }
}
