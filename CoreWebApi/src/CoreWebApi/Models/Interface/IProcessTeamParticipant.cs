/*
 * Links a TeamId to a ProcessId with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessTeamParticipant
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string ProcessId { get; set; }
        DateTime SyncedDate { get; set; }
        string TeamId { get; set; }
    }
}
