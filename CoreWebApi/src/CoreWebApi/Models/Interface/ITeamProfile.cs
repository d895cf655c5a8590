/*
 * Declares a team profile: id, title, a Current flag, and creation and sync dates.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface ITeamProfile
    {
        DateTime CreatedDate { get; set; }
        string Id { get; set; }
        DateTime SyncedDate { get; set; }
        string Title { get; set; }
        bool Current { get; set; }
    }
}
