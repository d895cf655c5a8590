/*
 * Records one team's part in one process by pairing ProcessId with TeamId, sent as a MessagePack
 * map keyed by property name. A new instance starts with empty strings and DateTime.MinValue
 * dates.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessTeamParticipantDTO : ISyncedEntity, IProcessTeamParticipant
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ProcessId { get; set; } = string.Empty;
        public string TeamId { get; set; } = string.Empty;
    }
}
