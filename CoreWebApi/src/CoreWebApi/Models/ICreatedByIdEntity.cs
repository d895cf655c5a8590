/*
 * A contract for records that store the ids of the creating user and team.
 */
using CoreWebApi.Models.Interface;

namespace CoreWebApi.Models
{
    public interface ICreatedByIdEntity
    {
        string CreatedByUserId { get; set; }
        string CreatedByTeamId { get; set; }
    }
}
