/*
 * Holds a process profile for sync, linked to its template by code. It has the same fields as the
 * issue profile. MessagePack keys are the property names.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// Process profile of the process template named by ProcessTemplateCode.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessProfileDTO : ISyncedEntity, IProcessProfile, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string ProcessTemplateCode { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        /// <summary>
        /// Stored as a string, so leading zeros are kept.
        /// </summary>
        public string Digits { get; set; } = string.Empty;
        public bool Current { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
    }
}
