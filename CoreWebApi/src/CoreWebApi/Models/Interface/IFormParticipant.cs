/*
 * Links a UserId to a FormId as a record with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IFormParticipant
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        string FormId { get; set; }
        DateTime SyncedDate { get; set; }
        string UserId { get; set; }
    }
}
