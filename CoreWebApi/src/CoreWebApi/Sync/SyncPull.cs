/*
 * Defines the payload of a sync pull. SyncPullDTO pairs an upsert section with a remove section.
 * SyncPullUpsertDTO holds one list per entity kind, running from resources, users and teams
 * through documents, drawings, locations, templates and profiles to issues, forms, processes and
 * dashboards. Both sections and every list are created empty on construction, so a receiver can
 * walk each list of a new instance without null checks. Because each class is marked
 * MessagePackObject(true), every property is written as a map entry keyed by its name.
 */
using MessagePack;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Passing true keys each member by its property name rather than by index, so renaming a
    /// property here changes the key that a reader must look for.
    /// </summary>
    [MessagePackObject(true)]
    public class SyncPullDTO
    {
        /// <summary>
        /// Upsert and Remove are independent sections. Both start empty, so a pull that carries
        /// only upserts still serializes a Remove section.
        /// </summary>
        public SyncPullUpsertDTO Upsert { get; set; } = new SyncPullUpsertDTO();
        public SyncPullRemoveDTO Remove { get; set; } = new SyncPullRemoveDTO();

    }
    [MessagePackObject(true)]
    public class SyncPullUpsertDTO
    {
        public List<SyncResourceDTO> Resources { get; set; } = new List<SyncResourceDTO>();
        public List<SyncUserDTO> Users { get; set; } = new List<SyncUserDTO>();
        public List<SyncTeamProfileDTO> TeamProfiles { get; set; } = new List<SyncTeamProfileDTO>();
        public List<SyncTeamDTO> Teams { get; set; } = new List<SyncTeamDTO>();
        public List<SyncTeamUserDTO> TeamUsers { get; set; } = new List<SyncTeamUserDTO>();
        public List<SyncTeamTagDTO> TeamTags { get; set; } = new List<SyncTeamTagDTO>();

        public List<SyncDocumentDTO> Documents { get; set; } = new List<SyncDocumentDTO>();
        public List<SyncBundleDTO> Bundles { get; set; } = new List<SyncBundleDTO>();
        public List<SyncBundleDocumentDTO> BundleDocuments { get; set; } = new List<SyncBundleDocumentDTO>();

        public List<SyncDrawingSetDTO> DrawingSets { get; set; } = new List<SyncDrawingSetDTO>();
        public List<SyncDrawingDTO> Drawings { get; set; } = new List<SyncDrawingDTO>();

        public List<SyncLocationDTO> Locations { get; set; } = new List<SyncLocationDTO>();
        public List<SyncDrillDownDTO> DrillDowns { get; set; } = new List<SyncDrillDownDTO>();

        public List<SyncLocationTagDTO> LocationTags { get; set; } = new List<SyncLocationTagDTO>();
        public List<SyncDrawingTagDTO> DrawingTags { get; set; } = new List<SyncDrawingTagDTO>();

        public List<SyncCategoryDTO> Categories { get; set; } = new List<SyncCategoryDTO>();
        public List<SyncPresetDTO> Presets { get; set; } = new List<SyncPresetDTO>();

        /// <summary>
        /// Issue, process and computation templates each have their own list. Computation templates
        /// carry their input and output cell definitions inline.
        /// </summary>
        public List<SyncIssueTemplateDTO> IssueTemplates { get; set; } = new List<SyncIssueTemplateDTO>();
        public List<SyncProcessTemplateDTO> ProcessTemplates { get; set; } = new List<SyncProcessTemplateDTO>();
        public List<SyncComputationTemplateDTO> ComputationTemplates { get; set; } = new List<SyncComputationTemplateDTO>();
        /// <summary>
        /// Form and issue data capture templates share the SyncDataCaptureTemplateDTO type and are
        /// told apart here by the list that holds them.
        /// </summary>
        public List<SyncDataCaptureTemplateDTO> FormDataCaptureTemplates { get; set; } = new List<SyncDataCaptureTemplateDTO>();
        public List<SyncDataCaptureTemplateDTO> IssueDataCaptureTemplates { get; set; } = new List<SyncDataCaptureTemplateDTO>();

        public List<SyncIssueProfileDTO> IssueProfiles { get; set; } = new List<SyncIssueProfileDTO>();
        public List<SyncIssueProfileTagDTO> IssueProfileTags { get; set; } = new List<SyncIssueProfileTagDTO>();
        public List<SyncProcessProfileDTO> ProcessProfiles { get; set; } = new List<SyncProcessProfileDTO>();
        public List<SyncProcessProfileTagDTO> ProcessProfileTags { get; set; } = new List<SyncProcessProfileTagDTO>();
        public List<SyncFormProfileDTO> FormProfiles { get; set; } = new List<SyncFormProfileDTO>();

        /// <summary>
        /// The issue block holds the issue rows and their dependent records: field and status
        /// histories, comments, assignees, controllers, subscribers, and team and user
        /// participants.
        /// </summary>
        public List<SyncIssueDTO> Issues { get; set; } = new List<SyncIssueDTO>();
        public List<SyncIssueFieldHistoryDTO> IssueFieldHistories { get; set; } = new List<SyncIssueFieldHistoryDTO>();
        public List<SyncIssueCommentDTO> IssueComments { get; set; } = new List<SyncIssueCommentDTO>();
        public List<SyncIssueAssigneeDTO> IssueAssignees { get; set; } = new List<SyncIssueAssigneeDTO>();
        public List<SyncIssueStatusHistoryDTO> IssueStatusHistories { get; set; } = new List<SyncIssueStatusHistoryDTO>();
        public List<SyncIssueControllerDTO> IssueControllers { get; set; } = new List<SyncIssueControllerDTO>();
        public List<SyncIssueSubscriberDTO> IssueSubscribers { get; set; } = new List<SyncIssueSubscriberDTO>();
        public List<SyncIssueTeamParticipantDTO> IssueTeamParticipants { get; set; } = new List<SyncIssueTeamParticipantDTO>();
        public List<SyncIssueUserParticipantDTO> IssueUserParticipants { get; set; } = new List<SyncIssueUserParticipantDTO>();

        /// <summary>
        /// Processes and forms follow the same pattern as issues. Process-level controllers and
        /// participants sit beside form-level comments, assignees, histories and participants.
        /// </summary>
        public List<SyncProcessDTO> Processes { get; set; } = new List<SyncProcessDTO>();
        public List<SyncFormDTO> Forms { get; set; } = new List<SyncFormDTO>();
        public List<SyncFormCommentDTO> FormComments { get; set; } = new List<SyncFormCommentDTO>();
        public List<SyncFormAssigneeDTO> FormAssignees { get; set; } = new List<SyncFormAssigneeDTO>();
        public List<SyncFormFieldHistoryDTO> FormFieldHistories { get; set; } = new List<SyncFormFieldHistoryDTO>();
        public List<SyncFormStatusHistoryDTO> FormStatusHistories { get; set; } = new List<SyncFormStatusHistoryDTO>();
        public List<SyncProcessControllerDTO> ProcessControllers { get; set; } = new List<SyncProcessControllerDTO>();
        public List<SyncFormSubscriberDTO> FormSubscribers { get; set; } = new List<SyncFormSubscriberDTO>();
        public List<SyncProcessTeamParticipantDTO> ProcessTeamParticipants { get; set; } = new List<SyncProcessTeamParticipantDTO>();
        public List<SyncProcessUserParticipantDTO> ProcessUserParticipants { get; set; } = new List<SyncProcessUserParticipantDTO>();
        public List<SyncFormUserParticipantDTO> FormUserParticipants { get; set; } = new List<SyncFormUserParticipantDTO>();
        public List<SyncFormTeamParticipantDTO> FormTeamParticipants { get; set; } = new List<SyncFormTeamParticipantDTO>();
        /// <summary>
        /// LinkEvents uses SyncEventDTO and has the same key in the push payload.
        /// </summary>
        public List<SyncEventDTO> LinkEvents { get; set; } = new List<SyncEventDTO>();

        /// <summary>
        /// These entries use their own DTO type rather than SyncFormDTO, so they arrive separately
        /// from the Forms list.
        /// </summary>
        public List<SyncPullInaccessibleFormPercentageCompleteDTO> InaccessibleFormPercentageCompletes { get; set; } = new List<SyncPullInaccessibleFormPercentageCompleteDTO>();
        public List<SyncDashboardDTO> Dashboards { get; set; } = new List<SyncDashboardDTO>();
    }
}
