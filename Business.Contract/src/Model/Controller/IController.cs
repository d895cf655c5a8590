/*
 * Synchronizable controller entity, tracked by the user and team that created it and linked to one
 * ITeam.
 */
namespace Business.Contract.Model.Controller
{
    public interface IController : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity 
        #region Setup
    {
        global::Business.Contract.Model.Team.ITeam Team { get; }
        #endregion
    }
}
