namespace Presentation.Contract.Formatter.CreatedBy
{
    public interface ICreatedByFormatter<TEntity> : ICreatedByFormatter
    {
        /// <summary>
        /// Labels who created the entity.
        /// </summary>
        string Format(TEntity entity);
    }
}
