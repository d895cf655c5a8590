/*
 * Extends ICompanyTeam with a TeamProfileId string.
 */
using MessagePack;

namespace CoreWebApi.Models.Interface
{
    public interface ITeam : ICompanyTeam
    {
        string TeamProfileId { get; set; }
    }
}
