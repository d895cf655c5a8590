/*
 * Synchronizable form entity tied to a profile and a template, with a decimal Rank.
 */
namespace Business.Contract.Model.Form
{
    public interface IForm : IEntity, ISynchronizable, ICreatedByUserEntity, ICreatedByTeamEntity
        #region Setup
    {
        IFormProfile FormProfile { get; }
        IFormTemplate FormTemplate { get; }
        decimal Rank { get; }
        #endregion
    }
}
