/*
 * Links a UserId to a TeamId as a record with its own Id and creation and sync dates.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
     public interface ITeamUser
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string TeamId { get; set; }
        string UserId { get; set; }
    }
}
