/*
 * Carries one form profile holding a form template code, a process profile id and a title, as a
 * MessagePack map keyed by property name. It implements ISyncedEntity, IFormProfile and
 * ICreatedByIdEntity, and a new instance starts with empty strings and DateTime.MinValue dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormProfileDTO : ISyncedEntity, IFormProfile, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string FormTemplateCode { get; set; } = string.Empty;
        public string ProcessProfileId { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
    }
}
