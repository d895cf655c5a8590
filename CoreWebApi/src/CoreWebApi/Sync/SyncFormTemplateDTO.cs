/*
 * Holds a form template for sync, together with its page, field and status collections.
 * MessagePack keys are the property names, so the nested lists go out under these exact names.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Form template; its pages, fields and statuses travel nested inside it.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormTemplateDTO : ISyncedEntity, IFormTemplate
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public bool Optional { get; set; }
        public int Sort { get; set; }
        /// <summary>
        /// The process template that this form template belongs to.
        /// </summary>
        public string ProcessTemplateId { get; set; } = string.Empty;
        public string Language { get; set; } = string.Empty;
        /// <summary>
        /// Every collection starts empty, so a new template can be added to without null checks.
        /// </summary>
        public ICollection<string> Tags { get; set; } = new List<string>();
        public ICollection<SyncFormPageTemplateDTO> FormPageTemplates { get; set; } = new List<SyncFormPageTemplateDTO>();
        public ICollection<SyncFormFieldTemplateDTO> FormFieldTemplates { get; set; } = new List<SyncFormFieldTemplateDTO>();
        public ICollection<SyncFormStatusDTO> FormStatuses { get; set; } = new List<SyncFormStatusDTO>();
    }
}
