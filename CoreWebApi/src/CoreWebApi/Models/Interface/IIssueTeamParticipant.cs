/*
 * Links a TeamId to an IssueId with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IIssueTeamParticipant
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string IssueId { get; set; }
        DateTime SyncedDate { get; set; }
        string TeamId { get; set; }
    }
}
