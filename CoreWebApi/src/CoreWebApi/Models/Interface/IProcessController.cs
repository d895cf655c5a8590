/*
 * Links a TeamId to a ProcessId with its own Id and dates, plus ReceivedDate inherited from
 * IServerReceivedDate.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IProcessController : IServerReceivedDate
    {
        string TeamId { get; set; }
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string ProcessId { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
