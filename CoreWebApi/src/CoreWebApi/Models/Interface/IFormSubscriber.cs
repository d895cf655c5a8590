/*
 * Links a UserId to a FormId with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface IFormSubscriber
    {
        DateTime CreatedDate { get; set; }
        string FormId { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string UserId { get; set; }
    }
}
