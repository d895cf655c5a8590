/*
 * Links a UserId to an IssueId with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IIssueSubscriber
    {
        DateTime CreatedDate { get; set; }
        string IssueId { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string UserId { get; set; }
    }
}
