/*
 * Carries the assignment of one team and a list of user ids to a form, as a MessagePack map keyed
 * by property name. Every string starts empty and every date starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormAssigneeDTO : ISyncedEntity, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
        /// <summary>
        /// Starts as an empty list rather than null. Since it is a mutable List, any code holding
        /// the same instance shares its contents.
        /// </summary>
        public List<string> UserIds { get; set; } = new List<string>();
        public string FormId { get; set; } = string.Empty;
    }
}
