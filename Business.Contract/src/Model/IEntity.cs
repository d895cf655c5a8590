namespace Business.Contract.Model
{
    /// <summary>
    /// A business entity, known by its id like every entity the synchronizer follows.
    /// </summary>
    public interface IEntity : EntitySynchronizer.Contract.Entity.IEntity
    {
    }
}
