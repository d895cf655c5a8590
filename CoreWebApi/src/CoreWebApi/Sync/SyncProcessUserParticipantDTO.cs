/*
 * Records one user's part in one process by pairing ProcessId with UserId; it is the user
 * counterpart of the process team participant DTO. It is sent as a MessagePack map keyed by
 * property name.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncProcessUserParticipantDTO : ISyncedEntity, IProcessParticipant
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        public string ProcessId { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
    }
}
