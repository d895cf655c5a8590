/*
 * Holds a user's subscription to a form for sync. It links UserId to FormId and records who
 * created it. MessagePack keys are the property names.
 */
using System;
using CoreWebApi.Models;
using CoreWebApi.Models.Interface;
using MessagePack;

namespace CoreWebApi.Sync
{
    /// <summary>
    /// A user subscribed to a form.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class SyncFormSubscriberDTO : ISyncedEntity, IFormSubscriber, ICreatedByIdEntity
    {
        public string Id { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string CreatedByUserId { get; set; } = string.Empty;
        public string CreatedByTeamId { get; set; } = string.Empty;
        /// <summary>
        /// The subscribed user; with FormId it names the subscription.
        /// </summary>
        public string UserId { get; set; } = string.Empty;
        public string FormId { get; set; } = string.Empty;
    }
}
