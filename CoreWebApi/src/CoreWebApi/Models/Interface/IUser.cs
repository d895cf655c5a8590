/*
 * Declares a user: id, display name, email, avatar URL, locale, default team id, a Current flag,
 * and creation and sync dates.
 */
using System;
using MessagePack;
namespace CoreWebApi.Models.Interface
{
    public interface IUser
    {
        string AvatarUrl { get; set; }
        DateTime CreatedDate { get; set; }
        bool Current { get; set; }
        /// <summary>
        /// DefaultTeamId is a plain string; nothing here ties it to the user's team memberships.
        /// </summary>
        string DefaultTeamId { get; set; }
        string DisplayName { get; set; }
        string Email { get; set; }
        string Id { get; set; }
        string Locale { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
