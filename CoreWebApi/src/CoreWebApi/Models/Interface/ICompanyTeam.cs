/*
 * Declares a team's id, code, name, description, Current flag, and creation and sync dates; ITeam
 * extends it with a profile id.
 */
using MessagePack;
using System;

namespace CoreWebApi.Models.Interface
{
    public interface ICompanyTeam
    {
        DateTime CreatedDate { get; set; }
        bool Current { get; set; }
        string Description { get; set; }
        string Id { get; set; }
        string Code { get; set; }
        string Name { get; set; }
        DateTime SyncedDate { get; set; }
    }
}
