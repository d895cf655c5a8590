/*
 * Describes how an issue template is displayed: an icon, per-field icon templates, two display
 * flags and four header field slots. Unlike the ISyncedEntity DTOs, it carries no timestamps.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System.Collections.Generic;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncIssueDisplayTemplateDTO : IEntity
    {
        public string Id { get; set; } = string.Empty;
        public string IssueTemplateId { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public List<SyncIssueDisplayFieldIconTemplateDTO> IssueDisplayFieldTemplates { get; set; } = new List<SyncIssueDisplayFieldIconTemplateDTO>();
        /// <summary>
        /// Both display flags default to true, so a freshly constructed display template has both
        /// features switched on.
        /// </summary>
        public bool CustomPositioning { get; set; } = true;
        public bool PlanViewerPreview { get; set; } = true;
        /// <summary>
        /// Each header slot starts as its own empty field template instance, so a new object has no
        /// null slot.
        /// </summary>
        public SyncIssueDisplayFieldTemplateDTO TitleIssueHeaderFieldTemplate { get; set; } = new SyncIssueDisplayFieldTemplateDTO();
        public SyncIssueDisplayFieldTemplateDTO SubtitleIssueHeaderFieldTemplate { get; set; } = new SyncIssueDisplayFieldTemplateDTO();
        public SyncIssueDisplayFieldTemplateDTO ThumbnailIssueHeaderFieldTemplate { get; set; } = new SyncIssueDisplayFieldTemplateDTO();
        public SyncIssueDisplayFieldTemplateDTO LabelIssueHeaderFieldTemplate { get; set; } = new SyncIssueDisplayFieldTemplateDTO();
    }
}
