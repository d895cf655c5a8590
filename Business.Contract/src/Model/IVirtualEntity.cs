namespace Business.Contract.Model
{
    /// <summary>
    /// An entity built from others on the fly; it has no id of its own.
    /// </summary>
    public interface IVirtualEntity
    {
    }
}
