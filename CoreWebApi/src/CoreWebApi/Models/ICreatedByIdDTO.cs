/*
 * A contract for DTOs that expose the creating user and team as strings.
 */
namespace CoreWebApi.Models
{
    public interface ICreatedByIdDTO
    {
        string CreatedByUser { get; set; }
        string CreatedByTeam { get; set; }
    }
}
