/*
 * Carries one field definition of an issue template, linked by IssueTemplateId, with its sort
 * position, mandatory flag and several settings held as raw text.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncIssueFieldTemplateDTO : ISyncedEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public int Sort { get; set; }
        public bool Mandatory { get; set; }
        /// <summary>
        /// Tags, Attributes and FieldBoxes are strings whose defaults are the text of an empty JSON
        /// array or object, not empty strings.
        /// </summary>
        public string Tags { get; set; } = "[]";
        public string Property { get; set; } = string.Empty;
        public string Attributes { get; set; } = "{}";
        public string VersionReference { get; set; } = string.Empty;
        public string FieldBoxes { get; set; } = "{}";
        public string FieldType { get; set; } = string.Empty;
        public string IssueTemplateId { get; set; } = string.Empty;
    }
}
