/*
 * Declares a team tag record: its Id, the TeamId it belongs to, and creation and sync dates.
 */
using System;
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface ITeamTag
    {
        string Id { get; set; }
        string TeamId { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
