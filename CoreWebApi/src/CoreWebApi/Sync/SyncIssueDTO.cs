/*
 * Carries one issue placed on a drawing at X, Y, with location, template, profile, creator and
 * controlling team references, as a MessagePack map keyed by property name.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncIssueDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string DrawingId { get; set; } = string.Empty;
        public string LocationId { get; set; } = string.Empty;
        public double X { get; set; }
        public double Y { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        /// <summary>
        /// Number is an int that defaults to zero. ClientId here is a string, while the location
        /// DTO's ClientId is a nullable int, so the two values cannot be assigned to each other
        /// directly.
        /// </summary>
        public int Number { get; set; }
        public string ClientId { get; set; } = string.Empty;
        public string IssueTemplateId { get; set; } = string.Empty;
        public string IssueTemplateCode { get; set; } = string.Empty;
        public string IssueProfileId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ControlledByTeamId { get; set; } = string.Empty;
    }
}
