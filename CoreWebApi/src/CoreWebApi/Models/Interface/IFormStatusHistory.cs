/*
 * Records one form status change: form id, new FormStatusId, a Note, creator user and team, and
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
    public interface IFormStatusHistory : IServerReceivedDate
    {
        string Note { get; set; }
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string FormId { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string FormStatusId { get; set; }
    }
}
