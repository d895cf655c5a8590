/*
 * Carries one tag title linked to an issue profile by IssueProfileId, with the creation, receipt
 * and sync timestamps that ISyncedEntity requires.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncIssueProfileTagDTO : ISyncedEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string IssueProfileId { get; set; } = string.Empty;
    }
}
