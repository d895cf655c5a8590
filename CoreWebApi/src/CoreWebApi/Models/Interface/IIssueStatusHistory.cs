/*
 * Records one issue status change: issue id, new IssueStatusId, a Note, creator user and team, and
 * dates, plus ReceivedDate from IServerReceivedDate.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    /// <summary>
    /// The base interface adds ReceivedDate, so implementers carry three DateTime values.
    /// </summary>
    public interface IIssueStatusHistory : IServerReceivedDate
    {
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string Note { get; set; }
        string Id { get; set; }
        string IssueId { get; set; }
        string IssueStatusId { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
