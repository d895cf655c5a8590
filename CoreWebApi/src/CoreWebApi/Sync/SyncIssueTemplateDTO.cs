/*
 * Carries a full issue template for sync. It nests the display template, statuses and field
 * templates, so one object brings the whole template across. It also implements the model-side
 * IIssueTemplate interface.
 */
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Sync

{
    [MessagePackObject(true)]
    public class SyncIssueTemplateDTO : ISyncedEntity, IIssueTemplate
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public bool IsPublished { get; set; }
        public string SubcategoryId { get; set; } = string.Empty;
        public string PublishMessage { get; set; } = string.Empty;
        /// <summary>
        /// The property is declared as ICollection but initialized with a List, so it starts empty
        /// rather than null.
        /// </summary>
        public ICollection<string> Tags { get; set; } = new List<string>();
        /// <summary>
        /// The display template is created eagerly, so a new instance starts with an empty one
        /// rather than null.
        /// </summary>
        public SyncIssueDisplayTemplateDTO IssueDisplayTemplate { get; set; } = new SyncIssueDisplayTemplateDTO();
        public List<SyncIssueStatusDTO> IssueStatuses { get; set; } = new List<SyncIssueStatusDTO>();
        public bool Current { get; set; }
        public List<SyncIssueFieldTemplateDTO> IssueFieldTemplates { get; set; } = new List<SyncIssueFieldTemplateDTO>();

    }
}
