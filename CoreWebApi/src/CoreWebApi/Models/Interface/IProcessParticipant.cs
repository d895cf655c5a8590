/*
 * Links a UserId to a ProcessId with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessParticipant
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string ProcessId { get; set; }
        DateTime SyncedDate { get; set; }
        string UserId { get; set; }
    }
}
