namespace Business.Contract.Service.Permission.PermissionContext
{
    /// <summary>
    /// Marks an entity put into a permission context to stand for any entity of its kind, so every
    /// condition on it is met.
    /// </summary>
    public interface IPermissionConditionWildcardEntity
    {
    }
}
