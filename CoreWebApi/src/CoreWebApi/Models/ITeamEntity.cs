/*
 * Requires two team id strings on implementers, one named for creation and one for control.
 */
using MessagePack;

namespace CoreWebApi.Models
{
    public interface ITeamEntity
    {
        string CreatedByTeamId { get; set; }
        string ControlledByTeamId { get; set; }
    }
}
